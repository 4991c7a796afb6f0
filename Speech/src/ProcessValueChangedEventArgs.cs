using System;

namespace Speech
{
	/// <summary>
	/// 进度值改变事件参数
	/// </summary>
	public class ProcessValueChangedEventArgs:EventArgs
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="value">进度值</param>
		/// <returns></returns>
		public ProcessValueChangedEventArgs(int value)
		{
			// Value is in seconds for recording and testing progress, in player position units for
			// playback, and an energy level for meter events.
			this.Value = value;
		}
		
		/// <summary>
		/// 进度值
		/// </summary>
		public readonly int Value;
	}
}
