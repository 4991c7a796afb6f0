/*
 * Builds a borderless, screen-centred dialog with a message label and three picture boxes that act
 * as buttons. Clicking the confirm image sets DialogResult to OK. The cancel image and the
 * top-right close image both set it to Cancel, which closes the form when it is shown modally. A
 * ThemeEngine created in either constructor restyles each picture box on hover and leave, given
 * the form, the control and an event name string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using allatro.Common;

namespace allatro.Shell
{
    public class MsgBox : Form
    {
        private System.Windows.Forms.Panel pnlContainter;
        private System.Windows.Forms.Panel ContentPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox PicBoxConfirm;
        private System.Windows.Forms.PictureBox PicBoxCancel;
        private System.Windows.Forms.Panel TopLogoPanel;
        private System.Windows.Forms.PictureBox PicBoxClose;
        private IContainer components = null;
        /// <summary>
        /// Assigned in both constructors, so the hover and leave handlers can use it without a null
        /// check.
        /// </summary>
        private ThemeEngine _theme = null;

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
            this.pnlContainter = new System.Windows.Forms.Panel();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.PicBoxConfirm = new System.Windows.Forms.PictureBox();
            this.PicBoxCancel = new System.Windows.Forms.PictureBox();
            this.TopLogoPanel = new System.Windows.Forms.Panel();
            this.PicBoxClose = new System.Windows.Forms.PictureBox();
            this.pnlContainter.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxConfirm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxCancel)).BeginInit();
            this.TopLogoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxClose)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContainter
            // 
            this.pnlContainter.Controls.Add(this.ContentPanel);
            this.pnlContainter.Controls.Add(this.TopLogoPanel);
            this.pnlContainter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainter.Location = new System.Drawing.Point(0, 0);
            this.pnlContainter.Name = "pnlContainter";
            this.pnlContainter.Size = new System.Drawing.Size(333, 155);
            this.pnlContainter.TabIndex = 0;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Controls.Add(this.label1);
            this.ContentPanel.Controls.Add(this.PicBoxConfirm);
            this.ContentPanel.Controls.Add(this.PicBoxCancel);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ContentPanel.Location = new System.Drawing.Point(0, 30);
            this.ContentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(333, 125);
            this.ContentPanel.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(87, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(175, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "确 认 退 出 吗 ?";
            // 
            // PicBoxConfirm
            // 
            this.PicBoxConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));

            this.PicBoxConfirm.BackColor = System.Drawing.Color.White;
            this.PicBoxConfirm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxConfirm.Location = new System.Drawing.Point(70, 75);
            this.PicBoxConfirm.Name = "PicBoxConfirm";
            this.PicBoxConfirm.Size = new System.Drawing.Size(77, 28);
            this.PicBoxConfirm.TabIndex = 0;
            this.PicBoxConfirm.TabStop = false;
            this.PicBoxConfirm.Click += new System.EventHandler(this.ConfirmBtn_Click);
            this.PicBoxConfirm.MouseLeave += new System.EventHandler(this.PicBoxConfirm_MouseLeave);
            this.PicBoxConfirm.MouseHover += new System.EventHandler(this.PicBoxConfirm_MouseHover);
            // 
            // PicBoxCancel
            // 
            this.PicBoxCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));

            this.PicBoxCancel.BackColor = System.Drawing.Color.White;
            this.PicBoxCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxCancel.Location = new System.Drawing.Point(180, 76);
            this.PicBoxCancel.Name = "PicBoxCancel";
            this.PicBoxCancel.Size = new System.Drawing.Size(77, 28);
            this.PicBoxCancel.TabIndex = 1;
            this.PicBoxCancel.TabStop = false;
            this.PicBoxCancel.Click += new System.EventHandler(this.CancelBtn_Click);
            this.PicBoxCancel.MouseLeave += new System.EventHandler(this.PicBoxCancel_MouseLeave);
            this.PicBoxCancel.MouseHover += new System.EventHandler(this.PicBoxCancel_MouseHover);
            // 
            // TopLogoPanel
            // 
            this.TopLogoPanel.Controls.Add(this.PicBoxClose);
            this.TopLogoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopLogoPanel.Location = new System.Drawing.Point(0, 0);
            this.TopLogoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.TopLogoPanel.Name = "TopLogoPanel";
            this.TopLogoPanel.Size = new System.Drawing.Size(333, 30);
            this.TopLogoPanel.TabIndex = 5;
            // 
            // PicBoxClose
            // 
            this.PicBoxClose.Location = new System.Drawing.Point(295, -1);
            this.PicBoxClose.Name = "PicBoxClose";
            this.PicBoxClose.Size = new System.Drawing.Size(38, 20);
            this.PicBoxClose.TabIndex = 0;
            this.PicBoxClose.TabStop = false;
            this.PicBoxClose.Click += new System.EventHandler(this.PicBoxClose_Click);
            this.PicBoxClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicBoxClose_MouseDown);
            this.PicBoxClose.MouseLeave += new System.EventHandler(this.PicBoxClose_MouseLeave);
            this.PicBoxClose.MouseHover += new System.EventHandler(this.PicBoxClose_MouseHover);
            // 
            // MsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(333, 155);
            this.Controls.Add(this.pnlContainter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MsgBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.pnlContainter.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.ContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxConfirm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxCancel)).EndInit();
            this.TopLogoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxClose)).EndInit();
            this.ResumeLayout(false);

        }

        public MsgBox()
        {
            // InitializeComponent must run first because InitStyle reads the heights of the two
            // panels it creates.
            InitializeComponent();
            this._theme = new ThemeEngine(this);
            InitStyle();         
        }

        public MsgBox(string themeName)
        {
            InitializeComponent();
            // The same as the default constructor, except that the named theme is passed to
            // ThemeEngine.
            this._theme = new ThemeEngine(this, themeName);
            InitStyle();
        }

        private void InitStyle()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.pnlContainter.BackColor = Color.Transparent;
            // With no border, Height equals the client area: 30 plus 125 gives 155, so the two
            // top-docked panels fill the form exactly.
            this.Height = this.TopLogoPanel.Height + this.ContentPanel.Height;
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmBtn_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // On a form shown with ShowDialog, setting DialogResult closes it and returns OK
                // to the caller.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                LogMgr.GetInstance().Error("MsgBox.ConFirmBtn_Click()",ex);
            }

        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void PicBoxClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void PicBoxClose_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void PicBoxClose_MouseHover(object sender, EventArgs e)
        {
            // The string selects the style that ThemeEngine applies, and the matching MouseLeave
            // handler passes "MouseLeave".
            this._theme.SetEventStyle(this, this.PicBoxClose, "MouseHover");
        }

        private void PicBoxClose_MouseLeave(object sender, EventArgs e)
        {
            this._theme.SetEventStyle(this, this.PicBoxClose, "MouseLeave");
        }

        private void PicBoxConfirm_MouseHover(object sender, EventArgs e)
        {
            this._theme.SetEventStyle(this, this.PicBoxConfirm, "MouseHover");
        }

        private void PicBoxConfirm_MouseLeave(object sender, EventArgs e)
        {
            this._theme.SetEventStyle(this, this.PicBoxConfirm, "MouseLeave");
        }

        private void PicBoxCancel_MouseHover(object sender, EventArgs e)
        {
            this._theme.SetEventStyle(this, this.PicBoxCancel, "MouseHover");
        }

        private void PicBoxCancel_MouseLeave(object sender, EventArgs e)
        {
            this._theme.SetEventStyle(this, this.PicBoxCancel, "MouseLeave");
        }

    }
}
