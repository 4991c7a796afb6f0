/*
 * Layout with a browser filling the area above a white, 54-pixel bottom strip that holds an icon
 * panel. InitStyle clips the bottom strip to a rounded region built from its current size. It is
 * public, so it can be called again after a resize.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using allatro.Common;

namespace ChannelWeb.Controls
{
    public class LessionStudyControl : UserControl
    {
        public Panel pnlBottom;
        public Panel pnlIcons;
        public WebBrowser wbsBookCover;
        public Panel pnlMain;
        private RoundUserControl rd = new RoundUserControl();

        public LessionStudyControl()
        {
            InitializeComponent();

            InitStyle();
        }

        public void InitStyle()
        {
            this.pnlBottom.Region = rd.Round(pnlBottom.Width, pnlBottom.Height);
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
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlIcons = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.wbsBookCover = new System.Windows.Forms.WebBrowser();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.White;
            this.pnlBottom.Controls.Add(this.pnlIcons);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 624);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(780, 54);
            this.pnlBottom.TabIndex = 2;
            // 
            // pnlIcons
            // 
            this.pnlIcons.BackColor = System.Drawing.Color.White;
            this.pnlIcons.Location = new System.Drawing.Point(138, 8);
            this.pnlIcons.Name = "pnlIcons";
            this.pnlIcons.Size = new System.Drawing.Size(433, 82);
            this.pnlIcons.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.wbsBookCover);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlMain.Size = new System.Drawing.Size(780, 624);
            this.pnlMain.TabIndex = 3;
            // 
            // wbsBookCover
            // 
            this.wbsBookCover.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbsBookCover.IsWebBrowserContextMenuEnabled = false;
            this.wbsBookCover.Location = new System.Drawing.Point(0, 5);
            this.wbsBookCover.MinimumSize = new System.Drawing.Size(20, 18);
            this.wbsBookCover.Name = "wbsBookCover";
            this.wbsBookCover.ScrollBarsEnabled = false;
            this.wbsBookCover.Size = new System.Drawing.Size(780, 619);
            this.wbsBookCover.TabIndex = 0;
            // 
            // LessionStudyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlBottom);
            this.Name = "LessionStudyControl";
            this.Size = new System.Drawing.Size(780, 678);
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private IContainer components = null;
    }
}
