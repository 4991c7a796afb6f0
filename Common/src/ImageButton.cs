/*
 * Shows one image in a picture box that fills the control, and picks which image from two state
 * flags and the mouse. _isEnabled chooses between the disable image and the resting image, and
 * _display picks the resting image (the focused image or the up image). Property setters apply
 * their image at once. The mouse handlers swap in the hot or down image for a while, and the leave
 * handler restores the resting image. Clicks on the picture box are raised again as this control's
 * Click, and the tooltip text follows ShowHint and Hint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    public partial class ImageButton : UserControl
    {
        private System.Drawing.Image _disableImage = null; //除能時顯示影像
        private System.Drawing.Image _upImage = null; //一般影像
        private System.Drawing.Image _downImage = null; //按下時影像
        private System.Drawing.Image _upAndFocusedImage = null; //被聚焦後或強制指定顯示時的影像
        private System.Drawing.Image _hotImage = null; //Mouse移過時影像
        /// <summary>
        /// When true, the resting image is _upAndFocusedImage and the mouse handlers use the down
        /// image. When false, the resting image is _upImage and hover uses the hot image.
        /// </summary>
        private bool _display = false;//是否強制兼按下影像
        private bool _isEnabled = true; //是否除能影像
        private System.Windows.Forms.ToolTip _toolTip = null;
        private bool _showHint = false;
        private string _hint = string.Empty;
        public ImageButton()
        {
            InitializeComponent();
            // The docked picture box covers the whole control, so it receives the clicks. The
            // handler passes them on as this control's Click.
            this.ImgBack.Click += new System.EventHandler(ImgBack_Click);
            _toolTip = new System.Windows.Forms.ToolTip();
        }

        void ImgBack_Click(object sender , EventArgs e)
        {
            this.OnClick(e);
            // Turning Active off and on around SetToolTip sets the hint again after a click,
            // whatever ShowHint is. A null hint becomes empty.
            _toolTip.Active = false;
            _toolTip.SetToolTip(this.ImgBack, _hint == null ? string.Empty : _hint);
            _toolTip.Active = true;
        }

        public void Initial()
        {
            // IsEnabled runs first and redraws for the old _display. Display then redraws with
            // _upImage.
            IsEnabled = true;
            Display = false;
        }
        public void ReFresh()
        {
            DisplayImage(this._display);
        }

        private void LoadPicture(Image image)
        {
            // A null image leaves the current picture in place. For example, with no hot image,
            // hovering keeps the up image.
            if (null == image) return;
            try
            {
                this.ImgBack.Image = image;
            }
            catch { }
        }

        private void DisplayImage(bool display)
        {
            if (display)
            {
                LoadPicture(this._upAndFocusedImage);
            }
            else
            {
                //這邊邏輯延續舊物件, 未考慮聚焦
                LoadPicture(this._upImage);
            }
        }

        public System.Drawing.Image DisableImage
        {
            get { return this._disableImage; }
            set { this._disableImage = value; }
        }

        public System.Drawing.Image UpImage
        {
            get { return this._upImage; }
            set { this._upImage = value; }
        }

        public System.Drawing.Image DownImage
        {
            get { return this._downImage; }
            set { this._downImage = value; }
        }

        public System.Drawing.Image UpAndFocusedImage
        {
            get { return this._upAndFocusedImage; }
            set
            {
                this._upAndFocusedImage = value;
                // Shown at once, even when _display is false or the control is disabled.
                LoadPicture(this._upAndFocusedImage);
            }
        }

        public System.Drawing.Image HotImage
        {
            get { return this._hotImage; }
            set { this._hotImage = value; }
        }


        public bool Display
        {
            get { return this._display; }
            set
            {
                this._display = value;
                DisplayImage(this._display);
            }
        }
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                this._isEnabled = value;
                this.Enabled = this._isEnabled;
                // Re-enabling restores the resting image that matches _display.
                if (!this._isEnabled) LoadPicture(_disableImage);
                else DisplayImage(this._display);
            }
        }

        public bool ShowHint
        {
            get
            {
                return _showHint;
            }
            set
            {
                _showHint = value;
                // ShowAlways lets the tip appear even when the form is not active.
                _toolTip.ShowAlways = _showHint;
                if (_showHint)
                {
                    _toolTip.SetToolTip(this.ImgBack, _hint);
                }
                else
                {
                    _toolTip.SetToolTip(this.ImgBack, string.Empty);
                }
            }
        }

        public string Hint
        {
            get
            {
                return _hint;
            }
            set
            {
                _hint = value;
                if (_showHint)
                {
                    _toolTip.Active = false;
                    _toolTip.SetToolTip(this.ImgBack, _hint);
                    _toolTip.Active = true;
                }
                else
                {
                    // With hints off the text stays cleared. Turning ShowHint on later shows the
                    // stored _hint.
                    _toolTip.SetToolTip(this.ImgBack, string.Empty);
                }                
            }
        }

        private void ImgBack_MouseDown(object sender, MouseEventArgs e)
        {
            // The down image is used only in display mode. In normal mode a press keeps the hot
            // image.
            if ((null != _downImage) & this._display) LoadPicture(_downImage);
        }

        private void ImgBack_MouseEnter(object sender, EventArgs e)
        {
            if ((null != _hotImage) & (!this._display)) LoadPicture(_hotImage);
        }

        private void ImgBack_MouseLeave(object sender, EventArgs e)
        {
            // A null resting image leaves the hot or down image showing.
            if (this._display) LoadPicture(_upAndFocusedImage);
            else LoadPicture(_upImage);
        }

        private void ImgBack_MouseMove(object sender, MouseEventArgs e)
        {
            // Repeating the hover check on each move brings the hot image back after Display turns
            // false while the pointer is inside.
            if ((null != _hotImage) & (!this._display)) LoadPicture(_hotImage);
        }

        private void ImgBack_MouseUp(object sender, MouseEventArgs e)
        {
            // In normal mode nothing needs undoing, because the down image was never shown.
            if ((null != _upAndFocusedImage) & this._display) LoadPicture(_upAndFocusedImage);
        }

    }
}
