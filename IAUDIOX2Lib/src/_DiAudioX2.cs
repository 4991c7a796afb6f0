/*
 * Declares the COM dispatch interface through which managed code drives an audio component that
 * shows a waveform and can play, record, edit and save audio. Because the interface is imported
 * and dispatch-only, every property access and method call is sent through IDispatch::Invoke using
 * the DispId on the member. Member order here has no effect; only each DispId must match the
 * component's type library. Colour properties come first, then playback, recording and display
 * settings, then methods for file, selection, zoom, clipboard, recording, level control and
 * streaming playback.
 */
using System;
using System.Runtime.InteropServices;

namespace IAUDIOX2Lib
{

	/// <summary>
	/// The Guid must equal the dispatch interface ID the component registers, or casting the
	/// component's object to this interface fails. FHidden keeps the interface out of type
	/// browsers, and FDispatchable marks it as callable through IDispatch.
	/// </summary>
	[Guid("4B26EF81-256C-4A5B-BB41-0FC54E2B81B9"), ComImport, 
		InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
		TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	public interface _DiAudioX2
	{
		// Properties; colours are OLE colours.
		[DispId(1)]
		uint clrWavForm { get; set; }
		[DispId(2)]
		uint clrDivider { get; set; }
		[DispId(3)]
		uint clrHScrollBar { get; set; }
		[DispId(4)]
		uint clrScaleLine { get; set; }
		[DispId(5)]
		uint clrScale { get; set; }
		[DispId(6)]
		uint bkclrScale { get; set; }
		[DispId(7)]
		uint bkclrPanel { get; set; }
		[DispId(8)]
		uint bkclrDrawWav { get; set; }
		[DispId(9)]
		uint bkclrHScroll { get; set; }
		/// <summary>
		/// DispIds jump from 9 to 50 here. Gaps are harmless because each member is bound by its
		/// own id, not by position.
		/// </summary>
		[DispId(50)]
		int Volume { get; set; }
		[DispId(51)]
		int RecVolume { get; set; }
		[DispId(52)]
		int nSamplesPerSec { get; set; }
		[DispId(53)]
		int RecSamplesPerSec { get; set; }
		[DispId(55)]
		float AudioLength { get; set; }
		[DispId(58)]
		int SampleWidth { get; set; }
		[DispId(59)]
		uint clrSelectWavForm { get; set; }
		[DispId(60)]
		int IsRepeatPlay { get; set; }
		[DispId(61)]
		int IsHideVScaleBar { get; set; }
		[DispId(62)]
		int IsHideHScaleBar { get; set; }
		[DispId(63)]
		float CurrentPosition { get; set; }
		[DispId(67)]
		float CurAudioEnergy { get; set; }
		[DispId(68)]
		int CurrentStatus { get; set; }
		[DispId(69)]
		int IsHideMouse { get; set; }
		[DispId(82)]
		uint clrSelectBkg { get; set; }
		[DispId(85)]
		int IsDrawWav { get; set; }
		[DispId(86)]
		int BitRate { get; set; }
		[DispId(95)]
		int CutoffLevel { get; set; }
		[DispId(119)]
		int IsShowTagBar { get; set; }
		/// <summary>
		/// Hex and decimal DispIds are mixed below but are the same kind of number, so 0x0d
		/// followed by 14 is one step, as 0x0e would be.
		/// </summary>
		[DispId(0x0a)]
		int OpenFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);
		[DispId(0x0b)]
		int SaveFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);
		[DispId(0x0c)]
		int GetWavData(int lDataPosition, int lDataSize, ref short pDataBuffer);
		[DispId(0x0d)]
		int ZoomIn();
		[DispId(14)]
		int ZoomOut();
		[DispId(15)]
		int Zoom(int lStartPos, int lEndPos);
		[DispId(0x10)]
		int GetStartPos();
		[DispId(0x11)]
		int GetEndPos();
		[DispId(0x12)]
		int GetStartShowPos();
		[DispId(0x13)]
		int GetEndShowPos();
		[DispId(0x14)]
		int Play();
		[DispId(0x15)]
		int StopPlay();
		/// <summary>
		/// The size and the VARIANT are both passed by reference, so the component can write back
		/// into the caller's variables. Paste, by contrast, takes its size by value.
		/// </summary>
		[DispId(0x16)]
		int Cut(int lStartTime, int lEndTime, ref int plBuffSize,
			[MarshalAs(UnmanagedType.Struct)] ref object pBuffVAT);
		[DispId(0x17)]
		int Copy(int lStartTime, int lEndTime, ref int plBuffSize,
			[MarshalAs(UnmanagedType.Struct)] ref object pBuffVAT);
		[DispId(0x18)]
		int Paste(int lPosTime, int lBuffSize, [MarshalAs(UnmanagedType.Struct)] ref object pBuffVAT);
		[DispId(0x19)]
		int Undo();
		[DispId(0x1a)]
		int Redo();
		[DispId(0x1b)]
		int Close();
		[DispId(0x1c)]
		int GetWavHeader(ref short pWaveHeader);
		[DispId(0x1d)]
		int CopyToClipboard();
		[DispId(30)]
		int PasteFromClipboard();
		[DispId(0x1f)]
		int SetSelectRange(int lStartPos, int lEndPos);
		[DispId(0x20)]
		int SetShowRange(int lStart, int lEnd);
		[DispId(0x21)]
		int SetSelectStart(int lStart);
		[DispId(0x22)]
		int SetSelectEnd(int lEnd);
		[DispId(0x23)]
		int SetShowStart(int lStart);
		[DispId(0x24)]
		int SetShowEnd(int lEnd);
		[DispId(0x25)]
		int PlayRange(int lStart, int lEnd);
		[DispId(0x26)]
		int GetCursorPos();
		[DispId(0x27)]
		int SetCursorPos(int lCursorPos);
		[DispId(40)]
		int PausePlay();
		[DispId(0x29)]
		int ResumePlay();
		[DispId(0x2a)]
		int Delete(int lStartTime, int lEndTime);
		[DispId(0x2b)]
		float GetStartValidPercent();
		[DispId(0x2c)]
		float GetEndValidPercent();
		[DispId(0x2d)]
		int Recorder();
		[DispId(0x2e)]
		int StopRecord();
		[DispId(0x2f)]
		int ChangeToMp3([MarshalAs(UnmanagedType.BStr)] string szMp3FileName);
		[DispId(0x30)]
		int VZoomIn();
		[DispId(0x31)]
		int VZoomOut();
		/// <summary>
		/// -552 is the standard ActiveX DispId for showing a control's About box.
		/// </summary>
		[DispId(-552)]
		void AboutBox();
		[DispId(0x36)]
		int Clean();
		[DispId(0x38)]
		int OnStatusOfPlay();
		[DispId(0x39)]
		void BackToOrigionHeight();
		[DispId(0x40)]
		int GetBufferData(int buffNo, ref sbyte buffData);
		[DispId(0x41)]
		int SetNewBufferData(ref sbyte pBufData, int bufLen);
		[DispId(0x42)]
		void SetBufferData(ref sbyte pBufData, int nBufLen);
		[DispId(70)]
		void HZoom(int zDelta);
		[DispId(0x47)]
		int ZoomAll();
		[DispId(0x48)]
		void SetAccuEnabled(int bEnable);
		[DispId(0x49)]
		void SetAccuAttackTime(uint uTime);
		[DispId(0x4a)]
		void SetAccuReleaseTime(uint uTime);
		[DispId(0x4b)]
		void SetAccuAttackLevel(float nLevel);
		[DispId(0x4c)]
		void SetAccuReleaseLevel(float nLevel);
		[DispId(0x4d)]
		void SetAGCEnabled(int bEnable);
		[DispId(0x4e)]
		void SetAGCLowLevel(float nLevel);
		[DispId(0x4f)]
		void SetAGCHighLevel(float nLevel);
		[DispId(80)]
		void SetAGCAttackTime(uint uTime);
		[DispId(0x51)]
		int SelectMicphone();
		[DispId(0x53)]
		int GetRecData(int buffNo, [MarshalAs(UnmanagedType.Struct)] ref object buffData);
		[DispId(0x54)]
		void SetSoundInCallBack(ref uint pFunPtr);
		[DispId(0x57)]
		int IsCanPlay();
		[DispId(0x58)]
		int IsCanRecord();
		[DispId(0x59)]
		int GetMixerDevNum();
		/// <summary>
		/// The returned BSTR is converted into a managed string.
		/// </summary>
		[DispId(90)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSoundCardInfo();
		[DispId(0x5b)]
		int GetRecBufferSize();
		/// <summary>
		/// These paths are marshaled as null-terminated wide-character pointers rather than BSTRs,
		/// unlike OpenFile, SaveFile and ChangeToMp3.
		/// </summary>
		[DispId(0x5c)]
		int UniteWaveFile([MarshalAs(UnmanagedType.LPWStr)] string File1,
			[MarshalAs(UnmanagedType.LPWStr)] string File2,
			[MarshalAs(UnmanagedType.LPWStr)] string OutFile);
		[DispId(0x5d)]
		int PauseRecorder();
		[DispId(0x5e)]
		int GetCutoffSampleNum(int nBuffNum);
		[DispId(0x60)]
		int InsertSilence(int lPosTime, int lLength);
		/// <summary>
		/// This block of members ending in InMs has the same parameter shapes as the earlier
		/// selection, show-range, cursor and play-range members, from DispId 0x1f onward, but uses
		/// its own DispIds, 0x61 to 0x6e.
		/// </summary>
		[DispId(0x61)]
		int ZoomInMs(int lStartTime, int lEndTime);
		[DispId(0x62)]
		int GetStartPosInMs();
		[DispId(0x63)]
		int GetEndPosInMs();
		[DispId(100)]
		int GetStartShowPosInMs();
		[DispId(0x65)]
		int GetEndShowPosInMs();
		[DispId(0x66)]
		int SetSelectRangeInMs(int lStartTime, int lEndTime);
		[DispId(0x67)]
		int SetShowRangeInMs(int lStart, int lEnd);
		[DispId(0x68)]
		int SetSelectStartInMs(int lStart);
		[DispId(0x69)]
		int SetSelectEndInMs(int lEnd);
		[DispId(0x6a)]
		int SetShowStartInMs(int lStart);
		[DispId(0x6b)]
		int SetShowEndInMs(int lEnd);
		[DispId(0x6c)]
		int PlayRangeInMs(int lStart, int lEnd);
		[DispId(0x6d)]
		int GetCursorPosInMs();
		[DispId(110)]
		int SetCursorPosInMs(int lCursorTime);
		[DispId(0x6f)]
		int SetBufferLenInMs(int millisecond);
		[DispId(0x70)]
		int GetBufferLenInMs();
		/// <summary>
		/// The parameter name and value both travel as VARIANTs, so their actual types are decided
		/// by the caller and the component rather than by this declaration.
		/// </summary>
		[DispId(0x71)]
		int SetParam([MarshalAs(UnmanagedType.Struct)] ref object pParamNameVAT,
			[MarshalAs(UnmanagedType.Struct)] ref object pParamValueVAT);
		/// <summary>
		/// All three arguments are by reference, so the component can fill the value VARIANT and
		/// report a length into the caller's int.
		/// </summary>
		[DispId(0x72)]
		int GetParam([MarshalAs(UnmanagedType.Struct)] ref object pParamNameVAT,
			[MarshalAs(UnmanagedType.Struct)] ref object pParamValueVATToWrite,
			ref int pParamValueVATToWriteLength);
		[DispId(0x73)]
		int PlayWithFormat([MarshalAs(UnmanagedType.LPWStr)] string filename,
			int kind_index, int SamplesPerSec, int BitsPerSample, int Channels);
		[DispId(0x74)]
		int RealTimePlay([MarshalAs(UnmanagedType.Struct)] ref object pPlayParam);
		/// <summary>
		/// The data goes as a VARIANT by reference, with its length passed as a separate int.
		/// </summary>
		[DispId(0x75)]
		int AppendPlayData([MarshalAs(UnmanagedType.Struct)] ref object pDataPtr, int nDataLength);
		[DispId(0x76)]
		int FinishAppendData();
	}
}
