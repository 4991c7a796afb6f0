namespace Speech
{
	/// <summary>
	/// Speech录音异常


	/// </summary>
	public class SpeechRecordException : SpeechException
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public SpeechRecordException()
		{ }

		/// <summary>
		/// 构造函数,通过异常信息构造
		/// </summary>
		/// <param name="message">异常信息</param>
		public SpeechRecordException(string message)
			: base("SpeechRecordException:" + message)
		{
		}

		/// <summary>
		/// 构造函数,通过异常信息及内部异常构造
		/// </summary>
		/// <param name="message">异常信息</param>
		/// <param name="inner">内部异常</param>
		public SpeechRecordException(string message, System.Exception inner)
			: base("SpeechRecordException:" + message, inner)
		{
		}
	}
}
