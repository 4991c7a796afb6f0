namespace Speech
{
	/// <summary>
	/// Speech播放异常


	/// </summary>
	public class SpeechPlayException : SpeechException
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public SpeechPlayException()
		{ }

		/// <summary>
		/// 构造函数,通过异常信息构造
		/// </summary>
		/// <param name="message">异常信息</param>
		public SpeechPlayException(string message)
			: base("SpeechPlayException:" + message)
		{
		}

		/// <summary>
		/// 构造函数,通过异常信息及内部异常构造
		/// </summary>
		/// <param name="message">异常信息</param>
		/// <param name="inner">内部异常</param>
		public SpeechPlayException(string message, System.Exception inner)
			: base("SpeechPlayException:" + message, inner)
		{
		}
	}
}
