/*
 * Provides a user control of three picture boxes (minimize, maximize/restore, close) that acts as
 * the title bar of a borderless parent form. The theme name is either passed in or read by
 * reflection from the parent form's ThemeName property once the handle exists. ControlsEventBind
 * must be called after the control sits on its form: it finds named controls there and hooks
 * window dragging and double-click toggling to TopLogoPanel. Toggling goes through Max_Min_Form,
 * which changes the window state and re-widths pnlRightNav. DrawRoundRect then recomputes rounded
 * regions for the form and its nested panels from the new size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using allatro.Common;

namespace allatro.Shell
{
    public class MinMaxImgBtn : UserControl
    {
        #region WIN32
        /// <summary>
        /// Sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION asks Windows to run its own window-move
        /// loop, as if the caption bar were being dragged.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        /// <summary>
        /// The mouse capture held by the panel must be released before the system move loop can
        /// take over the mouse.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        #endregion

        #region 控件

        private PictureBox PicBoxMax;

        private PictureBox PicBoxMin;

        private PictureBox PicBoxClose;

        private ToolTip toolTip_MaxMin;
        #endregion


        //主题相关
        private string _themeName;
        private ThemeEngine _theme;
        private TabControl _navigations;
        private Panel _topLogoPanel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Produces the Region shapes, via Round(width, height), for the form and its panels.
        /// </summary>
        private RoundUserControl _rd = new RoundUserControl();
        private bool isDragging = false;


        public MinMaxImgBtn()
        {
            InitializeComponent();
            // The parent form, which names the theme, is known only once the control is placed on it.
            HandleCreated += (sender, e) => InitStyle(string.Empty);
        }

        /// <summary>
        /// With an explicit name the theme is applied at once, so no parent form is needed yet.
        /// </summary>
        public MinMaxImgBtn(string themeName)
        {
            InitializeComponent();
            InitStyle(themeName);
        }

        /// <summary>
        /// Requires ParentForm to be set; if a named control is missing, Find returns an empty
        /// array and [0] throws. Call it only once, because each call subscribes the handlers
        /// again.
        /// </summary>
        public void ControlsEventBind()
        {
            _navigations = ParentForm.Controls.Find("tabControlNavigations", true)[0] as TabControl;
            _navigations.SelectedIndexChanged += new EventHandler(Min_Max_ImgBtn_SelectedIndexChanged);
            _topLogoPanel = this.ParentForm.Controls.Find("TopLogoPanel", true)[0] as Panel;
            _topLogoPanel.DoubleClick += new EventHandler(_topLogoPanel_DoubleClick);
            _topLogoPanel.MouseDown += new MouseEventHandler(_topLogoPanel_MouseDown);
            _topLogoPanel.MouseMove += new MouseEventHandler(_topLogoPanel_MouseMove);
            _topLogoPanel.MouseUp += new MouseEventHandler(_topLogoPanel_MouseUp);
        }

        private void _topLogoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        private void _topLogoPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging works only in the Normal state, so a maximized form cannot be moved. The
            // flag is set on mouse down and cleared on mouse up or once the move is handed on.
            if (isDragging && ParentForm.WindowState == FormWindowState.Normal)
            {
                ReleaseCapture();
                SendMessage(this.ParentForm.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
                // The system move loop takes the mouse-up, so the drag ends here.
                isDragging = false;
            }
        }

        /// <summary>
        /// Marks the start of a drag; the move itself begins on the next MouseMove.
        /// </summary>
        private void _topLogoPanel_MouseDown(object sender, MouseEventArgs e)
        {
            isDragging = true;
        }


        /// <summary>
        /// An empty name means "ask the parent". This reads the public ThemeName property of
        /// whatever form holds the control, and it throws if there is no parent or no such
        /// property. Any other value, for example "Blue", is used as given.
        /// </summary>
        private void InitStyle(string themeName)
        {
            _themeName = themeName == string.Empty ? this.ParentForm.GetType().GetProperty("ThemeName").GetValue(this.ParentForm, null).ToString() : themeName;
            _theme = new ThemeEngine(this, _themeName);
        }
        /// <summary>
        /// 窗口整体圆角
        /// </summary>
        public void DrawRoundRect()
        {
            // Uses the form's current Width and Height, so it must run after any window state
            // change, as both callers do.
            this.ParentForm.Region = _rd.Round(this.ParentForm.Width, this.ParentForm.Height);
            // Rounding starts at ContentPanel and only touches controls whose runtime type name is
            // exactly "Panel".
            Pan_RoundCorner(this.ParentForm.Controls.Find("ContentPanel", true)[0], "Panel");
        }

        /// <summary>
        /// Walks the children recursively and gives each matching panel a rounded Region. The four
        /// named panels are skipped together with everything inside them, because the skip comes
        /// before the recursion. A control whose type name differs, including a Panel subclass, is
        /// neither rounded nor searched.
        /// </summary>
        private void Pan_RoundCorner(Control p_panel, string controlTypeName)
        {
            foreach (Control panel in p_panel.Controls)
            {
                if (panel.Name == "panel7" || panel.Name == "ChannelContent" || panel.Name == "pnlNavContainer" || panel.Name == "ShowNavContent")
                {
                    continue;
                }
                if (panel.GetType().Name == controlTypeName)
                {
                    panel.Region = _rd.Round(panel.Width, panel.Height);
                    if (panel.HasChildren)
                    {
                        Pan_RoundCorner(panel, controlTypeName);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles between Normal and Maximized and then re-widths pnlRightNav. The width is
        /// pnlTabs width minus 101 per tab minus 45; for example, 1000 px with 4 tabs gives 1000 -
        /// 404 - 45 = 551. The style, tooltip and state change come before the control lookups, so
        /// a failed lookup still leaves the new window state in place.
        /// </summary>
        private void Max_Min_Form()
        {
            try
            {
                if (ParentForm.WindowState == FormWindowState.Normal)
                {
                    _theme.SetEventStyle(this, PicBoxMax, "MaxMouseClick");
                    toolTip_MaxMin.SetToolTip(PicBoxMax, "最大化");
                    ParentForm.WindowState = FormWindowState.Maximized;
                    ParentForm.Controls.Find("pnlTabs", true)[0].Controls.Find("pnlRightNav", true)[0].Width = this.ParentForm.Controls.Find("pnlTabs", true)[0].Width - (this.ParentForm.Controls.Find("pnlTabs", true)[0].Controls.Find("tabControlNavigations", true)[0] as TabControl).TabCount * 101 - 45;
                }
                else
                {
                    _theme.SetEventStyle(this, PicBoxMax, "ReturnMouseClick");
                    toolTip_MaxMin.SetToolTip(PicBoxMax, "还原大小");
                    ParentForm.WindowState = FormWindowState.Normal;
                    // Only the restore path resizes snsBrowser, matching its height to
                    // OutBorder_Panel.
                    ParentForm.Controls.Find("snsBrowser", true)[0].Height = ParentForm.Controls.Find("OutBorder_Panel", true)[0].Height;
                    ParentForm.Controls.Find("pnlTabs", true)[0].Controls.Find("pnlRightNav", true)[0].Width = this.ParentForm.Controls.Find("pnlTabs", true)[0].Width - (this.ParentForm.Controls.Find("pnlTabs", true)[0].Controls.Find("tabControlNavigations", true)[0] as TabControl).TabCount * 101 - 45;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the click handler that called this
                // still goes on to DrawRoundRect.
                Common.LogMgr.GetInstance().Error("MinMaxImgBtn.Max_Min_Form()", ex);
            }

        }
        #region 事件

        private void Min_Max_ImgBtn_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void PicBoxClose_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        /// <summary>
        /// Only the close button has a pressed style.
        /// </summary>
        private void PicBoxClose_MouseDown(object sender, MouseEventArgs e)
        {
            _theme.SetEventStyle(this, PicBoxClose, "MouseDown");
        }

        private void PicBoxClose_MouseHover(object sender, EventArgs e)
        {
            _theme.SetEventStyle(this, PicBoxClose, "MouseHover");
            toolTip_MaxMin.SetToolTip(PicBoxClose, "关闭");
        }

        private void PicBoxClose_MouseLeave(object sender, EventArgs e)
        {
            _theme.SetEventStyle(this, PicBoxClose, "MouseLeave");
        }

        private void PicBoxMin_Click(object sender, EventArgs e)
        {
            ParentForm.WindowState = FormWindowState.Minimized;
        }

        private void PicBoxMin_MouseHover(object sender, EventArgs e)
        {
            _theme.SetEventStyle(this, PicBoxMin, "MouseHover");
            toolTip_MaxMin.SetToolTip(PicBoxMin, "最小化");
        }

        private void PicBoxMin_MouseLeave(object sender, EventArgs e)
        {
            _theme.SetEventStyle(this, PicBoxMin, "MouseLeave");
        }

        /// <summary>
        /// The state change must come first, because DrawRoundRect builds the regions from the
        /// resulting form size.
        /// </summary>
        private void PicBoxMax_Click(object sender, EventArgs e)
        {
            Max_Min_Form();
            DrawRoundRect();
        }

        /// <summary>
        /// The hover style follows the current state: a Normal form shows the Max* style, and any
        /// other state shows the Return* style.
        /// </summary>
        private void PicBoxMax_MouseHover(object sender, EventArgs e)
        {
            String _tipText;
            string _mouseAction;

            if (ParentForm.WindowState == FormWindowState.Normal)
            {
                _tipText = "最大化";
                _mouseAction = "MaxMouseHover";
            }
            else
            {
                _tipText = "还原大小";
                _mouseAction = "ReturnMouseHover";
            }
            _theme.SetEventStyle(this, PicBoxMax, _mouseAction);
            toolTip_MaxMin.SetToolTip(PicBoxMax, _tipText);
        }

        /// <summary>
        /// Mirrors the hover logic, using the Leave variants of the same style names.
        /// </summary>
        private void PicBoxMax_MouseLeave(object sender, EventArgs e)
        {
            String _tipText;
            string _mouseAction;

            if (ParentForm.WindowState == FormWindowState.Normal)
            {
                _tipText = "最大化";
                _mouseAction = "MaxMouseLeave";
            }
            else
            {
                _tipText = "还原大小";
                _mouseAction = "ReturnMouseLeave";
            }
            _theme.SetEventStyle(this, PicBoxMax, _mouseAction);
            toolTip_MaxMin.SetToolTip(PicBoxMax, _tipText);
        }

        /// <summary>
        /// A double-click on the logo panel does exactly what the maximize button does.
        /// </summary>
        private void _topLogoPanel_DoubleClick(object sender, EventArgs e) {
            this.Max_Min_Form();
            this.DrawRoundRect();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposing components also disposes the tooltip created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places minimize at x 0, maximize at x 23 and close at x 46 (42 px wide), so the buttons
        /// end at x 88 inside the 106 px control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PicBoxMax = new System.Windows.Forms.PictureBox();
            this.PicBoxMin = new System.Windows.Forms.PictureBox();
            this.PicBoxClose = new System.Windows.Forms.PictureBox();
            this.toolTip_MaxMin = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxClose)).BeginInit();
            this.SuspendLayout();
            // 
            // PicBoxMax
            // 
            this.PicBoxMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxMax.Location = new System.Drawing.Point(23, -1);
            this.PicBoxMax.Name = "PicBoxMax";
            this.PicBoxMax.Size = new System.Drawing.Size(23, 17);
            this.PicBoxMax.TabIndex = 7;
            this.PicBoxMax.TabStop = false;
            this.PicBoxMax.Click += new System.EventHandler(this.PicBoxMax_Click);
            this.PicBoxMax.MouseLeave += new System.EventHandler(this.PicBoxMax_MouseLeave);
            this.PicBoxMax.MouseHover += new System.EventHandler(this.PicBoxMax_MouseHover);
            // 
            // PicBoxMin
            // 
            this.PicBoxMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxMin.Location = new System.Drawing.Point(0, -1);
            this.PicBoxMin.Name = "PicBoxMin";
            this.PicBoxMin.Size = new System.Drawing.Size(23, 17);
            this.PicBoxMin.TabIndex = 6;
            this.PicBoxMin.TabStop = false;
            this.PicBoxMin.Click += new System.EventHandler(this.PicBoxMin_Click);
            this.PicBoxMin.MouseLeave += new System.EventHandler(this.PicBoxMin_MouseLeave);
            this.PicBoxMin.MouseHover += new System.EventHandler(this.PicBoxMin_MouseHover);
            // 
            // PicBoxClose
            // 
            this.PicBoxClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxClose.Location = new System.Drawing.Point(46, -1);
            this.PicBoxClose.Name = "PicBoxClose";
            this.PicBoxClose.Size = new System.Drawing.Size(42, 17);
            this.PicBoxClose.TabIndex = 5;
            this.PicBoxClose.TabStop = false;
            this.PicBoxClose.Click += new System.EventHandler(this.PicBoxClose_Click);
            this.PicBoxClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicBoxClose_MouseDown);
            this.PicBoxClose.MouseLeave += new System.EventHandler(this.PicBoxClose_MouseLeave);
            this.PicBoxClose.MouseHover += new System.EventHandler(this.PicBoxClose_MouseHover);
            // 
            // MinMaxImgBtn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.PicBoxMax);
            this.Controls.Add(this.PicBoxMin);
            this.Controls.Add(this.PicBoxClose);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Name = "MinMaxImgBtn";
            this.Size = new System.Drawing.Size(106, 24);
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxClose)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion


    }
}
