using System.Collections.Generic;
using System.Windows.Forms;

namespace g2.Definitions
{
    /// <summary>
    /// A channel of the shell: a tab or page with its own display control and, for some, viewers.
    /// </summary>
    public interface IChannel
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        int ShowIndex { get; set; }
        bool Visible { get; set; }
        bool NeedRecord { get; set; }
        IDirector Director { set; }
        IDictionary<string, IViewer> Viewers { get; }
        /// <summary>Registers a viewer name; the viewer itself comes later through SetViewer.</summary>
        void AddViewer(string viewerName, IViewer viewer);
        void SetViewer(string viewerName, IViewer viewer);
        string DefaultShowViewer { get; set; }
        /// <summary>May return null for a channel that shows nothing in the shell.</summary>
        UserControl CreateDisplayControl();
        void RemoveDisplayControl();
        /// <summary>Runs once the display control is on the form.</summary>
        void StartChannel();
        void Reload();
        void LeaveOut();
    }
}
