namespace ViewerStandaloneApp.Controls
{
    partial class CenterAppBrowser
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
            this.empBrowser = new global::ViewerStandaloneApp.Controls.EmbedPanel();
            this.SuspendLayout();
            // 
            // empBrowser
            // 
            this.empBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.empBrowser.BackColor = System.Drawing.Color.White;
            this.empBrowser.ExeName = "";
            this.empBrowser.IsStarted = false;
            this.empBrowser.Location = new System.Drawing.Point(1, 0);
            this.empBrowser.Name = "empBrowser";
            this.empBrowser.Size = new System.Drawing.Size(774, 600);
            this.empBrowser.TabIndex = 0;
            // 
            // CenterAppBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.empBrowser);
            this.Name = "CenterAppBrowser";
            this.Size = new System.Drawing.Size(774, 600);
            this.ResumeLayout(false);

        }

        #endregion

        public EmbedPanel empBrowser;        
    }
}
