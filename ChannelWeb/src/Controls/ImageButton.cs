/*
 * Picture button whose look is delegated entirely to a ThemeEngine built from the theme name given
 * at construction. The engine is called with a state name: "Enable", "Disable", "MouseHover" or
 * "MouseLeave". Setting Enabled raises Enable or Disable, whose handlers apply that state and
 * attach or detach the mouse handlers. Each mouse handler does nothing while the flag is false,
 * and pressing reuses the hover style.
 */
using System;
using System.Windows.Forms;
using allatro.Common;

namespace ChannelWeb.Controls
{
    public class ImageButton : UserControl
    {
        public delegate void EnableEventHandler();
        public delegate void DisableEventHandler();
        public PictureBox PicBoxFeatureIcon;
        private string _text;
        private string _tag;

        /// <summary>
        /// 是否开启标志区分状态
        /// </summary>
        private bool _enabled = false;
        private string _themeName;
        private ThemeEngine _theme;

        public string ThemeName
        {
            get { return _themeName; }
            set { _themeName = value; }
        }
        public string DisplayText
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// Hides UserControl.Tag with a string and mirrors the value onto the picture box.
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                PicBoxFeatureIcon.Tag = value;
            }
        }
        /// <summary>
        /// Hides Control.Enabled. The assignment raises Enable or Disable even when the value is
        /// unchanged.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (value) { Enable(); } else Disable(); }
        }

        public ImageButton(string themeName)
        {
            InitializeComponent();

            // InitializeComponent has already attached the mouse handlers once, so the button is
            // wired before Enabled is ever set. The _enabled checks keep those handlers inert
            // until it is.
            Enable += new EnableEventHandler(ImageButton_Enable);
            Disable += new DisableEventHandler(ImageButton_Disable);
            ThemeName = themeName;
            // Created after ThemeName is set, so the engine gets the constructor's theme. Changing
            // ThemeName later leaves this engine as it is.
            _theme = new ThemeEngine(this, ThemeName);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.PicBoxFeatureIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxFeatureIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // PicBoxFeatureIcon
            // 
            this.PicBoxFeatureIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxFeatureIcon.Location = new System.Drawing.Point(0, 0);
            this.PicBoxFeatureIcon.Name = "PicBoxFeatureIcon";
            this.PicBoxFeatureIcon.Size = new System.Drawing.Size(104, 54);
            this.PicBoxFeatureIcon.TabIndex = 1;
            this.PicBoxFeatureIcon.TabStop = false;
            this.PicBoxFeatureIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicBoxFeatureIcon_MouseDown);
            this.PicBoxFeatureIcon.MouseLeave += new System.EventHandler(this.PicBoxFeatureIcon_MouseLeave);
            this.PicBoxFeatureIcon.MouseHover += new System.EventHandler(this.PicBoxFeatureIcon_MouseHover);
            // 
            // ImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.PicBoxFeatureIcon);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ImageButton";
            this.Size = new System.Drawing.Size(86, 48);
            this.MouseLeave += new System.EventHandler(ImageButton_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxFeatureIcon)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;
        #region Events
        public event EnableEventHandler Enable;
        public event DisableEventHandler Disable;
        #endregion

        #region EventHandlers
        void ImageButton_Enable()
        {
            _theme.SetEventStyle(this, PicBoxFeatureIcon, "Enable");

            // Removed first, so that handlers already wired are not added twice.
            this.MouseLeave -= new EventHandler(ImageButton_MouseLeave);
            PicBoxFeatureIcon.MouseHover -= new EventHandler(PicBoxFeatureIcon_MouseHover);
            PicBoxFeatureIcon.MouseLeave -= new EventHandler(PicBoxFeatureIcon_MouseLeave);
            PicBoxFeatureIcon.MouseDown -= new MouseEventHandler(PicBoxFeatureIcon_MouseDown);
            PicBoxFeatureIcon.Cursor = Cursors.Hand;
            this.MouseLeave += new EventHandler(ImageButton_MouseLeave);
            PicBoxFeatureIcon.MouseHover += new EventHandler(PicBoxFeatureIcon_MouseHover);
            PicBoxFeatureIcon.MouseLeave += new EventHandler(PicBoxFeatureIcon_MouseLeave);
            PicBoxFeatureIcon.MouseDown += new MouseEventHandler(PicBoxFeatureIcon_MouseDown);
           
        }
        void ImageButton_Disable()
        {
            _theme.SetEventStyle(this, PicBoxFeatureIcon, "Disable");

            // Detaches all four handlers, including the ones the designer attached, so a disabled
            // button reacts to no mouse event until it is enabled again.
            this.MouseLeave -= new EventHandler(ImageButton_MouseLeave);
            PicBoxFeatureIcon.Cursor = Cursors.Default;
            PicBoxFeatureIcon.MouseHover -= new EventHandler(PicBoxFeatureIcon_MouseHover);
            PicBoxFeatureIcon.MouseLeave -= new EventHandler(PicBoxFeatureIcon_MouseLeave);
            PicBoxFeatureIcon.MouseDown -= new MouseEventHandler(PicBoxFeatureIcon_MouseDown);
            
        }
        void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (_enabled)
            {
                // Applies the same style and cursor reset as leaving the picture box.
                this.Cursor = Cursors.Default;
                _theme.SetEventStyle(this, PicBoxFeatureIcon, "MouseLeave");
            }
        }
        /// <summary>
        /// MouseHover fires only after the pointer rests on the picture box, not when it enters, so
        /// the hover style appears after that delay.
        /// </summary>
        void PicBoxFeatureIcon_MouseHover(object sender, EventArgs e)
        {
            if (_enabled)
            {
                this.Cursor = Cursors.Hand;
                _theme.SetEventStyle(this, PicBoxFeatureIcon, "MouseHover");
            }
        }
        void PicBoxFeatureIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (_enabled)
            {
                // Pressing applies the hover style; there is no separate pressed state.
                _theme.SetEventStyle(this, PicBoxFeatureIcon, "MouseHover");
            }
        }
        void PicBoxFeatureIcon_MouseLeave(object sender, EventArgs e)
        {
            if (_enabled)
            {
                this.Cursor = Cursors.Default;
                _theme.SetEventStyle(this, PicBoxFeatureIcon, "MouseLeave");
            }
        }
        #endregion
    }
}
