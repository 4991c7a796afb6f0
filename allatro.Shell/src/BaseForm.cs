/*
 * A borderless window whose top panel works as a title bar: pressing and moving the mouse over it
 * hands the window to the system move loop, and double-clicking toggles between maximized and
 * normal. At construction and after each toggle, the form's Region, and that of each Panel reached
 * under ContentPanel, is replaced by what _rd.Round returns for the control's current width and
 * height.
 */
using System;
using System.Windows.Forms;
using allatro.Common;
using System.Drawing;
using System.Runtime.InteropServices;

namespace allatro.Shell
{
    public partial class BaseForm : Form
    {
        //定义用于拖动无窗体控件的Api函数及其参数
        protected const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// SC_MOVE plus HTCAPTION gives 0xF012 as the WM_SYSCOMMAND parameter, which starts a
        /// mouse-driven move as if the caption bar were being dragged.
        /// </summary>
        protected const int SC_MOVE = 0xF010;
        protected const int HTCAPTION = 0x0002;
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        //end
        private RoundUserControl _rd = new RoundUserControl();
        private Panel _topLogoPanel;
        public BaseForm()
        {
            // InitializeComponent must come first, because ControlsEventBind finds the panel by
            // name and DrawRoundRect finds ContentPanel the same way.
            InitializeComponent();
            ControlsEventBind();
            ThemeEngine t = new ThemeEngine(this);
            Label l=new Label();
            l.Text = "sssssssssssssssss";
            l.ForeColor = Color.Black;
            l.Location = new Point(200,50);
            l.Anchor = AnchorStyles.Left;
            this.TopLogoPanel.Controls.Add(l);
            DrawRoundRect();
        }
        //任何注册事件全部放到这里
        public void ControlsEventBind()
        {
            // Find also searches nested controls by Name, and indexing [0] throws if no control is
            // named TopLogoPanel.
            this._topLogoPanel = this.Controls.Find("TopLogoPanel", true)[0] as Panel;
            _topLogoPanel.DoubleClick += new System.EventHandler(this._topLogoPanel_DoubleClick);
            _topLogoPanel.MouseDown += new MouseEventHandler(_topLogoPanel_MouseDown);
            _topLogoPanel.MouseMove += new MouseEventHandler(_topLogoPanel_MouseMove);
            _topLogoPanel.MouseUp += new MouseEventHandler(_topLogoPanel_MouseUp);
        }
        private bool isDragging;

        protected void _topLogoPanel_MouseDown(object sender, MouseEventArgs e)
        {
            isDragging = true;
        }



        protected void _topLogoPanel_DoubleClick(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
                this.WindowState = FormWindowState.Maximized;

            // Maximizing or restoring changes Width and Height, so the region is rebuilt for the
            // new size.
            DrawRoundRect();
        }

        protected void _topLogoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        protected void _topLogoPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // A move is only started from the normal state, so a maximized window never moves.
            if (isDragging && (this.WindowState == FormWindowState.Normal))
            {
                // ReleaseCapture drops the panel's mouse capture so that the move loop started by
                // SendMessage gets the mouse.
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
                // The system move loop takes the mouse-up, so the drag ends here.
                isDragging = false;
            }

        }

        protected void DrawRoundRect()
        {
            this.Region = _rd.Round(this.Width, this.Height);
            Pan_RoundCorner(this.Controls.Find("ContentPanel", true)[0], "Panel");
        }

        protected void Pan_RoundCorner(Control p_panel, string controlTypeName)
        {
            foreach (Control control in p_panel.Controls)
            {
                // A control with one of these names is skipped together with everything inside it.
                if (control.Name == "panel7" || control.Name == "ChannelContent" || control.Name == "pnlNavContainer" || control.Name == "ShowNavContent")
                {
                    continue;
                }
                // The match is on the exact runtime type name, so a class derived from Panel is
                // neither reshaped nor searched, and recursion only goes into matched controls.
                if (control.GetType().Name == controlTypeName)
                {
                    //控件是Panel类型  
                    control.Region = _rd.Round(control.Width, control.Height);

                    //检查控件是否有子控件，如果有  
                    if (control.HasChildren)
                    {
                        //递归使用当前函数  
                        Pan_RoundCorner(control, controlTypeName);
                    }
                }
            }
        }
    }
}
