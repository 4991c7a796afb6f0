namespace ViewerStandaloneApp.Controls
{
    partial class WebBrowserControl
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.wbsBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbsBrowser
            // 
            this.wbsBrowser.AllowWebBrowserDrop = false;
            this.wbsBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbsBrowser.IsWebBrowserContextMenuEnabled = false;
            this.wbsBrowser.Location = new System.Drawing.Point(0, 0);
            this.wbsBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbsBrowser.Name = "wbsBrowser";
            this.wbsBrowser.ScrollBarsEnabled = false;
            this.wbsBrowser.Size = new System.Drawing.Size(150, 150);
            this.wbsBrowser.TabIndex = 0;
            this.wbsBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // WebBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wbsBrowser);
            this.Name = "WebBrowserControl";
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.WebBrowser wbsBrowser;
    }
}
