using System;
using System.Drawing;
using System.Windows.Forms;
using QAlbum;

namespace PointRead
{
    public delegate void SinglePageClosedDelegate();

    /// <summary>
    /// One page on its own, as large as the window allows, with its hot areas.
    /// </summary>
    public class FrmSinglePage : Form
    {
        private readonly FrmMain _owner;
        private readonly ScalablePictureBox _pictureBox;

        public FrmSinglePage(FrmMain owner)
        {
            _owner = owner;
            _pictureBox = new ScalablePictureBox { Dock = DockStyle.Fill, IsShowZoomTag = false, Name = "singlePagePicBox" };
            _pictureBox.OnHotAreaClicked += (page, hotAreaId) => { if (OnHotAreaClicked != null) OnHotAreaClicked(page, hotAreaId); };
            _pictureBox.OnPicBoxDoubleClicked += (sender, e) => Close();
            Controls.Add(_pictureBox);
            BackColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Text = "FrmSinglePage";
            FormClosed += (sender, e) => { if (OnSinglePageClosedEvent != null) OnSinglePageClosedEvent(); };
        }

        public event SinglePageClosedDelegate OnSinglePageClosedEvent;

        public event HotAreaClickedDelegate OnHotAreaClicked;

        /// <summary>0 fits the page to the window.</summary>
        public double ZoomRate { get; set; }

        public Book currentBook { get; set; }

        public Unit currentUnit { get; set; }

        public BookResource CurrentBookResource { get; set; }

        public Page CurrentPage { get; set; }

        public bool ShowAllHotTipTips
        {
            get { return _pictureBox.ShowAllHotArea; }
            set { _pictureBox.ShowAllHotArea = value; }
        }

        /// <summary>
        /// Shows CurrentPage, sliding in as the AnimateWindow flags say (from the left page's or the
        /// right page's side).
        /// </summary>
        public void Show(int animateFlags)
        {
            _pictureBox.currentBook = currentBook;
            _pictureBox.LoadBook(CurrentPage, CurrentPage.GetData(CurrentBookResource.ImageFilePath));
            Show(_owner);
            FrmMain.AnimateWindow(Handle, 300, animateFlags);
        }
    }
}
