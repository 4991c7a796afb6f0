namespace allatro.Shell
{
    partial class BaseForm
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.TopLogoPanel = new System.Windows.Forms.Panel();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // TopLogoPanel
            // 
            this.TopLogoPanel.BackColor = System.Drawing.Color.White;
            this.TopLogoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopLogoPanel.Location = new System.Drawing.Point(2, 0);
            this.TopLogoPanel.Name = "TopLogoPanel";
            this.TopLogoPanel.Size = new System.Drawing.Size(688, 205);
            this.TopLogoPanel.TabIndex = 0;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(2, 205);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(688, 145);
            this.ContentPanel.TabIndex = 1;
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 351);
            this.Controls.Add(this.ContentPanel);
            this.Controls.Add(this.TopLogoPanel);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BaseForm";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 1, 1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BaseForm";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel TopLogoPanel;
        private System.Windows.Forms.Panel ContentPanel;
    }
}
