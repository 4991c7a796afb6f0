/*
 * Wraps a COM audio control as a Windows Forms control by subclassing AxHost, so forms can host
 * it, read and write its properties, call its methods and handle its events as ordinary .NET
 * members. The constructor hands the CLSID to AxHost, which creates the COM object later; AxHost
 * then calls AttachInterfaces to cast that object into the ocx field and CreateSink to connect an
 * event multicaster through a COM connection point. Every public property and method checks ocx
 * first and throws InvalidActiveXStateException while it is null, then forwards the call with its
 * arguments unchanged. The only conversion is for the color properties, which translate between
 * System.Drawing.Color and OLE color integers. Events from the control come back through the
 * internal RaiseOn methods, each of which invokes its public event only when that event has
 * subscribers.
 */
namespace AxIAUDIOX2Lib
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;

  /// <summary>
  /// ClsidAttribute tells AxHost which COM class to instantiate and must carry the same GUID as the
  /// string passed to the base constructor, so changing one means changing both. DefaultEvent makes
  /// EndPlay the event the designer wires up on a double-click, and DesignTimeVisible lets the
  /// control appear in the designer toolbox.
  /// </summary>
  [AxHost.ClsidAttribute("{38db5690-85c4-4e6d-8e99-486ed9256581}"), DefaultEvent("EndPlay"), DesignTimeVisibleAttribute(true)]
  public class AxiAudioX2 : AxHost
  {    
    /// <summary>
    /// Typed COM interface of the hosted control. It stays null until AttachInterfaces casts the
    /// created object successfully, and every property and method below tests it before forwarding,
    /// so this field is the single switch between usable and InvalidActiveXStateException.
    /// </summary>
    private IAUDIOX2Lib._DiAudioX2 ocx = null;
    /// <summary>
    /// Sink object built in CreateSink and bound to this control; it is the object advised on the
    /// control's event connection point, and it is held here for as long as that connection exists.
    /// </summary>
    private AxiAudioX2EventMulticaster eventMulticaster;    
    /// <summary>
    /// Registration returned when the sink is advised on the connection point; DetachSink
    /// disconnects through it. It stays null if CreateSink failed before assigning it.
    /// </summary>
    private ConnectionPointCookie cookie;

    /// <summary>
    /// The CLSID is passed without braces here, unlike in the attribute. The COM object isn't
    /// created by this constructor, so ocx is still null when it returns and any member used this
    /// early throws.
    /// </summary>
    public AxiAudioX2() : base("38db5690-85c4-4e6d-8e99-486ed9256581")
    {
    // Routes AxHost's about-box request to the AboutBox method below, which itself throws if ocx
    // is still null at that moment.
    SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
    }
    /// <summary>
    /// The color properties share one pattern: ComAliasName records that the COM side is an
    /// unsigned 32-bit OLE color, the getter converts it with GetColorFromOleColor and the setter
    /// with GetOleColorFromColor. An OLE color keeps red in the low byte, so Color.FromArgb(255, 0,
    /// 0) is sent as 0x000000FF, and alpha is not carried, so a half-transparent color reads back
    /// opaque.
    /// </summary>
    [ComAliasName("System.UInt32"), DispId(1), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrWavForm {
      get {
        // Name and PropertyGet kind go into the exception so the message says which member was
        // used before the control existed; the setter passes PropertySet for the same reason.
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrWavForm", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrWavForm);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrWavForm", AxHost.ActiveXInvokeKind.PropertySet);
        }
        // Conversion happens before the assignment, so the control only ever receives the integer
        // form and never a System.Drawing.Color.
        this.ocx.clrWavForm = GetOleColorFromColor(value);
      }
    }

    /// <summary>
    /// Same conversion as clrWavForm; DesignerSerializationVisibility.Hidden keeps the designer
    /// from writing this value into form code, where assigning it before ocx is set would throw.
    /// </summary>
    [ComAliasName("System.UInt32"), DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrDivider {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrDivider", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrDivider);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrDivider", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrDivider = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrHScrollBar {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrHScrollBar", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrHScrollBar);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrHScrollBar", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrHScrollBar = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrScaleLine {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrScaleLine", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrScaleLine);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrScaleLine", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrScaleLine = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrScale {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrScale", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrScale);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrScale", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrScale = GetOleColorFromColor(value);
      }
    }

    /// <summary>
    /// The bk-prefixed color properties behave exactly like the clr ones: an OLE color integer on
    /// the COM side, a Color on this side, with no caching in the wrapper, so each read goes back
    /// to the control.
    /// </summary>
    [ComAliasName("System.UInt32"), DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color bkclrScale {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrScale", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.bkclrScale);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrScale", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.bkclrScale = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color bkclrPanel {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrPanel", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.bkclrPanel);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrPanel", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.bkclrPanel = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color bkclrDrawWav {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrDrawWav", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.bkclrDrawWav);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrDrawWav", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.bkclrDrawWav = GetOleColorFromColor(value);
      }
    }

    [ComAliasName("System.UInt32"), DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color bkclrHScroll {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrHScroll", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.bkclrHScroll);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("bkclrHScroll", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.bkclrHScroll = GetOleColorFromColor(value);
      }
    }

    /// <summary>
    /// Plain int passed both ways with no range check or clamping here; whatever limits apply are
    /// enforced, if at all, inside the control.
    /// </summary>
    [DispId(50), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int Volume {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.Volume;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.Volume = value;
      }
    }

    /// <summary>
    /// Kept separate from Volume; the wrapper links the two in no way, so setting one leaves the
    /// other as the control has it.
    /// </summary>
    [DispId(51), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int RecVolume {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("RecVolume", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.RecVolume;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("RecVolume", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.RecVolume = value;
      }
    }

    /// <summary>
    /// Forwarded as is; the wrapper doesn't tie this value to RecSamplesPerSec or recompute
    /// anything when either changes.
    /// </summary>
    [DispId(52), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int nSamplesPerSec {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("nSamplesPerSec", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.nSamplesPerSec;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("nSamplesPerSec", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.nSamplesPerSec = value;
      }
    }

    [DispId(53), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int RecSamplesPerSec {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("RecSamplesPerSec", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.RecSamplesPerSec;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("RecSamplesPerSec", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.RecSamplesPerSec = value;
      }
    }

    /// <summary>
    /// AudioLength is a float with a setter as well as a getter; the wrapper forwards assignments
    /// directly and performs no consistency check against loaded data.
    /// </summary>
    [DispId(55), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual float AudioLength {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("AudioLength", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.AudioLength;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("AudioLength", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.AudioLength = value;
      }
    }

    /// <summary>
    /// Integer forwarded unchanged; no validation of allowed widths happens on this side.
    /// </summary>
    [DispId(58), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int SampleWidth {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("SampleWidth", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.SampleWidth;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("SampleWidth", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.SampleWidth = value;
      }
    }
    /// <summary>
    /// Same OLE color conversion as the other color properties, with its own dispatch id.
    /// </summary>
    [ComAliasName("System.UInt32"), DispId(59), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrSelectWavForm {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrSelectWavForm", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrSelectWavForm);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrSelectWavForm", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrSelectWavForm = GetOleColorFromColor(value);
      }
    }

    /// <summary>
    /// The Is-prefixed properties are ints, not bools; the value is passed through unchanged, so
    /// callers must use whatever integer convention the control defines, and the wrapper never
    /// normalizes nonzero to one.
    /// </summary>
    [DispId(60), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsRepeatPlay {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsRepeatPlay", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsRepeatPlay;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsRepeatPlay", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsRepeatPlay = value;
      }
    }

    [DispId(61), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsHideVScaleBar {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideVScaleBar", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsHideVScaleBar;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideVScaleBar", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsHideVScaleBar = value;
      }
    }

    [DispId(62), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsHideHScaleBar {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideHScaleBar", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsHideHScaleBar;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideHScaleBar", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsHideHScaleBar = value;
      }
    }

    /// <summary>
    /// Float position read from and written to the control directly; each get is a fresh COM call,
    /// so two reads in a row can differ while audio is playing or recording.
    /// </summary>
    [DispId(63), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual float CurrentPosition {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurrentPosition", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.CurrentPosition;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurrentPosition", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.CurrentPosition = value;
      }
    }

    /// <summary>
    /// Has a setter too, which simply forwards the assigned float to the control.
    /// </summary>
    [DispId(67), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual float CurAudioEnergy {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurAudioEnergy", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.CurAudioEnergy;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurAudioEnergy", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.CurAudioEnergy = value;
      }
    }

    /// <summary>
    /// Raw int status returned from the control; the wrapper defines no constants for its values.
    /// </summary>
    [DispId(68), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int CurrentStatus {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurrentStatus", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.CurrentStatus;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CurrentStatus", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.CurrentStatus = value;
      }
    }

    [DispId(69), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsHideMouse {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideMouse", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsHideMouse;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsHideMouse", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsHideMouse = value;
      }
    }

    /// <summary>
    /// Same conversion pattern as the other color properties, under dispatch id 82.
    /// </summary>
    [ComAliasName("System.UInt32"), DispId(82), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color clrSelectBkg {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrSelectBkg", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return GetColorFromOleColor(this.ocx.clrSelectBkg);
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("clrSelectBkg", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.clrSelectBkg = GetOleColorFromColor(value);
      }
    }


    /// <summary>
    /// Int toggle forwarded unchanged like the other Is-prefixed properties.
    /// </summary>
    [DispId(85), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsDrawWav {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsDrawWav", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsDrawWav;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsDrawWav", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsDrawWav = value;
      }
    }

    /// <summary>
    /// Forwarded int with no check on the values accepted.
    /// </summary>
    [DispId(86), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int BitRate {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("BitRate", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.BitRate;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("BitRate", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.BitRate = value;
      }
    }

    /// <summary>
    /// Passed through unchanged; range and meaning are defined by the control.
    /// </summary>
    [DispId(95), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int CutoffLevel {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CutoffLevel", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.CutoffLevel;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("CutoffLevel", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.CutoffLevel = value;
      }
    }

    /// <summary>
    /// Int flag forwarded as is, like the other Is-prefixed members.
    /// </summary>
    [DispId(119), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int IsShowTagBar {
      get {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsShowTagBar", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.IsShowTagBar;
      }
      set {
        if ((this.ocx == null)) {
          throw new AxHost.InvalidActiveXStateException("IsShowTagBar", AxHost.ActiveXInvokeKind.PropertySet);
        }
        this.ocx.IsShowTagBar = value;
      }
    }

    /// <summary>
    /// Uses plain EventHandler because this event carries no data; it is also the DefaultEvent
    /// named on the class.
    /// </summary>
    public event EventHandler EndPlay;

    /// <summary>
    /// Each event below with a custom handler type receives an argument object whose fields come
    /// from the COM event; the wrapper forwards that object as is.
    /// </summary>
    public event _DiAudioX2Events_ChangeSelPosEventHandler ChangeSelPos;

    public event _DiAudioX2Events_ChangeShowPosEventHandler ChangeShowPos;

    /// <summary>
    /// The mouse and key events carry an Event suffix because AxHost inherits Control's MouseDown,
    /// MouseMove, MouseUp, KeyDown, KeyPress and KeyUp events, and reusing those names here would
    /// hide the inherited ones.
    /// </summary>
    public event _DiAudioX2Events_MouseDownEventHandler MouseDownEvent;

    public event _DiAudioX2Events_MouseMoveEventHandler MouseMoveEvent;

    public event _DiAudioX2Events_MouseUpEventHandler MouseUpEvent;

    public event _DiAudioX2Events_KeyDownEventHandler KeyDownEvent;

    public event _DiAudioX2Events_KeyPressEventHandler KeyPressEvent;

    public event _DiAudioX2Events_KeyUpEventHandler KeyUpEvent;

    public event _DiAudioX2Events_MessageEventHandler Message;

    public event _DiAudioX2Events_ProgressIndicatorEventHandler ProgressIndicator;

    public event _DiAudioX2Events_ValidShowRangeEventHandler ValidShowRange;

    public event _DiAudioX2Events_NewDataComingEventHandler NewDataComing;

    /// <summary>
    /// No payload: raised with EventArgs, so handlers learn only that the event fired.
    /// </summary>
    public event EventHandler IsPCM;

    /// <summary>
    /// The position getters return the control's int unchanged; the wrapper does no unit conversion
    /// between the InMs members and their counterparts without that suffix.
    /// </summary>
    public virtual int GetEndPosInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetEndPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetEndPosInMs();
    }

    public virtual int GetStartShowPosInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetStartShowPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetStartShowPosInMs();
    }

    public virtual int GetEndShowPosInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetEndShowPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetEndShowPosInMs();
    }

    /// <summary>
    /// Both ends are forwarded in the order given; the wrapper neither swaps a start larger than
    /// the end nor clamps to the audio length, and the int result comes straight from the control.
    /// </summary>
    public virtual int SetSelectRangeInMs(int lStartTime, int lEndTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectRangeInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectRangeInMs(lStartTime, lEndTime);
    }

    /// <summary>
    /// Same pass-through as SetSelectRangeInMs, applied to the shown range rather than the
    /// selection.
    /// </summary>
    public virtual int SetShowRangeInMs(int lStart, int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowRangeInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowRangeInMs(lStart, lEnd);
    }

    /// <summary>
    /// Sets one end of the selection only; the other end is whatever the control currently holds.
    /// </summary>
    public virtual int SetSelectStartInMs(int lStart)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectStartInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectStartInMs(lStart);
    }

    public virtual int SetSelectEndInMs(int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectEndInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectEndInMs(lEnd);
    }

    public virtual int SetShowStartInMs(int lStart)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowStartInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowStartInMs(lStart);
    }

    public virtual int SetShowEndInMs(int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowEndInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowEndInMs(lEnd);
    }

    /// <summary>
    /// Start and end go to the control unvalidated; the call returns the control's int, and
    /// playback end is reported separately through the EndPlay event.
    /// </summary>
    public virtual int PlayRangeInMs(int lStart, int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PlayRangeInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PlayRangeInMs(lStart, lEnd);
    }

    public virtual int GetCursorPosInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetCursorPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetCursorPosInMs();
    }

    /// <summary>
    /// The cursor setter and getter are separate COM calls, so a value read back may differ from
    /// the one just set if the control adjusts it.
    /// </summary>
    public virtual int SetCursorPosInMs(int lCursorTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetCursorPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetCursorPosInMs(lCursorTime);
    }

    /// <summary>
    /// Buffer length setter and getter pair; the wrapper stores nothing, so GetBufferLenInMs
    /// reports what the control holds.
    /// </summary>
    public virtual int SetBufferLenInMs(int millisecond)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetBufferLenInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetBufferLenInMs(millisecond);
    }

    public virtual int GetBufferLenInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetBufferLenInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetBufferLenInMs();
    }

    /// <summary>
    /// Both arguments are ref Object, which COM interop marshals as variants by reference, so the
    /// control may replace either value; read them back after the call if that matters.
    /// </summary>
    public virtual int SetParam(ref Object pParamNameVAT, ref Object pParamValueVAT)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetParam", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetParam(ref pParamNameVAT, ref pParamValueVAT);
    }

    /// <summary>
    /// Name, value and length are all passed by reference; the control writes the value and its
    /// length back through them, and the wrapper doesn't compare the length with the value it
    /// returns.
    /// </summary>
    public virtual int GetParam(ref Object pParamNameVAT, ref Object pParamValueVATToWrite, ref int pParamValueVATToWriteLength)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetParam", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetParam(ref pParamNameVAT, ref pParamValueVATToWrite, ref pParamValueVATToWriteLength);
    }

    /// <summary>
    /// File name and format numbers are forwarded as given; nothing here checks the file exists or
    /// that the numbers form a valid format.
    /// </summary>
    public virtual int PlayWithFormat(string filename, int kind_index, int samplesPerSec, int bitsPerSample, int channels)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PlayWithFormat", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PlayWithFormat(filename, kind_index, samplesPerSec, bitsPerSample, channels);
    }

    /// <summary>
    /// The wrapper enforces no order among RealTimePlay, AppendPlayData and FinishAppendData; any
    /// sequence the control needs is checked, if at all, on its side.
    /// </summary>
    public virtual int RealTimePlay(ref Object pPlayParam)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("RealTimePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.RealTimePlay(ref pPlayParam);
    }

    /// <summary>
    /// The data object goes by reference and its length as a separate int; the wrapper derives no
    /// length from the data, so the two must agree as the caller passes them.
    /// </summary>
    public virtual int AppendPlayData(ref Object pDataPtr, int nDataLength)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("AppendPlayData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.AppendPlayData(ref pDataPtr, nDataLength);
    }

    /// <summary>
    /// Takes no arguments and returns the control's int.
    /// </summary>
    public virtual int FinishAppendData()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("FinishAppendData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.FinishAppendData();
    }

    /// <summary>
    /// Also reached through the delegate registered in the constructor; it returns nothing and
    /// throws here, not in the control, when ocx is null.
    /// </summary>
    public virtual void AboutBox()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.AboutBox();
    }

    /// <summary>
    /// Returns the control's int result without interpreting it.
    /// </summary>
    public virtual int Clean()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Clean", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Clean();
    }

    /// <summary>
    /// Despite its On prefix this is a callable method, not an event; it returns the control's int.
    /// </summary>
    public virtual int OnStatusOfPlay()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("OnStatusOfPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.OnStatusOfPlay();
    }

    /// <summary>
    /// Void call forwarded with no result to check; the member name is used as it stands.
    /// </summary>
    public virtual void BackToOrigionHeight()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("BackToOrigionHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.BackToOrigionHeight();
    }

    /// <summary>
    /// buffData is a single sbyte passed by reference; the wrapper adds no length or bounds check,
    /// so how much data moves through it is decided entirely by the control.
    /// </summary>
    public virtual int GetBufferData(int buffNo, ref sbyte buffData)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetBufferData(buffNo, ref buffData);
    }

    /// <summary>
    /// Same parameter shape as SetBufferData, but this one returns an int from the control while
    /// SetBufferData returns nothing.
    /// </summary>
    public virtual int SetNewBufferData(ref sbyte pBufData, int bufLen)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetNewBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetNewBufferData(ref pBufData, bufLen);
    }

    public virtual void SetBufferData(ref sbyte pBufData, int nBufLen)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetBufferData(ref pBufData, nBufLen);
    }

    /// <summary>
    /// The zoom delta is forwarded unchanged; how its sign and size map to zoom steps is the
    /// control's concern.
    /// </summary>
    public virtual void HZoom(int zDelta)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("HZoom", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.HZoom(zDelta);
    }

    /// <summary>
    /// Returns the control's int; the wrapper raises no event itself, so view changes arrive, if at
    /// all, through ChangeShowPos or ValidShowRange.
    /// </summary>
    public virtual int ZoomAll()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ZoomAll", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ZoomAll();
    }

    /// <summary>
    /// The enable flag is an int, not a bool, and is forwarded unchanged.
    /// </summary>
    public virtual void SetAccuEnabled(int bEnable)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAccuEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAccuEnabled(bEnable);
    }

    /// <summary>
    /// Times are unsigned ints, so negative values can't be passed without an explicit cast; levels
    /// in the neighboring setters are floats.
    /// </summary>
    public virtual void SetAccuAttackTime(uint uTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAccuAttackTime", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAccuAttackTime(uTime);
    }

    public virtual void SetAccuReleaseTime(uint uTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAccuReleaseTime", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAccuReleaseTime(uTime);
    }

    /// <summary>
    /// Float level forwarded with no range check.
    /// </summary>
    public virtual void SetAccuAttackLevel(float nLevel)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAccuAttackLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAccuAttackLevel(nLevel);
    }

    public virtual void SetAccuReleaseLevel(float nLevel)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAccuReleaseLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAccuReleaseLevel(nLevel);
    }

    /// <summary>
    /// The AGC setters mirror the Accu ones: an int enable flag, float levels and an unsigned time,
    /// each forwarded separately with no combined validation here.
    /// </summary>
    public virtual void SetAGCEnabled(int bEnable)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAGCEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAGCEnabled(bEnable);
    }

    public virtual void SetAGCLowLevel(float nLevel)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAGCLowLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAGCLowLevel(nLevel);
    }

    public virtual void SetAGCHighLevel(float nLevel)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAGCHighLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAGCHighLevel(nLevel);
    }

    public virtual void SetAGCAttackTime(uint uTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetAGCAttackTime", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetAGCAttackTime(uTime);
    }

    /// <summary>
    /// Member name used as it stands; returns the control's int.
    /// </summary>
    public virtual int SelectMicphone()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SelectMicphone", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SelectMicphone();
    }

    /// <summary>
    /// buffNo selects the buffer and buffData is a variant by reference that the control may fill
    /// or replace.
    /// </summary>
    public virtual int GetRecData(int buffNo, ref Object buffData)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetRecData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetRecData(buffNo, ref buffData);
    }

    /// <summary>
    /// The uint is passed by reference unchanged; the wrapper does nothing else with it.
    /// </summary>
    public virtual void SetSoundInCallBack(ref uint pFunPtr)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSoundInCallBack", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.SetSoundInCallBack(ref pFunPtr);
    }

    /// <summary>
    /// The IsCan methods return ints, not bools, so test them against the control's own convention.
    /// </summary>
    public virtual int IsCanPlay()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("IsCanPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.IsCanPlay();
    }

    public virtual int IsCanRecord()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("IsCanRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.IsCanRecord();
    }

    public virtual int GetMixerDevNum()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetMixerDevNum", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetMixerDevNum();
    }

    /// <summary>
    /// Returns the control's string result; the wrapper neither caches it nor adds formatting.
    /// </summary>
    public virtual string GetSoundCardInfo()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetSoundCardInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetSoundCardInfo();
    }

    public virtual int GetRecBufferSize()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetRecBufferSize", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetRecBufferSize();
    }

    /// <summary>
    /// All three paths go to the control as given; nothing here checks that the inputs exist or
    /// that the output can be written.
    /// </summary>
    public virtual int UniteWaveFile(string file1, string file2, string outFile)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("UniteWaveFile", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.UniteWaveFile(file1, file2, outFile);
    }

    public virtual int PauseRecorder()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PauseRecorder", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PauseRecorder();
    }

    /// <summary>
    /// Buffer number forwarded; the count returned is the control's.
    /// </summary>
    public virtual int GetCutoffSampleNum(int nBuffNum)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetCutoffSampleNum", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetCutoffSampleNum(nBuffNum);
    }

    /// <summary>
    /// Position and length are forwarded unchecked.
    /// </summary>
    public virtual int InsertSilence(int lPosTime, int lLength)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("InsertSilence", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.InsertSilence(lPosTime, lLength);
    }

    /// <summary>
    /// Start and end are passed in the order given; nothing here swaps or clamps them.
    /// </summary>
    public virtual int ZoomInMs(int lStartTime, int lEndTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ZoomInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ZoomInMs(lStartTime, lEndTime);
    }

    public virtual int GetStartPosInMs()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetStartPosInMs", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetStartPosInMs();
    }

    /// <summary>
    /// Counterpart of GetStartShowPosInMs without the suffix; both return the control's int and the
    /// wrapper converts neither.
    /// </summary>
    public virtual int GetStartShowPos()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetStartShowPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetStartShowPos();
    }

    public virtual int GetEndShowPos()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetEndShowPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetEndShowPos();
    }

    /// <summary>
    /// Returns the control's int; the end of playback is signalled separately through EndPlay.
    /// </summary>
    public virtual int Play()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Play();
    }

    public virtual int StopPlay()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("StopPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.StopPlay();
    }

    /// <summary>
    /// Cut and Copy return the size and the data through their two ref parameters; Paste takes a
    /// size by value and a data object by reference, so the outputs of these calls match its inputs
    /// by type.
    /// </summary>
    public virtual int Cut(int lStartTime, int lEndTime, ref int plBuffSize, ref Object pBuffVAT)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Cut", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Cut(lStartTime, lEndTime, ref plBuffSize, ref pBuffVAT);
    }

    public virtual int Copy(int lStartTime, int lEndTime, ref int plBuffSize, ref Object pBuffVAT)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Copy(lStartTime, lEndTime, ref plBuffSize, ref pBuffVAT);
    }

    /// <summary>
    /// The size is passed by value here, so the control can't report a changed size back through
    /// this call.
    /// </summary>
    public virtual int Paste(int lPosTime, int lBuffSize, ref Object pBuffVAT)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Paste", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Paste(lPosTime, lBuffSize, ref pBuffVAT);
    }

    /// <summary>
    /// Undo and Redo keep no history in the wrapper; the control holds it.
    /// </summary>
    public virtual int Undo()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Undo", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Undo();
    }

    public virtual int Redo()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Redo", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Redo();
    }

    /// <summary>
    /// Closes on the COM side only: ocx stays set and the AxHost isn't disposed, so later calls
    /// still reach the control.
    /// </summary>
    public virtual int Close()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Close", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Close();
    }

    /// <summary>
    /// pWaveHeader is a single short passed by reference; the wrapper checks no size.
    /// </summary>
    public virtual int GetWavHeader(ref short pWaveHeader)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetWavHeader", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetWavHeader(ref pWaveHeader);
    }

    /// <summary>
    /// The clipboard methods forward with no arguments and return the control's int.
    /// </summary>
    public virtual int CopyToClipboard()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("CopyToClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.CopyToClipboard();
    }

    public virtual int PasteFromClipboard()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PasteFromClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PasteFromClipboard();
    }

    /// <summary>
    /// Counterpart of SetSelectRangeInMs without the suffix, with the same lack of ordering or
    /// range checks.
    /// </summary>
    public virtual int SetSelectRange(int lStartPos, int lEndPos)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectRange", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectRange(lStartPos, lEndPos);
    }

    public virtual int SetShowRange(int lStart, int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowRange", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowRange(lStart, lEnd);
    }

    public virtual int SetSelectStart(int lStart)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectStart", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectStart(lStart);
    }

    public virtual int SetSelectEnd(int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetSelectEnd", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetSelectEnd(lEnd);
    }

    public virtual int SetShowStart(int lStart)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowStart", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowStart(lStart);
    }

    public virtual int SetShowEnd(int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetShowEnd", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetShowEnd(lEnd);
    }

    /// <summary>
    /// Same pass-through as PlayRangeInMs, taking the positions as raw ints.
    /// </summary>
    public virtual int PlayRange(int lStart, int lEnd)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PlayRange", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PlayRange(lStart, lEnd);
    }

    public virtual int GetCursorPos()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetCursorPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetCursorPos();
    }

    public virtual int SetCursorPos(int lCursorPos)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SetCursorPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SetCursorPos(lCursorPos);
    }

    /// <summary>
    /// Pause and resume are independent forwards; nothing here tracks whether playback was paused.
    /// </summary>
    public virtual int PausePlay()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("PausePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.PausePlay();
    }

    public virtual int ResumePlay()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ResumePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ResumePlay();
    }

    /// <summary>
    /// Start and end are forwarded in the order given; nothing here swaps or clamps them.
    /// </summary>
    public virtual int Delete(int lStartTime, int lEndTime)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Delete", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Delete(lStartTime, lEndTime);
    }

    /// <summary>
    /// The percent getters return floats straight from the control.
    /// </summary>
    public virtual float GetStartValidPercent()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetStartValidPercent", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetStartValidPercent();
    }

    public virtual float GetEndValidPercent()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetEndValidPercent", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetEndValidPercent();
    }

    /// <summary>
    /// Recorder and StopRecord are separate forwards; the wrapper keeps no recording state.
    /// </summary>
    public virtual int Recorder()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Recorder", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Recorder();
    }

    public virtual int StopRecord()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("StopRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.StopRecord();
    }

    /// <summary>
    /// Target file name passed unchanged; the int result comes from the control.
    /// </summary>
    public virtual int ChangeToMp3(string szMp3FileName)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ChangeToMp3", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ChangeToMp3(szMp3FileName);
    }

    public virtual int VZoomIn()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("VZoomIn", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.VZoomIn();
    }

    public virtual int VZoomOut()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("VZoomOut", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.VZoomOut();
    }

    /// <summary>
    /// OpenFile and SaveFile pass the path through as given; nothing here checks it or the file.
    /// </summary>
    public virtual int OpenFile(string szWavFileName)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("OpenFile", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.OpenFile(szWavFileName);
    }

    public virtual int SaveFile(string szWavFileName)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("SaveFile", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.SaveFile(szWavFileName);
    }

    /// <summary>
    /// Position and size are ints and the buffer is a single short by reference; the wrapper checks
    /// no bounds.
    /// </summary>
    public virtual int GetWavData(int lDataPosition, int lDataSize, ref short pDataBuffer)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetWavData", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetWavData(lDataPosition, lDataSize, ref pDataBuffer);
    }

    public virtual int ZoomIn()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ZoomIn", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ZoomIn();
    }

    public virtual int ZoomOut()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("ZoomOut", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.ZoomOut();
    }

    /// <summary>
    /// Counterpart of ZoomInMs without the suffix; positions are forwarded unchecked.
    /// </summary>
    public virtual int Zoom(int lStartPos, int lEndPos)
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.Zoom(lStartPos, lEndPos);
    }

    public virtual int GetStartPos()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetStartPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetStartPos();
    }

    public virtual int GetEndPos()
    {
      if ((this.ocx == null)) {
        throw new AxHost.InvalidActiveXStateException("GetEndPos", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      return this.ocx.GetEndPos();
    }

    /// <summary>
    /// Called by AxHost to connect events: builds the multicaster bound to this control and advises
    /// it on the control's connection point for the event interface. Any exception is swallowed, so
    /// a failed connection leaves properties and methods working while no events ever fire.
    /// </summary>
    protected override void CreateSink()
    {
      try {
        this.eventMulticaster = new AxiAudioX2EventMulticaster(this);
        // Uses this.ocx as the event source, so it depends on AttachInterfaces having set that
        // field first; if it is null the cookie constructor fails and the catch leaves cookie
        // unset.
        this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(IAUDIOX2Lib._DiAudioX2Events));
      }
      catch (Exception ) {
      }
    }

    /// <summary>
    /// Called by AxHost to disconnect events. Exceptions are swallowed, including the one thrown
    /// when cookie was never assigned, so detaching after a failed CreateSink is a silent no-op.
    /// </summary>
    protected override void DetachSink()
    {
      try {
        this.cookie.Disconnect();
      }
      catch (Exception ) {
      }
    }

    /// <summary>
    /// Called by AxHost once the COM object exists; GetOcx returns that object and the cast gives
    /// the typed interface. If the cast throws, the catch leaves ocx null, and every property and
    /// method then throws InvalidActiveXStateException.
    /// </summary>
    protected override void AttachInterfaces()
    {
      try {
        this.ocx = ((IAUDIOX2Lib._DiAudioX2)(this.GetOcx()));
      }
      catch (Exception ) {
      }
    }
    /// <summary>
    /// The RaiseOn methods are internal and forward sender and arguments unchanged to the public
    /// event. With no subscribers nothing happens, and unlike the other members they don't check
    /// ocx.
    /// </summary>
    internal void RaiseOnEndPlay(object sender, EventArgs e)
    {
      if ((this.EndPlay != null)) {
        this.EndPlay(sender, e);
      }
    }

    /// <summary>
    /// The argument object is handed on as received; its fields aren't read or copied here.
    /// </summary>
    internal void RaiseOnChangeSelPos(object sender, _DiAudioX2Events_ChangeSelPosEvent e)
    {
      if ((this.ChangeSelPos != null)) {
        this.ChangeSelPos(sender, e);
      }
    }

    internal void RaiseOnChangeShowPos(object sender, _DiAudioX2Events_ChangeShowPosEvent e)
    {
      if ((this.ChangeShowPos != null)) {
        this.ChangeShowPos(sender, e);
      }
    }

    /// <summary>
    /// Raises MouseDownEvent, not the inherited Control.MouseDown, so handlers on the inherited
    /// event don't see this notification.
    /// </summary>
    internal void RaiseOnMouseDownEvent(object sender, _DiAudioX2Events_MouseDownEvent e)
    {
      if ((this.MouseDownEvent != null)) {
        this.MouseDownEvent(sender, e);
      }
    }

    internal void RaiseOnMouseMoveEvent(object sender, _DiAudioX2Events_MouseMoveEvent e)
    {
      if ((this.MouseMoveEvent != null)) {
        this.MouseMoveEvent(sender, e);
      }
    }

    internal void RaiseOnMouseUpEvent(object sender, _DiAudioX2Events_MouseUpEvent e)
    {
      if ((this.MouseUpEvent != null)) {
        this.MouseUpEvent(sender, e);
      }
    }

    /// <summary>
    /// Like the mouse methods, this raises the suffixed event, not Control.KeyDown.
    /// </summary>
    internal void RaiseOnKeyDownEvent(object sender, _DiAudioX2Events_KeyDownEvent e)
    {
      if ((this.KeyDownEvent != null)) {
        this.KeyDownEvent(sender, e);
      }
    }

    internal void RaiseOnKeyPressEvent(object sender, _DiAudioX2Events_KeyPressEvent e)
    {
      if ((this.KeyPressEvent != null)) {
        this.KeyPressEvent(sender, e);
      }
    }

    internal void RaiseOnKeyUpEvent(object sender, _DiAudioX2Events_KeyUpEvent e)
    {
      if ((this.KeyUpEvent != null)) {
        this.KeyUpEvent(sender, e);
      }
    }

    /// <summary>
    /// Forwards the argument object unchanged to Message subscribers.
    /// </summary>
    internal void RaiseOnMessage(object sender, _DiAudioX2Events_MessageEvent e)
    {
      if ((this.Message != null)) {
        this.Message(sender, e);
      }
    }

    /// <summary>
    /// Progress arguments reach handlers exactly as received, with no scaling here.
    /// </summary>
    internal void RaiseOnProgressIndicator(object sender, _DiAudioX2Events_ProgressIndicatorEvent e)
    {
      if ((this.ProgressIndicator != null)) {
        this.ProgressIndicator(sender, e);
      }
    }

    internal void RaiseOnValidShowRange(object sender, _DiAudioX2Events_ValidShowRangeEvent e)
    {
      if ((this.ValidShowRange != null)) {
        this.ValidShowRange(sender, e);
      }
    }

    /// <summary>
    /// Called for each data notification; handlers receive the argument object unchanged.
    /// </summary>
    internal void RaiseOnNewDataComing(object sender, _DiAudioX2Events_NewDataComingEvent e)
    {
      if ((this.NewDataComing != null)) {
        this.NewDataComing(sender, e);
      }
    }

    /// <summary>
    /// No payload to forward beyond EventArgs.
    /// </summary>
    internal void RaiseOnIsPCM(object sender, EventArgs e)
    {
      if ((this.IsPCM != null)) {
        this.IsPCM(sender, e);
      }
    }
  }
}
