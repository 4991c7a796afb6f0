namespace Speech
{
	/// <summary>
	/// Speech检测声卡异常


	/// </summary>
	public class SpeechTestSoundException : SpeechException
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public SpeechTestSoundException()
		{ }

		/// <summary>
		/// 构造函数,通过异常信息构造
		/// </summary>
		/// <param name="message">异常信息</param>
		public SpeechTestSoundException(string message)
			: base("SpeechTestSoundException:" + message)
		{
		}

		/// <summary>
		/// 构造函数,通过异常信息及内部异常构造
		/// </summary>
		/// <param name="message">异常信息</param>
		/// <param name="inner">内部异常</param>
		public SpeechTestSoundException(string message, System.Exception inner)
			: base("SpeechTestSoundException:" + message, inner)
		{
		}
	}
}
