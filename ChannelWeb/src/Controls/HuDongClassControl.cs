/*
 * Layout with a rounded strip along the top and a browser filling the rest. The strip holds an
 * icon panel and, on its right, a navigation control. Navigation items are pushed into that
 * control through NavigtionItems. Its clicks are re-raised from this control's ItemClick with this
 * control as the sender.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using allatro.Common;

namespace ChannelWeb.Controls
{
    public class HuDongClassControl : UserControl
    {
        public Panel pnlMain;
        public WebBrowser wbsBookCover;
        public Panel pnlTop;
        public Panel pnlIcons;
        private NavigationControl navSite;

        List<string> _navigtionItems;
        /// <summary>
        /// Assigning this property is what fills the navigation control. The getter returns only
        /// the list last set here.
        /// </summary>
        public List<string> NavigtionItems { get { return _navigtionItems; } set { _navigtionItems = value; this.navSite.Items = _navigtionItems; } }

        public HuDongClassControl()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it reads pnlTop's designed size.
            InitStyle();

            this.navSite.ItemClick += new NavigationControl.ItemClickEvent(navSite_ItemClick);
        }

        /// <summary>
        /// items 被选择后触发事件
        /// </summary>
        public event ItemClickEvent ItemClick;
        /// <summary>
        /// items被选择后代理
        /// </summary>
        public delegate void ItemClickEvent(object sender, ItemClickEventArgs e);

        private void navSite_ItemClick(object sender, ItemClickEventArgs e)
        {
            // When nothing is subscribed, the click is dropped.
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.wbsBookCover = new System.Windows.Forms.WebBrowser();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.navSite = new NavigationControl();
            this.pnlIcons = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.wbsBookCover);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 37);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlMain.Size = new System.Drawing.Size(1113, 641);
            this.pnlMain.TabIndex = 5;
            // 
            // wbsBookCover
            // 
            this.wbsBookCover.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbsBookCover.IsWebBrowserContextMenuEnabled = false;
            this.wbsBookCover.Location = new System.Drawing.Point(0, 5);
            this.wbsBookCover.MinimumSize = new System.Drawing.Size(20, 18);
            this.wbsBookCover.Name = "wbsBookCover";
            this.wbsBookCover.ScrollBarsEnabled = false;
            this.wbsBookCover.Size = new System.Drawing.Size(1113, 636);
            this.wbsBookCover.TabIndex = 0;
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Controls.Add(this.navSite);
            this.pnlTop.Controls.Add(this.pnlIcons);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1113, 37);
            this.pnlTop.TabIndex = 4;
            // 
            // navSite
            // 
            this.navSite.BackColor = System.Drawing.Color.Transparent;
            this.navSite.Dock = System.Windows.Forms.DockStyle.Right;
            this.navSite.Items = null;
            this.navSite.Location = new System.Drawing.Point(883, 0);
            this.navSite.Name = "navSite";
            this.navSite.Size = new System.Drawing.Size(230, 37);
            this.navSite.TabIndex = 3;
            // 
            // pnlIcons
            // 
            this.pnlIcons.BackColor = System.Drawing.Color.Transparent;
            this.pnlIcons.Location = new System.Drawing.Point(32, 3);
            this.pnlIcons.Name = "pnlIcons";
            this.pnlIcons.Size = new System.Drawing.Size(446, 68);
            this.pnlIcons.TabIndex = 0;
            // 
            // HuDongClassControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTop);
            this.Name = "HuDongClassControl";
            this.Size = new System.Drawing.Size(1113, 678);
            this.pnlMain.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private IContainer components = null;

        private void InitStyle()
        {
            RoundUserControl rd = new RoundUserControl();
            // The clip region is computed once, from the size at construction (1113 by 37 in the
            // designer), and a later resize does not recompute it.
            this.pnlTop.Region = rd.Round(pnlTop.Width, pnlTop.Height);
        }
    }
}
