/*
 * Wraps an AxiAudioX2 audio editor control to play, record, test a sound card and convert WAV to
 * MP3, and reports progress through events. Each long operation starts the control, then hands
 * timing to one worker thread held in _processThread. That worker polls the control every 300 ms
 * for meter events and, once per ProgressInterval, raises a progress event. A new operation first
 * joins the previous worker, and State is read live from the control, so Stop, Reset and Dispose
 * end a worker by changing what the control reports. Events are raised on the worker thread, not
 * the caller's.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AxIAUDIOX2Lib;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Media;

namespace Speech
{
	/// <summary>
	/// Speech接口实现
	/// </summary>
	public class SpeechImp : ISpeech, IDisposable
	{
		#region 私有成员
		/// <summary>
		/// 音频编辑器
		/// </summary>
		private AxiAudioX2 _audioEditor;
		
		/// <summary>
		/// 处理线程
		/// </summary>
		private Thread _processThread;
		
		/// <summary>
		/// 进度间隔
		/// </summary>
		private int _progressInterval = 1000;
		
		/// <summary>
		/// 当前录音格式
		/// </summary>
		private SpeechFileFormat _recordFileFormat;

		/// <summary>
		/// 当前录音文件名
		/// </summary>
		private string _recordFileName;

		/// <summary>
		/// True only when the parameterless constructor built the editor itself; Dispose disposes
		/// the editor only then, leaving a caller-supplied editor to its owner.
		/// </summary>
		private bool AudioEditorCreate = false;

		/// <summary>
		/// 是否正在停止
		/// </summary>
		private bool _IsStopping;

		/// <summary>
		/// 检查录音回调
		/// </summary>
		private CheckRecHandler _checkRecord = null;
		
		/// <summary>
		/// 宿主窗体,控制音频编辑器显示,绘图
		/// </summary>
		private Form _hostForm;
		
		/// <summary>
		/// 线程过程委托
		/// </summary>
		/// <param name="threadProcessArgs">参数</param>
		private delegate void ThreadProcess(params object[] threadProcessArgs);
		
		/// <summary>
		/// 线程工作类
		/// </summary>
		private class ThreadWork
		{
			#region 构造函数
			/// <summary>
			/// 线程工作类构造函数
			/// </summary>
			/// <param name="threadProcess">线程过程委托</param>
			/// <param name="threadProcessArgs">参数</param>
			public ThreadWork(ThreadProcess threadProcess, params object[] threadProcessArgs)
			{
				// Binds a delegate to its arguments so the parameterless DoWork can serve as the
				// thread's start method.
				this.threadProcessArgs = threadProcessArgs;
				this.threadProcess = threadProcess;
			}
			#endregion
			
			#region 公开成员
			public object[] threadProcessArgs = null;
			public ThreadProcess threadProcess = null;
			
			/// <summary>
			/// 线程执行体
			/// </summary>
			public void DoWork()
			{
				// The stored array is passed as the params array itself, so the process method
				// sees exactly the arguments given to the constructor.
				threadProcess(threadProcessArgs);
			}
			#endregion
		}
		#endregion
		
		#region 私有方法
		/// <summary>
		/// 构造基类
		/// </summary>
		/// <param name="audioEditor">音频编辑器</param>
		/// <returns></returns>
		public SpeechImp(AxiAudioX2 audioEditor)
		{
			// No host form is created here; the caller's editor is used as given, and
			// AudioEditorCreate stays false, so Dispose leaves it undisposed.
			this._audioEditor = audioEditor;
			AudioEditorCreate = false;
			_audioEditor.NewDataComing += new _DiAudioX2Events_NewDataComingEventHandler(_audioEditor_NewDataComing);
		}

		/// <summary>
		/// Runs for each recorded buffer the control announces, copies it out and forwards it to
		/// RecordDataCallBack subscribers.
		/// </summary>
		void _audioEditor_NewDataComing(object sender, _DiAudioX2Events_NewDataComingEvent e)
		{
			// The buffer is sized from the control's current record buffer size and wrapped in a
			// VariantWrapper, so it goes to GetRecData as a by-reference variant holding a byte
			// array.
			int bufSize = _audioEditor.GetRecBufferSize();
			byte[] data = new byte[bufSize];
			object objData = new VariantWrapper(data);
			_audioEditor.GetRecData(e.bufNum - 1, ref objData);
			// Subscribers receive whatever objData holds after GetRecData returns, cast back to
			// byte[].
			if (null != RecordDataCallBack)
				RecordDataCallBack((byte[])objData);
		}

		/// <summary>
		/// 自动安装音频控件
		/// </summary>
		private void AutoInstall()
		{
			// BaseDirectory normally ends with a separator: the first cut drops it, the second
			// drops the last folder, so "C:\App\bin\" gives "C:\App" and the control path
			// "C:\App\Addin\AudioEditor.ocx".
			string currentPath = AppDomain.CurrentDomain.BaseDirectory;
			currentPath=currentPath.Substring(0, currentPath.LastIndexOf(Path.DirectorySeparatorChar));
			currentPath=currentPath.Substring(0, currentPath.LastIndexOf(Path.DirectorySeparatorChar));
			string path = System.IO.Path.Combine(currentPath, Constants.AUDIO_EDITOR_FILEPATH);
			
			if (File.Exists(path))
			{
				try
				{
					// regsvr32 with /s registers the control silently; the quotes keep paths with
					// spaces intact, and any failure is swallowed, so the constructor only fails
					// if creating AxiAudioX2 itself throws.
					WinExecAndWait32("regsvr32", "\"" + path + "\" /s", ProcessWindowStyle.Hidden);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// 设置录音文件格式
		/// </summary>
		/// <param name="recordFileFormat">录音文件格式</param>
		private void SetRecordFileFormat(SpeechFileFormat recordFileFormat)
		{
			// The editor is written only when the requested format differs from the cached one, so
			// a repeated format costs nothing.
			if (this._recordFileFormat != recordFileFormat)
			{
				this._recordFileFormat = recordFileFormat;
				// In each case the first two digits give the sample rate in kHz and the last two
				// the bits per sample; SFFT_0816, for example, sets 8000 Hz and 16 bits.
				switch (recordFileFormat)
				{
					case SpeechFileFormat.SFFT_1616:
						{
							_audioEditor.RecSamplesPerSec = Constants.CONST_FQ_16_KHZ;
							_audioEditor.SampleWidth = Constants.CONST_BPS_16_BIT;
							break;
						}
					case SpeechFileFormat.SFFT_1608:
						{
							_audioEditor.RecSamplesPerSec = Constants.CONST_FQ_16_KHZ;
							_audioEditor.SampleWidth = Constants.CONST_BPS_08_BIT;
							break;
						}
					case SpeechFileFormat.SFFT_0816:
						{
							_audioEditor.RecSamplesPerSec = Constants.CONST_FQ_08_KHZ;
							_audioEditor.SampleWidth = Constants.CONST_BPS_16_BIT;
							break;
						}
					case SpeechFileFormat.SFFT_0808:
						{
							_audioEditor.RecSamplesPerSec = Constants.CONST_FQ_08_KHZ;
							_audioEditor.SampleWidth = Constants.CONST_BPS_08_BIT;
							break;
						}
				}

			}
		}

		/// <summary>
		/// 播放过程
		/// </summary>
		/// <param name="threadProcessArgs">参数</param>
		private void PlayProcess(params object[] threadProcessArgs)
		{
			//计算测量器步长
			int meterStep = ProgressInterval / Constants.METER_INTERVAL;
			// With the default interval of 1000, meterStep is 1000 / 300 = 3: the meter is raised
			// every 300 ms and the position roughly every 900 ms.
			try
			{
				// The loop ends as soon as the control stops reporting Play, whether playback
				// finished or Stop, Reset or Dispose ended it.
				while (State == SpeechStatus.Play)
				{
					for (int i = 0; i < meterStep; i++)
					{
						Thread.Sleep(Constants.METER_INTERVAL);
						if (MeterChanged != null)
						{
							MeterChanged(this, new ProcessValueChangedEventArgs(
								(int)Math.Ceiling(_audioEditor.CurAudioEnergy)));
						}
					}

					if (Playing != null)
					{
						// The position is truncated to whole units before being reported.
						Playing(this, new ProcessValueChangedEventArgs(
							(int)Math.Truncate(_audioEditor.CurrentPosition)));
					}
				}

				if (Played != null)
				{
					Played(this, new EventArgs());
				}
			}
			catch(ThreadAbortException)
			{
			}
			catch (Exception)
			{
				// An error ends this worker only: thrown on this thread, no caller could catch it
				// and it would end the process.
			}
		}

		/// <summary>
		/// 录音过程
		/// </summary>
		/// <param name="threadProcessArgs">参数</param>
		private void RecordProcess(params object[] threadProcessArgs)
		{
			//计算录制时间
			int recordMilliseconds = ((int)threadProcessArgs[0]) * Constants.MILLISECONDS_PER_SECOND;

			//计算测量器步长
			int meterStep = ProgressInterval / Constants.METER_INTERVAL;


			//录制时间,录制时间没有使用录音机的时间属性,而是自行控制,这是因为有些音频图形查件的时间属性设置不是很精确
			int recordTime = 0;

			//当前录制屏幕TickCount
			int currentScreenTickCount = System.Environment.TickCount;
			try
			{
				// The clock is checked only after each full meter cycle. With 5 seconds requested
				// and meterStep 3, it is checked near 900, 1800, …, 5400 ms, so a recording can
				// overrun by up to one cycle.
				while (recordTime < recordMilliseconds)
				{
					for (int i = 0; i < meterStep; i++)
					{
						Thread.Sleep(Constants.METER_INTERVAL);
						if (MeterChanged != null)
						{
							MeterChanged(this, new ProcessValueChangedEventArgs(
								(int)Math.Ceiling(_audioEditor.CurAudioEnergy)));
						}
					}

					//计算录制时间,录制时间没有使用录音机的时间属性,而是自行控制,这是因为有些音频图形查件的时间属性设置不是很精确
					recordTime = System.Environment.TickCount - currentScreenTickCount;

					//如果用户在录音过程中停止录音,必须跳出录音状态
					if (State != SpeechStatus.Record)
					{
						// Breaking here skips the Recording event for the last cycle, but Stop and
						// Recorded below still run.
						break;
					}
					
					//触发测量改变事件
					if (Recording != null)
					{
						// The elapsed time is reported in whole seconds; 1800 ms gives 1.
						Recording(this, new ProcessValueChangedEventArgs(recordTime / Constants.MILLISECONDS_PER_SECOND));
					}
				}

				// A recording that runs to its full length is stopped and saved as Stop does; after
				// a Stop from the user, Stop finds the recorder idle and does nothing.
				Stop();

				//触发录音结束事件
				if (Recorded != null)
				{
					// Recorded is raised both for a recording that ran to its length and for one
					// the user stopped.
					Recorded(this, new EventArgs());
				}

			}
			catch (Exception)
			{
				// An error, like the abort, ends this worker only: thrown on this thread, no caller
				// could catch it and it would end the process.
			}
		}

		/// <summary>
		/// 声卡自动检测过程
		/// </summary>
		/// <param name="threadProcessArgs">参数</param>
		private void SoundDeviceAutoTestProcess(params object[] threadProcessArgs)
		{
			//计算录制时间
			int recordMilliseconds = ((int)threadProcessArgs[0]) * Constants.MILLISECONDS_PER_SECOND;

			//计算测量器步长
			int meterStep = ProgressInterval / Constants.METER_INTERVAL;


			//录制时间,录制时间没有使用录音机的时间属性,而是自行控制,这是因为有些音频图形查件的时间属性设置不是很精确
			int recordTime = 0;

			//当前录制屏幕TickCount
			int currentScreenTickCount = System.Environment.TickCount;
			try
			{
				while (recordTime < recordMilliseconds)
				{
					for (int i = 0; i < meterStep; i++)
					{
						Thread.Sleep(Constants.METER_INTERVAL);
						if (MeterChanged != null)
						{
							MeterChanged(this, new ProcessValueChangedEventArgs(
								(int)Math.Ceiling(_audioEditor.CurAudioEnergy)));
						}
					}

					//计算录制时间,录制时间没有使用录音机的时间属性,而是自行控制,这是因为有些音频图形查件的时间属性设置不是很精确
					recordTime = System.Environment.TickCount - currentScreenTickCount;

					//如果用户在录音过程中停止录音,必须跳出录音状态
					if (State != SpeechStatus.Record)
					{
						break;
					}

					//触发测量改变事件
					if (SoundDeviceAutoTesting != null)
					{
						SoundDeviceAutoTesting(this, new ProcessValueChangedEventArgs(recordTime / Constants.MILLISECONDS_PER_SECOND));
					}
				}

				// errType starts nonzero, which the check callback defines as abnormal, so with no
				// callback the test reports failure with errCode 0.
				int errType = 1;
				int errCode = 0;
				// This stops and saves directly rather than through Stop, then hands the saved
				// file to the check callback on this worker thread.
				_audioEditor.StopRecord();
				_audioEditor.SaveFile(_recordFileName);
				if (_checkRecord != null) errType = _checkRecord(_recordFileName, out errCode);

				// Gain control is always switched off after a test, whatever isAutoTuneUp was.
				AutoTuneUp(false);

				if (SoundDeviceAutoTested != null)
				{
					SoundDeviceAutoTested(this, new SoundDeviceAutoTestedEventArgs(errType, errCode));
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch(Exception)
			{
				// An error ends this worker only: thrown on this thread, no caller could catch it
				// and it would end the process.
			}
		}
		
		/// <summary>
		/// 等待线程停止
		/// </summary>
		/// <param name="thread">线程</param>
		/// <param name="timeout">超时时间</param>
		/// <returns>等待结果, 1 = 超时, 0 = 成功</returns>
		private static int WaitForThreadStop(Thread thread, int timeout)
		{
			// Polls in 100 ms steps; with the 3000 ms timeout that is at most 30 sleeps.
			int totalTime = 0;

			while (totalTime < timeout 
				&& thread.ThreadState != System.Threading.ThreadState.Stopped)
			{
				totalTime += 100;
				Thread.Sleep(100);
			}

			// Timeout is reported whenever the loop reached the limit, even if the thread stopped
			// during the final sleep; a timeout of 0 returns 1 at once.
			if (totalTime >= timeout)
			{
				return 1;//timeout
			}
			else
			{
				return 0;//success
			}
		}
		#endregion

		#region 公开成员
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <returns></returns>
		public SpeechImp()
		{
			try
			{
				AutoInstall();
				// A tiny, borderless, disabled form hosts the control. Show creates its window
				// handle for the control to live in, and Hide removes it from view.
				this._hostForm = new Form();
				_hostForm.Enabled = false;
				_hostForm.FormBorderStyle = FormBorderStyle.None;
				_hostForm.Width = 1;
				_hostForm.Height = 1;
				this._audioEditor = new AxiAudioX2();
				this._audioEditor.Parent = _hostForm;
				_hostForm.Show();
				_hostForm.Hide();
				this._audioEditor.Visible = false;
				// Waveform drawing is kept off while the control is hidden, matching the Visible
				// setter.
				this._audioEditor.IsDrawWav = 0;
				this._audioEditor.NewDataComing += new _DiAudioX2Events_NewDataComingEventHandler(_audioEditor_NewDataComing);
				// Set last, so the flag means this object fully built, and therefore owns, the
				// editor.
				AudioEditorCreate = true;
			}
			catch (Exception e)
			{
				throw new SpeechException(String.Format("Speech Init Fail,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 播放文件
		/// </summary>
		/// <param name="fileName">播放文件名</param>
		/// <param name="fileLength">文件时间长度,单位：秒</param>
		public void PlayFile(string fileName, out float fileLength)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException(fileName);

			// Join blocks the caller until the previous worker ends; a recording still in progress
			// delays this call until its length elapses or it is stopped.
			if (_processThread != null)
			{
				_processThread.Join();
			}

			try
			{
				
				_audioEditor.OpenFile(fileName);

				// The length is read from the opened file before playback starts.
				fileLength = _audioEditor.AudioLength;

				_audioEditor.Play();

				_processThread = null;
				_processThread = new Thread(new ThreadWork(new ThreadProcess(PlayProcess), fileLength).DoWork);
				_processThread.Start();
			}
			catch (Exception e)
			{
				throw new SpeechPlayException(String.Format("{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 播放文件时间范围
		/// </summary>
		/// <param name="fileName">播放文件名</param>
		/// <param name="start">起始时间,单位:秒</param>
		/// <param name="end">结束时间,单位:秒</param>
		/// <param name="fileLength">文件时间总长,单位:秒</param>
		public void PlayRange(string fileName, float start, float end, out float fileLength)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException(fileName);

			if (_processThread != null)
			{
				_processThread.Join();
			}

			try
			{
				// The range is computed from the opened file's sample rate; for example, at
				// 16000 Hz, 1.5 s to 3 s is samples 24000 to 48000.
				_audioEditor.OpenFile(fileName);
				// The sample rate comes from the opened file, not from the record format set by
				// SetRecordFileFormat.
				int fq = _audioEditor.nSamplesPerSec;

				fileLength = _audioEditor.AudioLength;

				_audioEditor.SetSelectRange((int)Math.Truncate((fq * start)),
					(int)Math.Truncate((fq * end)));

				_audioEditor.Play();

				_processThread = null;
				_processThread = new Thread(new ThreadWork(new ThreadProcess(PlayProcess), end - start).DoWork);
				_processThread.Start();
			}
			catch (Exception e)
			{
				throw new SpeechPlayException(String.Format("{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 播放状态
		/// </summary>
		public event EventHandler<ProcessValueChangedEventArgs> Playing;

		/// <summary>
		/// 播放结束
		/// </summary>
		public event EventHandler Played;

		/// <summary>
		/// 播放小波文件
		/// </summary>
		/// <param name="fileName">文件名</param>
		public void PlayMiniFile(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException(fileName);
			try
			{
				// SoundPlayer plays independently of the editor control, so no worker starts,
				// State does not show Play and no Playing or Played events fire.
				SoundPlayer sp = new SoundPlayer();
				sp.SoundLocation = fileName;
				sp.Play();
			}
			catch (Exception e)
			{
				throw new SpeechException(String.Format("PlayMiniFile Fail,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}

		}

		/// <summary>
		/// 录制文件
		/// </summary>
		/// <param name="fileName">录制文件名</param>
		/// <param name="recordLength">录制文件长度,单位:秒</param>
		public void RecordFile(string fileName, int recordLength)
		{
			if (_processThread != null)
			{
				_processThread.Join();
			}

			try
			{
				this._recordFileName = fileName;
				// Plain recordings always use 8000 Hz, 16-bit, whatever format a previous sound
				// test set.
				SetRecordFileFormat(SpeechFileFormat.SFFT_0816);
				// Recording starts before the worker, which only times it and stops it through
				// Stop.
				_audioEditor.Recorder();
				_processThread = null;
				_processThread = new Thread(new ThreadWork(new ThreadProcess(RecordProcess), recordLength).DoWork);
				_processThread.Start();
			}
			catch (Exception e)
			{
				throw new SpeechRecordException(String.Format("{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 录制状态
		/// </summary>
		public event EventHandler<ProcessValueChangedEventArgs> Recording;

		/// <summary>
		/// 录制结束
		/// </summary>
		public event EventHandler Recorded;

		/// <summary>
		/// 声卡自动检测
		/// </summary>
		/// <param name="fileName">用于检测的文件名</param>
		/// <param name="recordLength">录制文件长度,单位:秒</param>
		/// <param name="checkRec">检查录音是否正常的回调</param>
		public void SoundDeviceAutoTest(string fileName, int recordLength,CheckRecHandler checkRec)
		{
			// Automatic gain control is on by default.
			SoundDeviceAutoTest(fileName, recordLength, checkRec, true);
		}


		/// <summary>
		/// 声卡自动检测
		/// </summary>
		/// <param name="fileName">用于检测的文件名</param>
		/// <param name="recordLength">录制文件长度,单位:秒</param>
		/// <param name="checkRec">检查录音是否正常的回调</param>
		/// <param name="isAutoTuneUp">是否自动调节增益</param>
		public void SoundDeviceAutoTest(string fileName, int recordLength, CheckRecHandler checkRec, bool isAutoTuneUp)
		{
			if (_processThread != null)
			{
				_processThread.Join();
			}

			try
			{
				// The callback and file name are stored before the worker starts, because the
				// worker reads both when the test ends.
				this._checkRecord = checkRec;
				this._recordFileName = fileName;
				_audioEditor.SelectMicphone();
				AutoTuneUp(isAutoTuneUp);
				// Tests record at 16000 Hz, 16-bit, after the microphone is selected and gain
				// control is set.
				SetRecordFileFormat(SpeechFileFormat.SFFT_1616);
				_audioEditor.Recorder();
				_processThread = null;
				_processThread = new Thread(new ThreadWork(new ThreadProcess(SoundDeviceAutoTestProcess), recordLength).DoWork);
				_processThread.Start();
			}
			catch (Exception e)
			{
				throw new SpeechTestSoundException(String.Format("{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}
		
		/// <summary>
		/// 声卡自动测试中
		/// </summary>
		public event EventHandler<ProcessValueChangedEventArgs> SoundDeviceAutoTesting;
		
		/// <summary>
		/// 声卡自动测试完毕
		/// </summary>
		public event EventHandler<SoundDeviceAutoTestedEventArgs> SoundDeviceAutoTested;

		/// <summary>
		/// 自动调节增益
		/// </summary>
		/// <param name="flag">FALSE 不调节 TRUE 调节</param>
		public void AutoTuneUp(bool flag)
		{
			try
			{
				if (flag)
				{
					// Enabling applies fixed parameters to both gain features; disabling only
					// turns both off and leaves those parameters as they were.
					_audioEditor.SetAccuEnabled(1);
					_audioEditor.SetAccuAttackTime(100);
					_audioEditor.SetAccuAttackLevel(-45);
					_audioEditor.SetAGCEnabled(1);
					_audioEditor.SetAGCLowLevel(64);
					_audioEditor.SetAGCHighLevel(68);
					_audioEditor.SetAGCAttackTime(250);
				}
				else
				{
					_audioEditor.SetAccuEnabled(0);
					_audioEditor.SetAGCEnabled(0);
				}
			}
			catch(Exception e)
			{
				throw new SpeechException(String.Format("AutoTuneUp Fail,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 停止动作
		/// </summary>
		public void Stop()
		{
			try
			{
				// The lock serializes Stop between the caller's thread and the recording worker,
				// and _IsStopping keeps a second entry from saving twice.
				lock (this)
				{

					// Only a recording is saved, to the last stored file name; Pause and Idle do
					// nothing.
					if (State == SpeechStatus.Record &&
						(!_IsStopping))
					{
						_IsStopping = true;
						_audioEditor.StopRecord();
						_audioEditor.SaveFile(_recordFileName);
						// If StopRecord or SaveFile throws, this reset is skipped and _IsStopping
						// stays true, so later Stop calls skip the record branch.
						_IsStopping = false;
					}
					else if (State == SpeechStatus.Play)
					{
						_audioEditor.StopPlay();
					}


				}
			}
			catch (Exception e)
			{
				throw new SpeechException(String.Format("Stop Fail,{0}\r\n{1}",e.Message,e.StackTrace), e);
			}
		}

		/// <summary>
		/// 获取一个录音文件的可播放的长度(时间)
		/// </summary>
		/// <param name="fileName">录音文件名</param>
		/// <returns></returns>
		public int GetAudioLength(string fileName)
		{
			// Refused with an unwrapped NotSupportedException unless the control is idle, since
			// opening the file replaces whatever the shared editor holds.
			if (State != SpeechStatus.Idle)
				throw new NotSupportedException();

			try
			{

				_audioEditor.OpenFile(fileName);
				// Fractions are dropped: 3.9 seconds gives 3.
				return (int)Math.Truncate(_audioEditor.AudioLength);
			}
			catch (Exception e)
			{
				throw new SpeechException(String.Format("GetAudioLength Fail,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}

		/// <summary>
		/// 将WAV文件压缩播放文件
		/// </summary>
		/// <param name="wavFileName">WAV文件名</param>
		/// <param name="mp3FileName">压缩后MP3文件文件名</param>
		public void ChangeWavToMp3(string wavFileName, string mp3FileName)
		{
			if (!File.Exists(wavFileName))
				throw new FileNotFoundException(wavFileName);

			// Waits for any running worker so the conversion does not take the editor from under
			// it.
			if (_processThread != null)
			{
				_processThread.Join();
			}

			try
			{

				_audioEditor.OpenFile(wavFileName);
				_audioEditor.ChangeToMp3(mp3FileName);
				_audioEditor.Close();
			}
			catch (Exception e)
			{
				throw new SpeechException(String.Format("ChangeWavToMp3 Fail,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}



		}

		/// <summary>
		/// 动作中测量发生改变
		/// </summary>
		public event EventHandler<ProcessValueChangedEventArgs> MeterChanged;

		/// <summary>
		/// 控制对象是否可见
		/// </summary>
		public bool Visible
		{
			get
			{
				return _audioEditor.Visible;
			}
			set
			{
				this._audioEditor.Visible = value;
				// Waveform drawing follows visibility, so a hidden control does not draw.
				if (_audioEditor.Visible)
					this._audioEditor.IsDrawWav = 1;
				else
					this._audioEditor.IsDrawWav = 0;
			}
		}

		/// <summary>
		/// 动作中进度间隔，必须是300的倍数，默认为1000毫秒
		/// </summary>
		public int ProgressInterval
		{
			get { return _progressInterval; }
			set 
			{
				// Rounds down to a multiple of 300: 1000 becomes 900 and 250 becomes 0, and at 0
				// the workers' meter loop runs no sleeps. The 1000 default bypasses this setter,
				// but both values give meterStep 3.
				this._progressInterval = (value / Constants.METER_INTERVAL) * Constants.METER_INTERVAL;
			}
		}

		/// <summary>
		/// 当前状态
		/// </summary>
		public SpeechStatus State
		{

			get
			{
				SpeechStatus state = SpeechStatus.Idle;
				try
				{
					// Status codes 0, 1 and 2 map to Record, Play and Pause; any other code, or a
					// failure reading it, gives Idle.
					switch (_audioEditor.CurrentStatus)
					{
						case 0:
							state = SpeechStatus.Record;
							break;
						case 1:
							state = SpeechStatus.Play;
							break;
						case 2:
							state = SpeechStatus.Pause;
							break;
						default:
							state = SpeechStatus.Idle;
							break;
					}
				}
				catch
				{
					
				}
				return state;
			}
		}

		/// <summary>
		/// 重置工作
		/// </summary>
		public void Reset()
		{
			// The worker is aborted without waiting for it to end; Stop then saves a recording
			// still in progress.
			if (_processThread != null)
				_processThread.Abort();
			Stop();
		}

		/// <summary>
		/// 当底层有数据返回时，将调用此方法
		/// </summary>
		public event RecordDataCallBackEventHandler RecordDataCallBack;

		/// <summary>
		/// 语音对象释放
		/// </summary>
		public void Dispose()
		{
			try
			{
				// The worker is stopped before the editor is used or disposed, so it cannot touch
				// a disposed control.
				if (_processThread != null && _processThread.IsAlive)
				{
					_processThread.Abort();
					// The result is ignored, so disposal continues even if the thread has not yet
					// stopped.
					WaitForThreadStop(_processThread, Constants.ABORT_THREAD_TIMEOUT);
				}

				Stop();
				// Detaching the handler first means no data callbacks arrive during disposal.
				_audioEditor.NewDataComing -= new _DiAudioX2Events_NewDataComingEventHandler(_audioEditor_NewDataComing);
				if (AudioEditorCreate)
					_audioEditor.Dispose();
				if (_hostForm != null)
					_hostForm.Dispose();
			}
			catch (Exception e)
			{

				throw new SpeechException(String.Format("Speech Dispose,{0}\r\n{1}", e.Message, e.StackTrace), e);
			}
		}
		#endregion

		#region Execute an external program from a .NET application and capture the output without dead-locking

		/// <summary>
		/// Convenience form that discards the output and exit code; the result is true if the
		/// process started and exited.
		/// </summary>
		public static bool WinExecAndWait32(string FileName, string Args, ProcessWindowStyle Style)
		{
			string str = string.Empty;
			int ExitCode = -1;
			return WinExecAndWait32(FileName, Args, Style, ref str, ref ExitCode);

		}

		/// <summary>
		/// A single static buffer shared by all calls, cleared at the start of each call and filled
		/// by OutputHandler.
		/// </summary>
		static string StrOutput = string.Empty;
		public static bool WinExecAndWait32(string FileName, string Args, ProcessWindowStyle Style, ref string OutPut, ref Int32 ExitCode)
		{
			bool bl = false;

			ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
			myProcessStartInfo.FileName = FileName;
			myProcessStartInfo.Arguments = Args;
			myProcessStartInfo.WorkingDirectory = @"C:\";

			// Redirecting output requires UseShellExecute to be false, and it enables the
			// asynchronous read below.
			myProcessStartInfo.RedirectStandardOutput = true;
			myProcessStartInfo.UseShellExecute = false;
			myProcessStartInfo.WindowStyle = Style;
			myProcessStartInfo.CreateNoWindow = true;

			Process myProcess = new Process();
			myProcess.StartInfo = myProcessStartInfo;
			myProcess.OutputDataReceived += OutputHandler;

			StrOutput = string.Empty;
			OutPut = string.Empty;
			// 65535 remains the exit code if Start throws, for example when the program is not
			// found; OutPut then holds the error message instead.
			ExitCode = 65535;

			try
			{
				myProcess.Start();
				// Reading output asynchronously keeps a full output pipe from blocking the child
				// process. The parameterless WaitForExit also waits for those output events to
				// finish before StrOutput is copied.
				myProcess.BeginOutputReadLine();
				myProcess.WaitForExit();

				ExitCode = myProcess.ExitCode;
				OutPut = StrOutput;

				myProcess.Close();

				bl = true;
			}
			catch (System.ComponentModel.Win32Exception e)
			{
				bl = false;
				OutPut = e.Message;
			}

			return bl;

		} // WinExecAndWait32()

		private static void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
		{
			// Empty lines and the null end-of-stream marker are skipped; each other line is
			// appended with CRLF.
			if (!string.IsNullOrEmpty(outLine.Data))
				StrOutput = string.Format("{0}{1}\r\n", StrOutput, outLine.Data);

		} // OutputHandler()

		#endregion
	}
}
