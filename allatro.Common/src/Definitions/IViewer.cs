using System.Windows.Forms;

namespace g2.Definitions
{
    /// <summary>
    /// A viewer shown inside a channel: a web page or an external program for one kind of study.
    /// </summary>
    public interface IViewer
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        UserControl DisplayControl { get; }
        int ShowIndex { get; set; }
        bool Visible { get; set; }
        bool NeedRecord { get; set; }
        IDirector Director { set; }
        ViewerChangeType ChangeType { get; set; }
        UserControl CreateDisplayControl();
        void StartViewer();
        void Reload();
        void LeaveOut();
        void UnloadViewer();
        void RemoveDisplayControl();
    }

    /// <summary>What happens to a viewer when another one is chosen.</summary>
    public enum ViewerChangeType
    {
        Hide,
        Unload,
    }
}
