/*
 * Shows a borderless About window holding one panel. The window is themed on load, sized to that
 * panel, and closed by a click anywhere on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using allatro.Common;

namespace allatro.Shell
{
    public class AboutUs : Form
    {
        private Panel pnlAboutUs;
        private System.ComponentModel.IContainer components = null;

        public AboutUs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The theme is applied first, and only then is the form resized.
        /// </summary>
        private void AboutUs_Load(object sender, EventArgs e)
        {
            //主题相关
            ThemeEngine theme = new ThemeEngine(this);
            // With FormBorderStyle.None the outer size equals the client area, so the form shrinks
            // from the designer's 459x284 to the panel's 459x252.
            this.Size = pnlAboutUs.Size;
        }

        private void pnlAboutUs_Click(object sender, EventArgs e)
        {
            // The panel covers the whole visible form, so any click on the window closes it.
            Close();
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
            this.pnlAboutUs = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlAboutUs
            // 
            this.pnlAboutUs.Location = new System.Drawing.Point(0, 0);
            this.pnlAboutUs.Name = "pnlAboutUs";
            this.pnlAboutUs.Size = new System.Drawing.Size(459, 252);
            this.pnlAboutUs.TabIndex = 0;
            this.pnlAboutUs.Click += new System.EventHandler(this.pnlAboutUs_Click);
            // 
            // AboutUs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 284);
            this.Controls.Add(this.pnlAboutUs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AboutUs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AboutUs";
            this.Load += new System.EventHandler(this.AboutUs_Load);
            this.ResumeLayout(false);
        }
    }
}
