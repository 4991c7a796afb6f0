using System.Drawing;
using System.Windows.Forms;

namespace allatro.Shell
{
    /// <summary>
    /// The owner-drawn navigation tabs: flat headers on myBackColor, the selected one highlighted
    /// unless a button (the library) is pressed instead of a tab.
    /// </summary>
    public class FlatTabControl : TabControl
    {
        private static bool _flagByButton;
        private static FlatTabControl _last;
        private Color _backColor = SystemColors.Control;

        public FlatTabControl()
        {
            _last = this;
        }

        /// <summary>
        /// true while the library button is pressed: then no tab draws as selected.
        /// </summary>
        public static void setFlagByButton(bool flag)
        {
            _flagByButton = flag;
            if (_last != null) _last.Invalidate();
        }

        public Color myBackColor
        {
            get { return _backColor; }
            set { _backColor = value; Invalidate(); }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool selected = !_flagByButton && e.Index == SelectedIndex;
            using (Brush brush = new SolidBrush(selected ? Color.FromArgb(255, 128, 255) : _backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds, selected ? Color.White : Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>Kinds of bar ProgressUtil can show.</summary>
    public enum ProgressBarType
    {
        DualProgressBar,
        MarqueeProgressBar,
    }
}
