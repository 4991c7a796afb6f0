using System;
using System.Runtime.InteropServices;

namespace IAUDIOX2Lib
{
	/// <summary>
	/// The control's outgoing (source) event interface. Its IID is the one the event provider
	/// looks up on the control's connection point container.
	/// </summary>
	[Guid("92A52323-5888-4AE9-A89F-09E6196D7F6D"), ComImport,
		InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
		TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _DiAudioX2Events
	{
		void EndPlay();
		void ChangeSelPos();
		void ChangeShowPos();
		void MouseDown();
		void MouseMove();
		void MouseUp();
		void KeyDown();
		void KeyPress();
		void KeyUp();
		void Message();
		void ProgressIndicator();
		void ValidShowRange();
		/// <summary>
		/// A recorded buffer is ready; bufNum counts from 1.
		/// </summary>
		void NewDataComing(int bufNum);
		void IsPCM();
	}

	/// <summary>
	/// The event side of the control as the provider offers it: add_X/remove_X per event.
	/// </summary>
	[ComEventInterface(typeof(_DiAudioX2Events), typeof(_DiAudioX2Events_EventProvider))]
	public interface _DiAudioX2Events_Event
	{
	}

	public delegate void _DiAudioX2Events_EndPlayEventHandler();
	public delegate void _DiAudioX2Events_ChangeSelPosEventHandler();
	public delegate void _DiAudioX2Events_ChangeShowPosEventHandler();
	public delegate void _DiAudioX2Events_MouseDownEventHandler();
	public delegate void _DiAudioX2Events_MouseMoveEventHandler();
	public delegate void _DiAudioX2Events_MouseUpEventHandler();
	public delegate void _DiAudioX2Events_KeyDownEventHandler();
	public delegate void _DiAudioX2Events_KeyPressEventHandler();
	public delegate void _DiAudioX2Events_KeyUpEventHandler();
	public delegate void _DiAudioX2Events_MessageEventHandler();
	public delegate void _DiAudioX2Events_ProgressIndicatorEventHandler();
	public delegate void _DiAudioX2Events_ValidShowRangeEventHandler();
	public delegate void _DiAudioX2Events_NewDataComingEventHandler(int bufNum);
	public delegate void _DiAudioX2Events_IsPCMEventHandler();
}
