namespace Common
{
    partial class ImageButton
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.ImgBack = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ImgBack)).BeginInit();
            this.SuspendLayout();
            // 
            // ImgBack
            // 
            this.ImgBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImgBack.Location = new System.Drawing.Point(0, 0);
            this.ImgBack.Name = "ImgBack";
            this.ImgBack.Size = new System.Drawing.Size(80, 38);
            this.ImgBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.ImgBack.TabIndex = 0;
            this.ImgBack.TabStop = false;
            this.ImgBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImgBack_MouseDown);
            this.ImgBack.MouseEnter += new System.EventHandler(this.ImgBack_MouseEnter);
            this.ImgBack.MouseLeave += new System.EventHandler(this.ImgBack_MouseLeave);
            this.ImgBack.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImgBack_MouseMove);
            this.ImgBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImgBack_MouseUp);
            // 
            // ImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.ImgBack);
            this.Name = "ImageButton";
            this.Size = new System.Drawing.Size(80, 38);
            ((System.ComponentModel.ISupportInitialize)(this.ImgBack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox ImgBack;



    }
}
