/*
 * Owner-drawn button that paints one of three shared theme images, with its text, on an inner
 * panel. The first instance loads the images into a static list from its theme name, and every
 * later instance reuses that list whatever theme it is given. Setting Enabled raises Enable or
 * Disable. Their handlers redraw at once and attach or detach the mouse handlers that switch
 * between the normal and the hover image, while Paint redraws the normal or the disabled image.
 * Image 0 is the hover or pressed look with white text, 1 the enabled look with black text, and 2
 * the disabled look with gray text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using g2.Definitions;
using allatro.Common;

namespace ChannelWeb.Controls
{
    public class HudongClassButton : UserControl
    {
        public delegate void EnableEventHandler();
        public delegate void DisableEventHandler();

        private Panel pnlFeaturePic;
        private string _text;
        private string _tag;
        /// <summary>
        /// Drawing rectangle, empty until the first Paint copies the panel's client rectangle into
        /// it. Any drawing before that uses the empty rectangle.
        /// </summary>
        Rectangle _bounds = new Rectangle();
        /// <summary>
        /// Static, so all instances share it and it is loaded only once. It must hold at least
        /// three images for the indexes used.
        /// </summary>
        private static List<Bitmap> _images;

        /// <summary>
        /// 是否开启标志区分状态
        /// </summary>
        private bool _enabled = false;

        public string DisplayText
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// Hides UserControl.Tag with a string and copies the value to the panel, so handlers that
        /// receive the panel as the sender can read it there.
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                pnlFeaturePic.Tag = value;
            }
        }
        /// <summary>
        /// Hides Control.Enabled, and only this property drives the custom look. Setting it to its
        /// current value still raises the event and redraws.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (value) { Enable(); } else Disable(); }
        }

        public HudongClassButton(string themeName)
        {
            InitializeComponent();

            // These are wired before any Enabled assignment, so the setter always has a subscriber
            // to invoke.
            Enable += new EnableEventHandler(HudongClassButton_Enable);
            Disable += new DisableEventHandler(HudongClassButton_Disable);

            // Only the first button constructed reads its theme; see the static field.
            if (_images == null)
            {
                _images = new ThemeEngine(this, themeName).GetViewerImg();
            }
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
            this.pnlFeaturePic = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlFeaturePic
            // 
            this.pnlFeaturePic.BackColor = System.Drawing.Color.Transparent;
            this.pnlFeaturePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlFeaturePic.Font = new System.Drawing.Font("宋体", 9F);
            this.pnlFeaturePic.Location = new System.Drawing.Point(0, 0);
            this.pnlFeaturePic.Name = "pnlFeaturePic";
            this.pnlFeaturePic.Size = new System.Drawing.Size(74, 27);
            this.pnlFeaturePic.TabIndex = 0;
            this.pnlFeaturePic.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFeaturePic_Paint);
            // 
            // HudongClassButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlFeaturePic);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "HudongClassButton";
            this.Size = new System.Drawing.Size(78, 37);
            this.ResumeLayout(false);

        }

        private IContainer components = null;

        #region Events
        public event EnableEventHandler Enable;
        public event DisableEventHandler Disable;
        #endregion

        #region EventHandlers
        void HudongClassButton_Enable()
        {
            // Draws straight onto the panel for immediate feedback; the next Paint redraws the
            // same image from _bounds.
            this.pnlFeaturePic.CreateGraphics().DrawImage(_images[1], _bounds);
            this.pnlFeaturePic.CreateGraphics().DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.Black, _bounds.X + 10, _bounds.Y + 7);

            // Removed first, so that enabling again does not add the handlers twice.
            this.MouseLeave -= new EventHandler(HudongClassButton_MouseLeave);
            this.pnlFeaturePic.MouseEnter -= new EventHandler(pnlFeaturePic_MouseEnter);
            this.pnlFeaturePic.MouseLeave -= new EventHandler(pnlFeaturePic_MouseLeave);
            this.pnlFeaturePic.MouseDown -= new MouseEventHandler(pnlFeaturePic_MouseDown);
            this.pnlFeaturePic.Cursor = Cursors.Hand;
            this.MouseLeave += new EventHandler(HudongClassButton_MouseLeave);
            this.pnlFeaturePic.MouseEnter += new EventHandler(pnlFeaturePic_MouseEnter);
            this.pnlFeaturePic.MouseLeave += new EventHandler(pnlFeaturePic_MouseLeave);
            this.pnlFeaturePic.MouseDown += new MouseEventHandler(pnlFeaturePic_MouseDown);
        }
        void HudongClassButton_Disable()
        {
            this.pnlFeaturePic.CreateGraphics().DrawImage(_images[2], _bounds);
            this.pnlFeaturePic.CreateGraphics().DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.Gray, _bounds.X + 10, _bounds.Y + 7);

            // Detaches the handlers that Enable attached; removing a handler that was never
            // attached has no effect.
            this.MouseLeave -= new EventHandler(HudongClassButton_MouseLeave);
            this.pnlFeaturePic.Cursor = Cursors.Default;
            this.pnlFeaturePic.MouseEnter -= new EventHandler(pnlFeaturePic_MouseEnter);
            this.pnlFeaturePic.MouseLeave -= new EventHandler(pnlFeaturePic_MouseLeave);
            this.pnlFeaturePic.MouseDown -= new MouseEventHandler(pnlFeaturePic_MouseDown);
        }
        void HudongClassButton_MouseLeave(object sender, EventArgs e)
        {
            // Restores the normal image when the pointer leaves the whole button.
            if (_enabled)
            {
                this.Cursor = Cursors.Default;
                using (Graphics g = this.pnlFeaturePic.CreateGraphics())
                {
                    g.DrawImage(_images[1], _bounds);
                    g.DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.Black, _bounds.X + 10, _bounds.Y + 7);
                }
            }
        }
        void pnlFeaturePic_MouseEnter(object sender, EventArgs e)
        {
            if (_enabled)
            {
                this.Cursor = Cursors.Hand;
                using (Graphics g = this.pnlFeaturePic.CreateGraphics())
                {
                    g.DrawImage(_images[0], _bounds);
                    g.DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.White, _bounds.X + 10, _bounds.Y + 7);
                }
            }
        }
        /// <summary>
        /// Pressing shows the same image and white text as hovering.
        /// </summary>
        void pnlFeaturePic_MouseDown(object sender, MouseEventArgs e)
        {
            if (_enabled)
            {
                this.pnlFeaturePic.CreateGraphics().DrawImage(_images[0], _bounds);
                this.pnlFeaturePic.CreateGraphics().DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.White, _bounds.X + 10, _bounds.Y + 7);
            }
        }
        void pnlFeaturePic_MouseLeave(object sender, EventArgs e)
        {
            if (_enabled)
            {
                using (Graphics g = this.pnlFeaturePic.CreateGraphics())
                {
                    g.DrawImage(_images[1], _bounds);
                    g.DrawString(DisplayText, this.pnlFeaturePic.Font, Brushes.Black, _bounds.X + 10, _bounds.Y + 7);
                }
            }
        }
        #endregion

        private void pnlFeaturePic_Paint(object sender, PaintEventArgs e)
        {
            // Captured once, on the first Paint; a later resize of the panel does not change it.
            if (_bounds.IsEmpty) _bounds = pnlFeaturePic.ClientRectangle;

            if (_enabled)
            {
                e.Graphics.DrawImage(_images[1], _bounds);
            }
            else
                e.Graphics.DrawImage(_images[2], _bounds);

            // The text sits 10 pixels right of and 7 pixels below the rectangle's corner, for
            // example at (10, 7) for a rectangle at the origin.
            e.Graphics.DrawString(DisplayText, this.pnlFeaturePic.Font, _enabled ? Brushes.Black : Brushes.Gray, _bounds.X + 10, _bounds.Y + 7);
        }
    }
}
