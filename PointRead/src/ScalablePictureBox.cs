/*
 * Shows one page image scaled to fit, with its hot areas. An inner PictureBox subclass replaces
 * its own painting with the owner's Draw, so the picture is never drawn at its natural size. The
 * scale is the smaller of the width and height ratios. Clicks are hit-tested against hot-area
 * outlines converted at that same scale, so drawing and hit-testing agree. LoadBook sets the page
 * and image together; until it is called, clicks and outlines do nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PointRead;

namespace QAlbum
{
    /// <summary>Corner the zoom tag is drawn in.</summary>
    public enum ZoomTagLocation
    {
        LeftTop,
        RightTop,
    }

    /// <summary>
    /// Receives the clicked page and the hot area's TCRID, which is also its clip index.
    /// </summary>
    public delegate void HotAreaClickedDelegate(PointRead.Page page, string hotAreaId);

    /// <summary>
    /// A book page: the picture scaled to fit, centred across and aligned to the top, with its hot
    /// areas. A click inside a hot area raises OnHotAreaClicked with its TCRID; a double click
    /// raises OnPicBoxDoubleClicked. ShowAllHotArea outlines every hot area.
    /// </summary>
    public class ScalablePictureBox : UserControl
    {
        private readonly PagePicture _pictureBox;
        private bool _showAllHotArea;

        public ScalablePictureBox()
        {
            _pictureBox = new PagePicture(this) { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            _pictureBox.MouseClick += PictureBox_MouseClick;
            // Forwarded with the outer control as sender, not the inner picture box.
            _pictureBox.DoubleClick += (sender, e) => { if (OnPicBoxDoubleClicked != null) OnPicBoxDoubleClicked(this, e); };
            Controls.Add(_pictureBox);
        }

        public event HotAreaClickedDelegate OnHotAreaClicked;

        public event EventHandler OnPicBoxDoubleClicked;

        public bool IsShowZoomTag { get; set; }

        public bool IsZoomable { get; set; }

        public ZoomTagLocation ZoomImageLocation { get; set; }

        public bool ShowAllHotArea
        {
            get { return _showAllHotArea; }
            // Invalidates so that turning outlines on or off repaints at once.
            set { _showAllHotArea = value; _pictureBox.Invalidate(); }
        }

        public Book currentBook { get; set; }

        public PointRead.Page currentPage { get; private set; }

        public PictureBox PictureBox
        {
            get { return _pictureBox; }
        }

        /// <summary>The scale the picture is drawn at.</summary>
        public double ZoomRate
        {
            get
            {
                Image image = _pictureBox.Image;
                if (image == null) return 1;
                // Casts to double to avoid integer division. In an 800x600 box, a 1000x1500 image
                // gives min(0.8, 0.4) = 0.4. With no image the scale is 1.
                return Math.Min((double)_pictureBox.Width / image.Width, (double)_pictureBox.Height / image.Height);
            }
        }

        public void LoadBook(PointRead.Page page, Image img)
        {
            currentPage = page;
            _pictureBox.Image = img;
            // The new image shows only after a repaint, hence the Invalidate.
            _pictureBox.Invalidate();
        }

        private System.Drawing.Point[] Outline(HotArea hotArea)
        {
            return Util.ConvertPoint(hotArea.Points.ToArray(), _pictureBox, ZoomRate);
        }

        private void PictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Without a page or an image there is nothing to hit-test.
            if (currentPage == null || _pictureBox.Image == null) return;
            foreach (HotArea hotArea in currentPage.HotAreas)
            {
                System.Drawing.Point[] outline = Outline(hotArea);
                // Two points are tested as a rectangle and any other count as a polygon, the same
                // split Draw uses.
                bool inside = outline.Length == 2 ? Util.PointInRectangle(e.Location, outline) : Util.PointInPolygon(e.Location, outline);
                if (inside)
                {
                    if (OnHotAreaClicked != null) OnHotAreaClicked(currentPage, hotArea.TCRID);
                    // The first hot area in list order that contains the click wins; an
                    // overlapping area later in the list is not reported for that click.
                    return;
                }
            }
        }

        private void Draw(Graphics g)
        {
            Image image = _pictureBox.Image;
            if (image == null) return;
            double zoom = ZoomRate;
            // Rounded to whole pixels; at scale 0.4 a 1000x1500 image becomes 400x600.
            int width = (int)Math.Round(image.Width * zoom), height = (int)Math.Round(image.Height * zoom);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // Centred across and aligned to the top: in an 800-wide box a 400-wide picture starts
            // at 400 - 200 = 200.
            g.DrawImage(image, _pictureBox.Width / 2 - width / 2, 0, width, height);
            if (_showAllHotArea && currentPage != null)
            {
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    foreach (HotArea hotArea in currentPage.HotAreas)
                    {
                        System.Drawing.Point[] outline = Outline(hotArea);
                        // Reads the two points as left-top and right-bottom; outlines with fewer
                        // than two points are not drawn.
                        if (outline.Length == 2) g.DrawRectangle(pen, Rectangle.FromLTRB(outline[0].X, outline[0].Y, outline[1].X, outline[1].Y));
                        else if (outline.Length > 2) g.DrawPolygon(pen, outline);
                    }
                }
            }
            if (IsShowZoomTag)
            {
                // A 20-pixel circle inset 4 pixels from the chosen top corner; Width - 24 leaves
                // the same 4-pixel margin on the right.
                Rectangle tag = new Rectangle(ZoomImageLocation == ZoomTagLocation.LeftTop ? 4 : _pictureBox.Width - 24, 4, 20, 20);
                g.FillEllipse(Brushes.White, tag);
                g.DrawEllipse(Pens.Gray, tag);
                // The two lines cross at the circle's centre (offset 10), drawing a plus sign.
                g.DrawLine(Pens.Gray, tag.X + 5, tag.Y + 10, tag.Right - 5, tag.Y + 10);
                g.DrawLine(Pens.Gray, tag.X + 10, tag.Y + 5, tag.X + 10, tag.Bottom - 5);
            }
        }

        /// <summary>The inner picture box, drawing the picture scaled instead of at its own size.</summary>
        private class PagePicture : PictureBox
        {
            private readonly ScalablePictureBox _owner;

            public PagePicture(ScalablePictureBox owner)
            {
                _owner = owner;
            }

            protected override void OnPaint(PaintEventArgs pe)
            {
                // Does not call base.OnPaint, so the PictureBox never paints its image at natural
                // size and handlers of this box's Paint event are not raised.
                _owner.Draw(pe.Graphics);
            }
        }
    }
}
