namespace Speech
{
	/// <summary>
	/// 常量类
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// 测量周期
		/// </summary>
		public const int METER_INTERVAL = 300;

		/// <summary>
		/// 毫秒/秒
		/// </summary>
		public const int MILLISECONDS_PER_SECOND = 1000;

		/// <summary>
		/// 16KHz采样频率
		/// </summary>
		public const int CONST_FQ_16_KHZ = 16000;

		/// <summary>
		/// 08KHz采样频率
		/// </summary>
		public const int CONST_FQ_08_KHZ = 8000;

		/// <summary>
		/// 16位字节长度
		/// </summary>
		public const int CONST_BPS_16_BIT = 16;

		/// <summary>
		/// 08位字节长度
		/// </summary>
		public const int CONST_BPS_08_BIT = 8;

		/// <summary>
		/// How long Dispose waits for an aborted worker to stop, in milliseconds.
		/// </summary>
		public const int ABORT_THREAD_TIMEOUT = 3000;

		/// <summary>
		/// 音频编辑器文件路径
		/// </summary>
		public const string AUDIO_EDITOR_FILEPATH = "Addin\\AudioEditor.ocx";

	}
}
