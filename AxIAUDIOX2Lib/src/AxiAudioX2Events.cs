/*
 * Defines the event-argument classes and handler delegates for the wrapped audio control, plus the
 * sink that receives the control's COM callbacks. Most argument classes carry no data, because the
 * matching callbacks on the source interface take no parameters. NewDataComing is the one event
 * with data, its buffer number. EndPlay and IsPCM use plain EventArgs instead of a class of their
 * own. Each multicaster callback builds a fresh argument object and passes it to the matching
 * Raise method on the parent wrapper. The wrapper, not the multicaster, is given as the sender.
 */
namespace AxIAUDIOX2Lib
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Empty because the ChangeSelPos callback has no parameters, so a subscriber learns only that
  /// the event happened; the other empty argument classes below are empty for the same reason.
  /// </summary>
  public class _DiAudioX2Events_ChangeSelPosEvent
  {
  }

  public delegate void _DiAudioX2Events_ChangeSelPosEventHandler(object sender, _DiAudioX2Events_ChangeSelPosEvent e);

  public class _DiAudioX2Events_ChangeShowPosEvent
  {
  }

  public delegate void _DiAudioX2Events_ChangeShowPosEventHandler(object sender, _DiAudioX2Events_ChangeShowPosEvent e);

  public class _DiAudioX2Events_MouseDownEvent
  {
  }

  public delegate void _DiAudioX2Events_MouseDownEventHandler(object sender, _DiAudioX2Events_MouseDownEvent e);

  public class _DiAudioX2Events_MouseMoveEvent
  {
  }

  public delegate void _DiAudioX2Events_MouseMoveEventHandler(object sender, _DiAudioX2Events_MouseMoveEvent e);

  public class _DiAudioX2Events_MouseUpEvent
  {
  }

  public delegate void _DiAudioX2Events_MouseUpEventHandler(object sender, _DiAudioX2Events_MouseUpEvent e);

  public class _DiAudioX2Events_KeyDownEvent
  {
  }

  public delegate void _DiAudioX2Events_KeyDownEventHandler(object sender, _DiAudioX2Events_KeyDownEvent e);

  public class _DiAudioX2Events_KeyPressEvent
  {
  }

  public delegate void _DiAudioX2Events_KeyPressEventHandler(object sender, _DiAudioX2Events_KeyPressEvent e);

  public class _DiAudioX2Events_KeyUpEvent
  {
  }

  public delegate void _DiAudioX2Events_KeyUpEventHandler(object sender, _DiAudioX2Events_KeyUpEvent e);

  public class _DiAudioX2Events_MessageEvent
  {
  }

  public delegate void _DiAudioX2Events_MessageEventHandler(object sender, _DiAudioX2Events_MessageEvent e);

  public class _DiAudioX2Events_ProgressIndicatorEvent
  {
  }

  public delegate void _DiAudioX2Events_ProgressIndicatorEventHandler(object sender, _DiAudioX2Events_ProgressIndicatorEvent e);

  public class _DiAudioX2Events_ValidShowRangeEvent
  {
  }

  public delegate void _DiAudioX2Events_ValidShowRangeEventHandler(object sender, _DiAudioX2Events_ValidShowRangeEvent e);

  /// <summary>
  /// Arguments of NewDataComing: the number of the recorded buffer that is ready, counted from 1.
  /// </summary>
  public class _DiAudioX2Events_NewDataComingEvent
  {
    /// <summary>
    /// Copied unchanged from the control's callback argument; nothing here checks its range.
    /// </summary>
    public int bufNum;

    public _DiAudioX2Events_NewDataComingEvent(int bufNum)
    {
      this.bufNum = bufNum;
    }
  }

  public delegate void _DiAudioX2Events_NewDataComingEventHandler(object sender, _DiAudioX2Events_NewDataComingEvent e);

  /// <summary>
  /// The sink the control's events arrive at: each event is handed on to the wrapper, which raises
  /// it to its subscribers.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public class AxiAudioX2EventMulticaster : IAUDIOX2Lib._DiAudioX2Events
  {
    /// <summary>
    /// Every callback dereferences this, so a multicaster built with null throws
    /// NullReferenceException on the first event the control fires.
    /// </summary>
    private AxiAudioX2 parent;

    /// <summary>
    /// The parent must be the wrapper whose Raise methods should fire; the multicaster holds no
    /// other state.
    /// </summary>
    public AxiAudioX2EventMulticaster(AxiAudioX2 parent)
    {
      this.parent = parent;
    }

    public virtual void EndPlay()
    {
      // The sender is the wrapper, so handlers see the control they subscribed to rather than this
      // sink.
      this.parent.RaiseOnEndPlay(this.parent, new EventArgs());
    }

    public virtual void ChangeSelPos()
    {
      // A new argument object is made on every call, so two events never share an instance.
      this.parent.RaiseOnChangeSelPos(this.parent, new _DiAudioX2Events_ChangeSelPosEvent());
    }

    public virtual void ChangeShowPos()
    {
      this.parent.RaiseOnChangeShowPos(this.parent, new _DiAudioX2Events_ChangeShowPosEvent());
    }

    public virtual void MouseDown()
    {
      this.parent.RaiseOnMouseDownEvent(this.parent, new _DiAudioX2Events_MouseDownEvent());
    }

    public virtual void MouseMove()
    {
      this.parent.RaiseOnMouseMoveEvent(this.parent, new _DiAudioX2Events_MouseMoveEvent());
    }

    public virtual void MouseUp()
    {
      this.parent.RaiseOnMouseUpEvent(this.parent, new _DiAudioX2Events_MouseUpEvent());
    }

    public virtual void KeyDown()
    {
      this.parent.RaiseOnKeyDownEvent(this.parent, new _DiAudioX2Events_KeyDownEvent());
    }

    public virtual void KeyPress()
    {
      this.parent.RaiseOnKeyPressEvent(this.parent, new _DiAudioX2Events_KeyPressEvent());
    }

    public virtual void KeyUp()
    {
      this.parent.RaiseOnKeyUpEvent(this.parent, new _DiAudioX2Events_KeyUpEvent());
    }

    public virtual void Message()
    {
      this.parent.RaiseOnMessage(this.parent, new _DiAudioX2Events_MessageEvent());
    }

    public virtual void ProgressIndicator()
    {
      this.parent.RaiseOnProgressIndicator(this.parent, new _DiAudioX2Events_ProgressIndicatorEvent());
    }

    public virtual void ValidShowRange()
    {
      this.parent.RaiseOnValidShowRange(this.parent, new _DiAudioX2Events_ValidShowRangeEvent());
    }

    /// <summary>
    /// Virtual, like every callback here, so a subclass can intercept an event before or instead of
    /// forwarding it.
    /// </summary>
    public virtual void NewDataComing(int bufNum)
    {
      // The only callback that forwards data; the buffer number the control passes goes straight
      // into the argument object.
      this.parent.RaiseOnNewDataComing(this.parent, new _DiAudioX2Events_NewDataComingEvent(bufNum));
    }

    public virtual void IsPCM()
    {
      // Like EndPlay, this uses a plain EventArgs, so handlers receive no detail beyond the event
      // itself.
      this.parent.RaiseOnIsPCM(this.parent, new EventArgs());
    }
  }
}
