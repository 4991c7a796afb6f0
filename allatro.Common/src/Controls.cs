/*
 * Supplies WinForms drawing helpers: a rounded-corner region builder, a breadcrumb control that
 * raises an indexed click event, static handlers that repaint a TabControl's headers from theme
 * bitmaps, a background-image painter and Win32 paint declarations. The tab handlers share one
 * static image list, so SetNavImage must be given at least three bitmaps first; until then every
 * handler returns without drawing. NavigationControl rebuilds its child labels only when Items is
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace allatro.Common
{
    /// <summary>
    /// Rounded-rectangle regions for panels and forms.
    /// </summary>
    public class RoundUserControl
    {
        /// <summary>
        /// Corner radius in pixels; each corner arc is drawn inside a square whose side is twice
        /// this value.
        /// </summary>
        private const int Radius = 6;

        /// <summary>
        /// Traces the four 90-degree corner arcs clockwise from the top-left, and CloseFigure joins
        /// them with straight edges. Example: width 100 and height 40 put the 12x12 arc squares at
        /// (0,0), (88,0), (88,28) and (0,28).
        /// </summary>
        public Region Round(int width, int height)
        {
            GraphicsPath path = new GraphicsPath();
            int d = Radius * 2;
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(width - d, 0, d, d, 270, 90);
            path.AddArc(width - d, height - d, d, d, 0, 90);
            path.AddArc(0, height - d, d, d, 90, 90);
            path.CloseFigure();
            return new Region(path);
        }
    }

    /// <summary>
    /// Carries the zero-based position of the clicked breadcrumb item to ItemClick handlers.
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>Position of the clicked item, from 0.</summary>
        public int Index { get; private set; }
    }

    /// <summary>
    /// A breadcrumb: the items as links separated by "&gt;"; a click raises ItemClick with the item's index.
    /// </summary>
    public class NavigationControl : UserControl
    {
        public delegate void ItemClickEvent(object sender, ItemClickEventArgs e);

        public event ItemClickEvent ItemClick;

        private List<string> _items;

        /// <summary>
        /// Assigning a list clears the old labels and lays out new ones, and null leaves the
        /// control empty. Changing the list in place does not rebuild anything, so assign it again.
        /// </summary>
        public List<string> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                Controls.Clear();
                if (_items == null) return;
                // x is the running left edge. Each label starts where the previous one ended, so
                // the items "A" and "B" give A at 0, ">" right after A, then B.
                int x = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    if (i > 0) x = AddLabel(new Label { Text = ">" }, x);
                    // Tag holds the item's index, which the shared click handler reads back. Name
                    // gives each link a distinct name (navItem0, navItem1, and so on).
                    LinkLabel link = new LinkLabel { Text = _items[i] ?? string.Empty, Name = "navItem" + i, Tag = i };
                    link.LinkClicked += (sender, e) => OnItemClick((int)((Control)sender).Tag);
                    x = AddLabel(link, x);
                }
            }
        }

        /// <summary>
        /// Centres the label vertically in the control and returns the x where the next label
        /// starts. Example: Height 30 and PreferredHeight 13 give y = 17 / 2 = 8 by integer
        /// division.
        /// </summary>
        private int AddLabel(Label label, int x)
        {
            label.AutoSize = true;
            label.BackColor = Color.Transparent;
            label.Location = new Point(x, (Height - label.PreferredHeight) / 2);
            Controls.Add(label);
            return x + label.PreferredWidth;
        }

        /// <summary>Raises ItemClick as a click on the item at index does.</summary>
        public void OnItemClick(int index)
        {
            // With no subscribers a click does nothing.
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(index));
        }
    }

    /// <summary>
    /// Draws the navigation tabs' headers from the theme's tab images for the mouse events.
    /// </summary>
    public static class TabStyleByEvent
    {
        /// <summary>
        /// One static list shared by every tab control these handlers are attached to.
        /// </summary>
        private static List<Bitmap> _images;

        /// <summary>[0] normal, [1] hover, [2] selected.</summary>
        public static void SetNavImage(List<Bitmap> images)
        {
            _images = images;
        }

        /// <summary>
        /// This handler and the next three redraw with no hovered tab (-1), so only the selected
        /// tab stands out.
        /// </summary>
        public static void _navigations_UnSelected(object sender)
        {
            Draw(sender as TabControl, -1, false);
        }

        public static void _navigations_UnSelected(object sender, MouseEventArgs e)
        {
            Draw(sender as TabControl, -1, false);
        }

        public static void _navigations_MouseLeave(object sender)
        {
            Draw(sender as TabControl, -1, false);
        }

        public static void _navigations_Click(object sender, EventArgs e)
        {
            Draw(sender as TabControl, -1, false);
        }

        public static void _navigations_MouseEnter(object sender)
        {
            TabControl tabs = sender as TabControl;
            // With no event arguments, the cursor's screen position is converted to the tab
            // control's client coordinates before it is hit-tested.
            Draw(tabs, HoverIndex(tabs, tabs == null ? Point.Empty : tabs.PointToClient(Control.MousePosition)), false);
        }

        /// <summary>allUnselected: no tab is drawn selected (the library button is pressed).</summary>
        public static void _navigations_MouseEnter(object sender, bool allUnselected)
        {
            TabControl tabs = sender as TabControl;
            Draw(tabs, HoverIndex(tabs, tabs == null ? Point.Empty : tabs.PointToClient(Control.MousePosition)), allUnselected);
        }

        public static void _navigations_MouseMove(object sender, MouseEventArgs e)
        {
            TabControl tabs = sender as TabControl;
            // MouseEventArgs.Location is already in client coordinates, so no conversion is
            // needed.
            Draw(tabs, HoverIndex(tabs, e.Location), false);
        }

        /// <summary>
        /// Returns the first tab whose header rectangle contains the point, or -1, which matches no
        /// tab in Draw.
        /// </summary>
        private static int HoverIndex(TabControl tabs, Point point)
        {
            if (tabs == null) return -1;
            for (int i = 0; i < tabs.TabCount; i++)
            {
                if (tabs.GetTabRect(i).Contains(point)) return i;
            }
            return -1;
        }

        private static void Draw(TabControl tabs, int hover, bool allUnselected)
        {
            // Nothing is drawn without a control, at least three images, or a window handle.
            if (tabs == null || _images == null || _images.Count < 3 || !tabs.IsHandleCreated) return;
            // Paints straight onto the control outside its Paint event, so the result lasts only
            // until the control next repaints itself.
            using (Graphics g = tabs.CreateGraphics())
            {
                for (int i = 0; i < tabs.TabCount; i++)
                {
                    Rectangle rect = tabs.GetTabRect(i);
                    // Selection wins over hover: the selected tab uses image [2] even under the
                    // cursor. allUnselected drops the selection, so every tab is drawn as either
                    // hovered or normal.
                    bool selected = !allUnselected && i == tabs.SelectedIndex;
                    g.DrawImage(selected ? _images[2] : (i == hover ? _images[1] : _images[0]), rect);
                    TextRenderer.DrawText(g, tabs.TabPages[i].Text, tabs.Font, rect, selected ? Color.White : Color.Black,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }

    public static class ControlPaintEx
    {
        /// <summary>
        /// Fills bounds with backColor, then draws img there as layout says, clipped to clipRect.
        /// </summary>
        public static void DrawBackgroundImage(Graphics g, Image img, Color backColor, ImageLayout layout, Rectangle bounds, Rectangle clipRect)
        {
            // The fill comes before the clip is set, so it covers all of bounds. It also shows
            // through any transparent parts of the image.
            using (Brush brush = new SolidBrush(backColor))
            {
                g.FillRectangle(brush, bounds);
            }
            // With no image, only the fill is drawn.
            if (img == null) return;
            g.SetClip(clipRect);
            switch (layout)
            {
                case ImageLayout.Tile:
                    using (TextureBrush brush = new TextureBrush(img, WrapMode.Tile))
                    {
                        // Shifts the texture so that tiling starts at the corner of bounds rather
                        // than at the Graphics origin.
                        brush.TranslateTransform(bounds.X, bounds.Y);
                        g.FillRectangle(brush, bounds);
                    }
                    break;
                case ImageLayout.Stretch:
                    g.DrawImage(img, bounds);
                    break;
                // Example: bounds 100x50 at (0,0) and a 40x20 image give (30,15). A larger image
                // gets a negative offset and is clipped.
                case ImageLayout.Center:
                    g.DrawImage(img, bounds.X + (bounds.Width - img.Width) / 2, bounds.Y + (bounds.Height - img.Height) / 2, img.Width, img.Height);
                    break;
                case ImageLayout.Zoom:
                    // Scales by the smaller ratio so the whole image fits with its aspect ratio
                    // kept. Example: bounds 200x100 and a 100x100 image give a scale of min(2, 1)
                    // = 1, so it is drawn 100x100 at (50,0).
                    float scale = Math.Min((float)bounds.Width / img.Width, (float)bounds.Height / img.Height);
                    int w = (int)(img.Width * scale), h = (int)(img.Height * scale);
                    g.DrawImage(img, bounds.X + (bounds.Width - w) / 2, bounds.Y + (bounds.Height - h) / 2, w, h);
                    break;
                default:
                    // ImageLayout.None and any other value draw the image at its natural size from
                    // the top-left of bounds.
                    g.DrawImage(img, bounds.X, bounds.Y, img.Width, img.Height);
                    break;
            }
            // ResetClip clears clipping entirely, so any clip the caller set before this call is
            // gone afterwards.
            g.ResetClip();
        }
    }

    public static class NativeMethods
    {
        public static readonly IntPtr TRUE = new IntPtr(1);

        /// <summary>
        /// Sequential layout keeps the fields in the order of the Win32 RECT structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            public RECT rcPaint;
            public int fRestore;
            public int fIncUpdate;
            /// <summary>
            /// The reserved block must be exactly 32 bytes for the managed struct to match the size
            /// of the native PAINTSTRUCT.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

        /// <summary>
        /// Each BeginPaint on a window must be matched by an EndPaint with the same PAINTSTRUCT.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT ps);
    }
}
