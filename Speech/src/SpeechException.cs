namespace Speech
{
	/// <summary>
	/// 语音工作异常


	/// </summary>
	public class SpeechException:System.Exception
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public SpeechException()
		{ }

		/// <summary>
		/// 构造函数,通过异常信息构造
		/// </summary>
		/// <param name="message">异常信息</param>
		public SpeechException(string message)
			: base("SpeechException:" + message)
		{
		}

		/// <summary>
		/// 构造函数,通过异常信息及内部异常构造
		/// </summary>
		/// <param name="message">异常信息</param>
		/// <param name="inner">内部异常</param>
		public SpeechException(string message, System.Exception inner)
			: base("SpeechException:" + message,inner)
		{
		}
	}
}
