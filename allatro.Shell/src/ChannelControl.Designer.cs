namespace allatro.Shell
{
    partial class ChannelControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.pnlNavContainer = new System.Windows.Forms.Panel();
            this.pnlRightNav = new System.Windows.Forms.Panel();
            this.tab_cen_bg2 = new System.Windows.Forms.Panel();
            this.pnlLibrary = new System.Windows.Forms.Panel();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.pnlNavContainer.SuspendLayout();
            this.pnlRightNav.SuspendLayout();
            this.tab_cen_bg2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNavContainer
            // 
            this.pnlNavContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlNavContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlNavContainer.Controls.Add(this.pnlRightNav);
            this.pnlNavContainer.Controls.Add(this.pnlTabs);
            this.pnlNavContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlNavContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlNavContainer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlNavContainer.Name = "pnlNavContainer";
            this.pnlNavContainer.Size = new System.Drawing.Size(642, 34);
            this.pnlNavContainer.TabIndex = 4;
            // 
            // pnlRightNav
            // 
            this.pnlRightNav.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(193)))), ((int)(((byte)(193)))));
            this.pnlRightNav.Controls.Add(this.tab_cen_bg2);
            this.pnlRightNav.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRightNav.Location = new System.Drawing.Point(256, 0);
            this.pnlRightNav.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRightNav.Name = "pnlRightNav";
            this.pnlRightNav.Padding = new System.Windows.Forms.Padding(1, 0, 0, 1);
            this.pnlRightNav.Size = new System.Drawing.Size(386, 34);
            this.pnlRightNav.TabIndex = 1;
            // 
            // tab_cen_bg2
            // 
            this.tab_cen_bg2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.tab_cen_bg2.Controls.Add(this.pnlLibrary);
            this.tab_cen_bg2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_cen_bg2.Location = new System.Drawing.Point(1, 0);
            this.tab_cen_bg2.Margin = new System.Windows.Forms.Padding(0);
            this.tab_cen_bg2.Name = "tab_cen_bg2";
            this.tab_cen_bg2.Size = new System.Drawing.Size(385, 33);
            this.tab_cen_bg2.TabIndex = 1;
            // 
            // pnlLibrary
            // 
            this.pnlLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLibrary.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlLibrary.Location = new System.Drawing.Point(276, 5);
            this.pnlLibrary.Name = "pnlLibrary";
            this.pnlLibrary.Size = new System.Drawing.Size(90, 24);
            this.pnlLibrary.TabIndex = 2;
            this.pnlLibrary.Click += new System.EventHandler(this.pnlLibrary_Click);
            this.pnlLibrary.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLibrary_Paint);
            this.pnlLibrary.MouseEnter += new System.EventHandler(this.pnlLibrary_MouseEnter);
            this.pnlLibrary.MouseLeave += new System.EventHandler(this.pnlLibrary_MouseLeave);
            // 
            // pnlTabs
            // 
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(642, 34);
            this.pnlTabs.TabIndex = 2;
            // 
            // ChannelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlNavContainer);
            this.Name = "ChannelControl";
            this.Size = new System.Drawing.Size(642, 41);
            this.pnlNavContainer.ResumeLayout(false);
            this.pnlRightNav.ResumeLayout(false);
            this.tab_cen_bg2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlNavContainer;
        private System.Windows.Forms.Panel pnlRightNav;
        private System.Windows.Forms.Panel tab_cen_bg2;
        private FlatTabControl tabControlNavigations;
        private System.Windows.Forms.Panel pnlTabs;
        private System.Windows.Forms.Panel pnlLibrary;
    }
}
