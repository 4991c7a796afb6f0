using System;

namespace Speech
{
    /// <summary>
    /// 录放音设备操作接口
    /// </summary>
    public interface ISpeech : IDisposable
    {
        #region 公共属性
        /// <summary>
        /// 用于设置是否显示状态界面
        /// </summary>
        bool Visible
        {
            // This getter reports whether the status window is shown.
            get;
            set;
        }
        /// <summary>
        /// 进度条更新进度的时间间隔
        /// </summary>
        int ProgressInterval
        {
            // This interval paces the progress updates; the contract fixes no unit, so check the
            // implementation before changing it.
            get;
            set;
        }
        /// <summary>
        /// 当前录音还是放音
        /// </summary>
        SpeechStatus State
        {
            // The getter is read-only, so callers can observe the state but not change it. Idle is
            // -1, so an uninitialised SpeechStatus (value 0) reads as Record, not Idle.
            get;
        }
        #endregion
        /// <summary>
        /// 恢复语音驱动到默认状态
        /// </summary>
        void Reset();

        #region 放音函数
        /// <summary>
        /// 放一段音频文件
        /// </summary>
        /// <param name="fileName">
        /// 音频文件名
        /// </param>
        /// <param name="fileLength">
        /// 音频文件长度
        /// </param>
        void PlayFile(string fileName, out float fileLength);
        /// <summary>
        /// 放音频文件的一段音频
        /// </summary>
        /// <param name="fileName">
        /// 音频文件名
        /// </param>
        /// <param name="start">
        /// 音频文件开始位置
        /// </param>
        /// <param name="end">
        /// 音频文件结束位置
        /// </param>
        void PlayRange(string fileName, float start, float end,
            out float fileLength);
        /// <summary>
        /// 放音时触发
        /// </summary>
        event EventHandler<ProcessValueChangedEventArgs> Playing;
        /// <summary>
        /// 停止放音时触发
        /// </summary>
        event EventHandler Played;
        /// <summary>
        /// 播放小语音
        /// </summary>
        /// <param name="fileName">小语音文件</param>
        void PlayMiniFile(string fileName);
        #endregion

        #region 录音函数
        /// <summary>
        /// 录一段声音到文件中
        /// </summary>
        /// <param name="fileName">
        /// 录音声音保存的文件名
        /// </param>
        /// <param name="recordLength">
        /// 录音时间
        /// </param>
        void RecordFile(string fileName, int recordLength);
        /// <summary>
        /// 录音回调事件
        /// </summary>
        event RecordDataCallBackEventHandler RecordDataCallBack;
        /// <summary>
        /// 录音时触发
        /// </summary>
        event EventHandler<ProcessValueChangedEventArgs> Recording;
        /// <summary>
        /// 停止录音时触发
        /// </summary>
        event EventHandler Recorded;
        #endregion
        /// <summary>
        /// 通话设备自动测试
        /// </summary>
        /// <param name="fileName">
        /// 音频文件
        /// </param>
        /// <param name="recordLength">
        /// 录音时间
        /// </param>
        /// <param name="checkRec">
        /// 检测录音是否成功
        /// </param>
        void SoundDeviceAutoTest(string fileName, int recordLength,
            CheckRecHandler checkRec, bool isAutoTuneUp);
        /// <summary>
        /// This overload omits isAutoTuneUp; the contract does not say which value it uses.
        /// </summary>
        void SoundDeviceAutoTest(string fileName, int recordLength,
            CheckRecHandler checkRec);
        /// <summary>
        /// 自动测试过程中触发
        /// </summary>
        event EventHandler<ProcessValueChangedEventArgs> SoundDeviceAutoTesting;
        /// <summary>
        /// 结束自动测试时触发该事件
        /// </summary>
        event EventHandler<SoundDeviceAutoTestedEventArgs> SoundDeviceAutoTested;
        /// <summary>
        /// 停止录放
        /// </summary>
        void Stop();
        /// <summary>
        /// This returns an int, while PlayFile and PlayRange report length as a float, so the two
        /// values may not match exactly.
        /// </summary>
        int GetAudioLength(string fileName);
        /// <summary>
        /// Both arguments are file names: the WAV source and the MP3 target.
        /// </summary>
        void ChangeWavToMp3(string wavFileName, string mp3FileName);
        /// <summary>
        /// 电平更新事件
        /// </summary>
        event EventHandler<ProcessValueChangedEventArgs> MeterChanged;
    }
    /// <summary>
    /// Speech状态
    /// </summary>
    public enum SpeechStatus
    {
        /// <summary>
        /// 空闲状态
        /// </summary>
        Idle = -1,
        /// <summary>
        /// 录音
        /// </summary>
        Record = 0,
        /// <summary>
        /// 播放
        /// </summary>
        Play = 1,
        /// <summary>
        /// 暂停播放
        /// </summary>
        Pause = 2,
        /// <summary>
        /// 正在停止
        /// </summary>
        Stopping = 3,
    }
    /// <summary>
    /// Members start at 1, so default(SpeechFileFormat) is 0 and matches no member. Per the member
    /// docs, the first two digits give the bit depth and the last two the sample rate in kHz:
    /// SFFT_1608 is 16-bit at 8K.
    /// </summary>
    public enum SpeechFileFormat
    {
        /// <summary>
        /// 采样率16K，16位
        /// </summary>
        SFFT_1616 = 1,
        /// <summary>
        /// 采样率8K，16位
        /// </summary>
        SFFT_1608,
        /// <summary>
        /// 采样率16K，8位
        /// </summary>
        SFFT_0816,
        /// <summary>
        /// 采样率8K，8位
        /// </summary>
        SFFT_0808
    }
    /// <summary>
    /// The delegate receives only the raw recorded bytes, with no sender or EventArgs, unlike the
    /// other events on ISpeech.
    /// </summary>
    public delegate void RecordDataCallBackEventHandler (Byte[] RecordData);
}
