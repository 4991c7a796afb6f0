using System;

namespace Speech
{
	/// <summary>
	/// 声卡自动检测完毕事件参数
	/// </summary>
	public class SoundDeviceAutoTestedEventArgs:EventArgs
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="errType">错误类型</param>
		/// <param name="errCode">错误详细代码</param>
		/// <returns></returns>
		public SoundDeviceAutoTestedEventArgs(int errType, int errCode)
		{
			// ErrType is the checker callback's return value, where 0 means the recording checked
			// out, or 1 when no checker was supplied.
			this.ErrType = errType;
			this.ErrCode = errCode;
		}
		
		/// <summary>
		/// 错误类型
		/// </summary>
		public readonly int ErrType;
		
		/// <summary>
		/// 错误详细代码
		/// </summary>
		public readonly int ErrCode;
	}
}
