namespace PointRead
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.pContent = new System.Windows.Forms.Panel();
            this.pDisplay = new System.Windows.Forms.Panel();
            this.ctrlLeftBookPicBox = new QAlbum.ScalablePictureBox();
            this.ctlRightPic = new QAlbum.ScalablePictureBox();
            this.plMiddleBook = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.bottomToolPanel = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnSelectUnits = new Common.ImageButton();
            this.btnExit = new Common.ImageButton();
            this.btnSelectBook = new Common.ImageButton();
            this.btnNextPage = new Common.ImageButton();
            this.bnPreviousPage = new Common.ImageButton();
            this.btnPlayOrPause = new Common.ImageButton();
            this.btnShowAllTips = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.plSinglePage = new System.Windows.Forms.Panel();
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            this.singlePagePicbox = new QAlbum.ScalablePictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pContent.SuspendLayout();
            this.pDisplay.SuspendLayout();
            this.plMiddleBook.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.bottomToolPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.plSinglePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // pContent
            // 
            this.pContent.BackColor = System.Drawing.Color.Black;
            this.pContent.Controls.Add(this.pDisplay);
            this.pContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pContent.Location = new System.Drawing.Point(0, 63);
            this.pContent.Name = "pContent";
            this.pContent.Size = new System.Drawing.Size(614, 523);
            this.pContent.TabIndex = 3;
            // 
            // pDisplay
            // 
            this.pDisplay.BackColor = System.Drawing.Color.SteelBlue;
            this.pDisplay.Controls.Add(this.ctrlLeftBookPicBox);
            this.pDisplay.Controls.Add(this.ctlRightPic);
            this.pDisplay.Controls.Add(this.plMiddleBook);
            this.pDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pDisplay.Location = new System.Drawing.Point(0, 0);
            this.pDisplay.Name = "pDisplay";
            this.pDisplay.Size = new System.Drawing.Size(614, 523);
            this.pDisplay.TabIndex = 0;
            // 
            // ctrlLeftBookPicBox
            // 
            this.ctrlLeftBookPicBox.BackColor = System.Drawing.Color.Transparent;
            this.ctrlLeftBookPicBox.IsShowZoomTag = false;
            this.ctrlLeftBookPicBox.IsZoomable = false;
            this.ctrlLeftBookPicBox.Location = new System.Drawing.Point(38, 14);
            this.ctrlLeftBookPicBox.Margin = new System.Windows.Forms.Padding(0);
            this.ctrlLeftBookPicBox.Name = "ctrlLeftBookPicBox";
            this.ctrlLeftBookPicBox.ShowAllHotArea = false;
            this.ctrlLeftBookPicBox.Size = new System.Drawing.Size(440, 676);
            this.ctrlLeftBookPicBox.TabIndex = 5;
            this.ctrlLeftBookPicBox.ZoomImageLocation = QAlbum.ZoomTagLocation.LeftTop;
            // 
            // ctlRightPic
            // 
            this.ctlRightPic.BackColor = System.Drawing.Color.Transparent;
            this.ctlRightPic.IsShowZoomTag = false;
            this.ctlRightPic.IsZoomable = false;
            this.ctlRightPic.Location = new System.Drawing.Point(539, 14);
            this.ctlRightPic.Margin = new System.Windows.Forms.Padding(0);
            this.ctlRightPic.Name = "ctlRightPic";
            this.ctlRightPic.ShowAllHotArea = false;
            this.ctlRightPic.Size = new System.Drawing.Size(440, 676);
            this.ctlRightPic.TabIndex = 4;
            this.ctlRightPic.ZoomImageLocation = QAlbum.ZoomTagLocation.LeftTop;
            // 
            // plMiddleBook
            // 
            this.plMiddleBook.Controls.Add(this.pictureBox2);
            this.plMiddleBook.Location = new System.Drawing.Point(472, 15);
            this.plMiddleBook.Name = "plMiddleBook";
            this.plMiddleBook.Size = new System.Drawing.Size(70, 674);
            this.plMiddleBook.TabIndex = 2;
            this.plMiddleBook.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(70, 674);
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // bottomToolPanel
            // 
            this.bottomToolPanel.BackColor = System.Drawing.Color.PowderBlue;
            this.bottomToolPanel.Controls.Add(this.panel4);
            this.bottomToolPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomToolPanel.Location = new System.Drawing.Point(0, 586);
            this.bottomToolPanel.Name = "bottomToolPanel";
            this.bottomToolPanel.Size = new System.Drawing.Size(614, 65);
            this.bottomToolPanel.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel3);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(614, 65);
            this.panel4.TabIndex = 4;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.PowderBlue;
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.Controls.Add(this.btnSelectUnits);
            this.panel3.Controls.Add(this.btnExit);
            this.panel3.Controls.Add(this.btnSelectBook);
            this.panel3.Controls.Add(this.btnNextPage);
            this.panel3.Controls.Add(this.bnPreviousPage);
            this.panel3.Controls.Add(this.btnPlayOrPause);
            this.panel3.Controls.Add(this.btnShowAllTips);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(614, 65);
            this.panel3.TabIndex = 1;
            // 
            // btnSelectUnits
            // 
            this.btnSelectUnits.AutoSize = true;
            this.btnSelectUnits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSelectUnits.DisableImage = ((System.Drawing.Image)(resources.GetObject("btnSelectUnits.DisableImage")));
            this.btnSelectUnits.Display = true;
            this.btnSelectUnits.DownImage = ((System.Drawing.Image)(resources.GetObject("btnSelectUnits.DownImage")));
            this.btnSelectUnits.Hint = "";
            this.btnSelectUnits.HotImage = null;
            this.btnSelectUnits.IsEnabled = true;
            this.btnSelectUnits.Location = new System.Drawing.Point(914, 13);
            this.btnSelectUnits.Name = "btnSelectUnits";
            this.btnSelectUnits.ShowHint = false;
            this.btnSelectUnits.Size = new System.Drawing.Size(45, 36);
            this.btnSelectUnits.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnSelectUnits, "选择课本");
            this.btnSelectUnits.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("btnSelectUnits.UpAndFocusedImage")));
            this.btnSelectUnits.UpImage = ((System.Drawing.Image)(resources.GetObject("btnSelectUnits.UpImage")));
            this.btnSelectUnits.Click += new System.EventHandler(this.btnSelectUnits_Click);
            // 
            // btnExit
            // 
            this.btnExit.AutoSize = true;
            this.btnExit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExit.DisableImage = ((System.Drawing.Image)(resources.GetObject("btnExit.DisableImage")));
            this.btnExit.Display = true;
            this.btnExit.DownImage = ((System.Drawing.Image)(resources.GetObject("btnExit.DownImage")));
            this.btnExit.Hint = "";
            this.btnExit.HotImage = null;
            this.btnExit.IsEnabled = true;
            this.btnExit.Location = new System.Drawing.Point(965, 12);
            this.btnExit.Name = "btnExit";
            this.btnExit.ShowHint = false;
            this.btnExit.Size = new System.Drawing.Size(45, 36);
            this.btnExit.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnExit, "退出");
            this.btnExit.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("btnExit.UpAndFocusedImage")));
            this.btnExit.UpImage = ((System.Drawing.Image)(resources.GetObject("btnExit.UpImage")));
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click_1);
            // 
            // btnSelectBook
            // 
            this.btnSelectBook.AutoSize = true;
            this.btnSelectBook.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSelectBook.DisableImage = ((System.Drawing.Image)(resources.GetObject("btnSelectBook.DisableImage")));
            this.btnSelectBook.Display = false;
            this.btnSelectBook.DownImage = ((System.Drawing.Image)(resources.GetObject("btnSelectBook.DownImage")));
            this.btnSelectBook.Hint = "";
            this.btnSelectBook.HotImage = null;
            this.btnSelectBook.IsEnabled = true;
            this.btnSelectBook.Location = new System.Drawing.Point(863, 14);
            this.btnSelectBook.Name = "btnSelectBook";
            this.btnSelectBook.ShowHint = false;
            this.btnSelectBook.Size = new System.Drawing.Size(45, 36);
            this.btnSelectBook.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnSelectBook, "选择单元");
            this.btnSelectBook.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("btnSelectBook.UpAndFocusedImage")));
            this.btnSelectBook.UpImage = ((System.Drawing.Image)(resources.GetObject("btnSelectBook.UpImage")));
            this.btnSelectBook.Click += new System.EventHandler(this.btnSelectBook_Click_1);
            // 
            // btnNextPage
            // 
            this.btnNextPage.AutoSize = true;
            this.btnNextPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNextPage.DisableImage = ((System.Drawing.Image)(resources.GetObject("btnNextPage.DisableImage")));
            this.btnNextPage.Display = false;
            this.btnNextPage.DownImage = ((System.Drawing.Image)(resources.GetObject("btnNextPage.DownImage")));
            this.btnNextPage.Hint = "";
            this.btnNextPage.HotImage = null;
            this.btnNextPage.IsEnabled = true;
            this.btnNextPage.Location = new System.Drawing.Point(548, 8);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.ShowHint = false;
            this.btnNextPage.Size = new System.Drawing.Size(47, 47);
            this.btnNextPage.TabIndex = 5;
            this.btnNextPage.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("btnNextPage.UpAndFocusedImage")));
            this.btnNextPage.UpImage = ((System.Drawing.Image)(resources.GetObject("btnNextPage.UpImage")));
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // bnPreviousPage
            // 
            this.bnPreviousPage.AutoSize = true;
            this.bnPreviousPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bnPreviousPage.DisableImage = ((System.Drawing.Image)(resources.GetObject("bnPreviousPage.DisableImage")));
            this.bnPreviousPage.Display = false;
            this.bnPreviousPage.DownImage = ((System.Drawing.Image)(resources.GetObject("bnPreviousPage.DownImage")));
            this.bnPreviousPage.Hint = "";
            this.bnPreviousPage.HotImage = null;
            this.bnPreviousPage.IsEnabled = true;
            this.bnPreviousPage.Location = new System.Drawing.Point(409, 8);
            this.bnPreviousPage.Name = "bnPreviousPage";
            this.bnPreviousPage.ShowHint = false;
            this.bnPreviousPage.Size = new System.Drawing.Size(47, 47);
            this.bnPreviousPage.TabIndex = 4;
            this.bnPreviousPage.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("bnPreviousPage.UpAndFocusedImage")));
            this.bnPreviousPage.UpImage = ((System.Drawing.Image)(resources.GetObject("bnPreviousPage.UpImage")));
            this.bnPreviousPage.Click += new System.EventHandler(this.bnPreviousPage_Click_1);
            // 
            // btnPlayOrPause
            // 
            this.btnPlayOrPause.AutoSize = true;
            this.btnPlayOrPause.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPlayOrPause.DisableImage = ((System.Drawing.Image)(resources.GetObject("btnPlayOrPause.DisableImage")));
            this.btnPlayOrPause.Display = true;
            this.btnPlayOrPause.DownImage = ((System.Drawing.Image)(resources.GetObject("btnPlayOrPause.DownImage")));
            this.btnPlayOrPause.Hint = "";
            this.btnPlayOrPause.HotImage = ((System.Drawing.Image)(resources.GetObject("btnPlayOrPause.HotImage")));
            this.btnPlayOrPause.IsEnabled = true;
            this.btnPlayOrPause.Location = new System.Drawing.Point(466, 13);
            this.btnPlayOrPause.Name = "btnPlayOrPause";
            this.btnPlayOrPause.ShowHint = false;
            this.btnPlayOrPause.Size = new System.Drawing.Size(72, 39);
            this.btnPlayOrPause.TabIndex = 3;
            this.btnPlayOrPause.UpAndFocusedImage = ((System.Drawing.Image)(resources.GetObject("btnPlayOrPause.UpAndFocusedImage")));
            this.btnPlayOrPause.UpImage = ((System.Drawing.Image)(resources.GetObject("btnPlayOrPause.UpImage")));
            this.btnPlayOrPause.Click += new System.EventHandler(this.btnPlayOrPause_Click);
            // 
            // btnShowAllTips
            // 
            this.btnShowAllTips.BackColor = System.Drawing.Color.Transparent;
            this.btnShowAllTips.FlatAppearance.BorderSize = 0;
            this.btnShowAllTips.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowAllTips.ForeColor = System.Drawing.Color.Transparent;
            this.btnShowAllTips.Location = new System.Drawing.Point(249, 12);
            this.btnShowAllTips.Name = "btnShowAllTips";
            this.btnShowAllTips.Size = new System.Drawing.Size(111, 41);
            this.btnShowAllTips.TabIndex = 0;
            this.btnShowAllTips.TabStop = false;
            this.toolTip1.SetToolTip(this.btnShowAllTips, "显示所有可点读区域");
            this.btnShowAllTips.UseVisualStyleBackColor = false;
            this.btnShowAllTips.Click += new System.EventHandler(this.btnShowAllTips_Click);
            this.btnShowAllTips.Enter += new System.EventHandler(this.btnShowAllTips_Enter);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.plSinglePage);
            this.panel1.Controls.Add(this.pContent);
            this.panel1.Controls.Add(this.bottomToolPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(614, 651);
            this.panel1.TabIndex = 2;
            // 
            // plSinglePage
            // 
            this.plSinglePage.Controls.Add(this.axWindowsMediaPlayer1);
            this.plSinglePage.Controls.Add(this.singlePagePicbox);
            this.plSinglePage.Location = new System.Drawing.Point(0, 0);
            this.plSinglePage.Name = "plSinglePage";
            this.plSinglePage.Size = new System.Drawing.Size(1024, 758);
            this.plSinglePage.TabIndex = 1;
            this.plSinglePage.Visible = false;
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(322, 403);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(75, 23);
            this.axWindowsMediaPlayer1.TabIndex = 3;
            this.axWindowsMediaPlayer1.Visible = false;
            // 
            // singlePagePicbox
            // 
            this.singlePagePicbox.BackColor = System.Drawing.Color.Transparent;
            this.singlePagePicbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.singlePagePicbox.IsShowZoomTag = false;
            this.singlePagePicbox.IsZoomable = false;
            this.singlePagePicbox.Location = new System.Drawing.Point(0, 0);
            this.singlePagePicbox.Margin = new System.Windows.Forms.Padding(0);
            this.singlePagePicbox.Name = "singlePagePicbox";
            this.singlePagePicbox.ShowAllHotArea = false;
            this.singlePagePicbox.Size = new System.Drawing.Size(1024, 758);
            this.singlePagePicbox.TabIndex = 0;
            this.singlePagePicbox.ZoomImageLocation = QAlbum.ZoomTagLocation.LeftTop;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(614, 63);
            this.panel2.TabIndex = 0;
            this.panel2.Visible = false;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 651);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(300, 0);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "畅言点读";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmMain_KeyPress);
            this.pContent.ResumeLayout(false);
            this.pDisplay.ResumeLayout(false);
            this.plMiddleBook.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.bottomToolPanel.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.plSinglePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel bottomToolPanel;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel pContent;
        private System.Windows.Forms.Panel pDisplay;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel plMiddleBook;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnShowAllTips;
        private QAlbum.ScalablePictureBox ctlRightPic;
        private QAlbum.ScalablePictureBox ctrlLeftBookPicBox;
        private System.Windows.Forms.Panel plSinglePage;
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private Common.ImageButton btnPlayOrPause;
        private Common.ImageButton bnPreviousPage;
        private Common.ImageButton btnNextPage;
        private Common.ImageButton btnSelectBook;
        private Common.ImageButton btnExit;
        private Common.ImageButton btnSelectUnits;
        private System.Windows.Forms.Panel panel2;
        private QAlbum.ScalablePictureBox singlePagePicbox;
    }
}
