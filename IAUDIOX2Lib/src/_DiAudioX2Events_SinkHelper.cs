/*
 * Forwards the control's COM events to managed delegates. Each helper holds one delegate field per
 * event, and a field stays null unless it is set. When the control fires an event whose field is
 * null, that callback does nothing, so events with no handler are dropped. The cookie field keeps
 * the value needed to unadvise the helper later; the provider's Finalize passes it to Unadvise for
 * every helper it tracks.
 */
using System;
using System.Runtime.InteropServices;

namespace IAUDIOX2Lib
{
	/// <summary>
	/// The object advised on the control's connection point for one handler: each event the
	/// control fires is forwarded to the delegate stored for it, if any.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed class _DiAudioX2Events_SinkHelper : _DiAudioX2Events
	{
		/// <summary>
		/// The connection-point cookie. Unless it is set to the value returned when the helper was
		/// advised, the provider's Unadvise call cannot detach the helper.
		/// </summary>
		public int m_dwCookie;
		/// <summary>
		/// Each of these fields is checked for null before it is called, so any subset can be left
		/// unset.
		/// </summary>
		public _DiAudioX2Events_EndPlayEventHandler m_EndPlayDelegate;
		public _DiAudioX2Events_ChangeSelPosEventHandler m_ChangeSelPosDelegate;
		public _DiAudioX2Events_ChangeShowPosEventHandler m_ChangeShowPosDelegate;
		public _DiAudioX2Events_MouseDownEventHandler m_MouseDownDelegate;
		public _DiAudioX2Events_MouseMoveEventHandler m_MouseMoveDelegate;
		public _DiAudioX2Events_MouseUpEventHandler m_MouseUpDelegate;
		public _DiAudioX2Events_KeyDownEventHandler m_KeyDownDelegate;
		public _DiAudioX2Events_KeyPressEventHandler m_KeyPressDelegate;
		public _DiAudioX2Events_KeyUpEventHandler m_KeyUpDelegate;
		public _DiAudioX2Events_MessageEventHandler m_MessageDelegate;
		public _DiAudioX2Events_ProgressIndicatorEventHandler m_ProgressIndicatorDelegate;
		public _DiAudioX2Events_ValidShowRangeEventHandler m_ValidShowRangeDelegate;
		public _DiAudioX2Events_NewDataComingEventHandler m_NewDataComingDelegate;
		public _DiAudioX2Events_IsPCMEventHandler m_IsPCMDelegate;

		/// <summary>
		/// Internal, so only this assembly creates helpers.
		/// </summary>
		internal _DiAudioX2Events_SinkHelper()
		{
		}

		public void EndPlay() { if (m_EndPlayDelegate != null) m_EndPlayDelegate(); }
		public void ChangeSelPos() { if (m_ChangeSelPosDelegate != null) m_ChangeSelPosDelegate(); }
		public void ChangeShowPos() { if (m_ChangeShowPosDelegate != null) m_ChangeShowPosDelegate(); }
		public void MouseDown() { if (m_MouseDownDelegate != null) m_MouseDownDelegate(); }
		public void MouseMove() { if (m_MouseMoveDelegate != null) m_MouseMoveDelegate(); }
		public void MouseUp() { if (m_MouseUpDelegate != null) m_MouseUpDelegate(); }
		public void KeyDown() { if (m_KeyDownDelegate != null) m_KeyDownDelegate(); }
		public void KeyPress() { if (m_KeyPressDelegate != null) m_KeyPressDelegate(); }
		public void KeyUp() { if (m_KeyUpDelegate != null) m_KeyUpDelegate(); }
		public void Message() { if (m_MessageDelegate != null) m_MessageDelegate(); }
		public void ProgressIndicator() { if (m_ProgressIndicatorDelegate != null) m_ProgressIndicatorDelegate(); }
		public void ValidShowRange() { if (m_ValidShowRangeDelegate != null) m_ValidShowRangeDelegate(); }
		/// <summary>
		/// The buffer number passes through unchanged to the stored delegate.
		/// </summary>
		public void NewDataComing(int bufNum) { if (m_NewDataComingDelegate != null) m_NewDataComingDelegate(bufNum); }
		public void IsPCM() { if (m_IsPCMDelegate != null) m_IsPCMDelegate(); }
	}
}
