/*
 * Provides a base IChannel that keeps its settings in plain fields behind properties. Its display,
 * start, reload and leave hooks do nothing until a subclass overrides them. Subclasses that read
 * _director need the Director setter to run before StartChannel is called. Callers of
 * CreateDisplayControl get null unless a subclass supplies a control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using g2.Definitions;

namespace ChannelHyperlink
{
    public class ChannelHyperlink : IChannel
    {
        protected string _displayName;
        protected string _channelName;
        protected int _showIndex;
        protected bool _visible;
        protected bool _needRecord;
        protected Dictionary<string, IViewer> _viewers;
        protected string _defaultShowViewer;
        protected ViewerChangeType _changeType;

        protected UserControl _displayControl = null;
        /// <summary>
        /// Assigned only through the write-only Director property.
        /// </summary>
        protected IDirector _director = null;

        public ChannelHyperlink()
        {
            // The Viewers property returns this dictionary, which starts out empty.
            _viewers = new Dictionary<string, IViewer>();
        } 

        public int ShowIndex
        {
            get
            {
                return _showIndex;
            }
            set
            {
                _showIndex = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public string Name
        {
            get
            {
                return _channelName;
            }
            set
            {
                _channelName = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// Write-only, so the director can be set but not read back through this public surface.
        /// </summary>
        public IDirector Director
        {
            set
            {
                _director = value;
            }
        }

        /// <summary>
        /// The base returns null, so a caller has to handle having no control.
        /// </summary>
        public virtual UserControl CreateDisplayControl()
        {
            return null;
        }
        public virtual void RemoveDisplayControl()
        {
        }

        /// <summary>
        /// Subclasses override this to act when the channel starts. The base does nothing.
        /// </summary>
        public virtual void StartChannel()
        {
        }

        public virtual void Reload()
        {
        }

        /// <summary>
        /// This is an explicit implementation, so it is reachable only through an IChannel
        /// reference. It returns the live dictionary itself, not a copy.
        /// </summary>
        IDictionary<string, IViewer> IChannel.Viewers
        {
            get
            {
                return _viewers;
            }
        }

        public void AddViewer(string viewerName, IViewer viewer)
        {
        }

        public void SetViewer(string viewerName, IViewer viewer)
        {
        }

        public string DefaultShowViewer
        {
            get { return _defaultShowViewer; }
            set { _defaultShowViewer = value; }
        }

        public ViewerChangeType ChangeType
        {
            get
            {
                return _changeType;
            }
            set
            {
                _changeType = value;
            }
        }

        public virtual void LeaveOut()
        {
        }

        public bool NeedRecord
        {
            get { return _needRecord; }
            set { _needRecord = value; }
        }
    }
}
