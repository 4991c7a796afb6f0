/*
 * Wraps a single ProgressODoom DualProgressBar in a user control. The bar is styled with shared
 * gloss, background, border and progress painters, fills the control and follows its size. Callers
 * reach the bar through the DualProgressBar property to set Value and other settings. Both
 * constructors build the bar through InitDualProgressBar, which builds it at most once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using ProgressODoom;

namespace allatro.Shell
{
    public class ProgressUtil : UserControl
    {
        /// <summary>
        /// Stays null until InitDualProgressBar runs, and is never replaced after that.
        /// </summary>
        private DualProgressBar _dualProgressBar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the 150x16 size that InitDualProgressBar later copies as the bar's starting size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProgressUtil
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ProgressUtil";
            this.Size = new System.Drawing.Size(150, 16);
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// InitializeComponent must run first so that Width and Height already hold the designer
        /// size when the bar is created.
        /// </summary>
        public ProgressUtil()
        {
            InitializeComponent();
            InitDualProgressBar();
        }

        /// <summary>
        /// This runs after this() has built the bar. The DualProgressBar case stops at the guard in
        /// InitDualProgressBar, and the other cases do nothing more.
        /// </summary>
        public ProgressUtil(ProgressBarType prgType)
            : this()
        {
            switch (prgType)
            {
                case ProgressBarType.DualProgressBar:
                    InitDualProgressBar();
                    break;
                case ProgressBarType.MarqueeProgressBar:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This can fire during InitializeComponent, before the bar exists, which is why it checks
        /// for null.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (_dualProgressBar != null)
            {
                _dualProgressBar.Width = this.Width;
                _dualProgressBar.Height = this.Height;
            }
        }

        /// <summary>
        /// Returns null only if read before construction finishes; otherwise it is the child shown
        /// in this control.
        /// </summary>
        public DualProgressBar DualProgressBar
        {
            get
            {
                return _dualProgressBar;
            }
        }

        private void InitDualProgressBar()
        {
            // The bar is built once; the typed constructor asks again after this() built it.
            if (_dualProgressBar != null) return;
            // The same gloss painter instance is given to both the background painter and the
            // progress painter, so changing it affects both.
            GradientGlossPainter glossPainter = new GradientGlossPainter();
            glossPainter.AlphaHigh = 240;
            glossPainter.AlphaLow = 64;
            glossPainter.Angle = 90F;
            glossPainter.Color = Color.White;
            glossPainter.PercentageCovered = 45;
            glossPainter.Style = GlossStyle.Horizontal;
            glossPainter.Successor = null;
            PlainBackgroundPainter backgroundPainter = new PlainBackgroundPainter();
            backgroundPainter.Color = Color.Gainsboro;
            backgroundPainter.GlossPainter = glossPainter;
            PlainBorderPainter borderPainter = new PlainBorderPainter();
            borderPainter.Color = Color.Purple;
            borderPainter.RoundedCorners = true;
            borderPainter.Style = PlainBorderPainter.PlainBorderStyle.Simple;
            PlainProgressPainter progressPainter = new PlainProgressPainter();
            progressPainter.Color = Color.FromArgb(255, 128, 255);
            progressPainter.GlossPainter = glossPainter;
            progressPainter.LeadingEdge = Color.Violet;
            progressPainter.ProgressBorderPainter = null;

            _dualProgressBar = new DualProgressBar();
            _dualProgressBar.BackgroundPainter = backgroundPainter;
            _dualProgressBar.BorderPainter = borderPainter;
            _dualProgressBar.ForeColor = SystemColors.ControlText;
            _dualProgressBar.Location = new System.Drawing.Point(0, 0);
            _dualProgressBar.MarqueePercentage = 25;
            _dualProgressBar.MarqueeSpeed = 100;
            // The range is 0 to 100, starting at 0, with the percentage shown as text.
            _dualProgressBar.Maximum = 100;
            _dualProgressBar.Minimum = 0;
            _dualProgressBar.Name = "progressBar";
            _dualProgressBar.ProgressPadding = 0;
            _dualProgressBar.ProgressPainter = progressPainter;
            _dualProgressBar.ProgressType = ProgressType.Normal;
            _dualProgressBar.ShowPercentage = true;
            // Copies the control's current size; later resizes are handled in OnSizeChanged.
            _dualProgressBar.Size = new System.Drawing.Size(Width, Height);
            _dualProgressBar.TabIndex = 0;
            _dualProgressBar.Text = "";
            _dualProgressBar.Value = 0;
            // As a child in Controls, the bar is disposed together with this control.
            this.Controls.Add(_dualProgressBar);
        }
    }
}
