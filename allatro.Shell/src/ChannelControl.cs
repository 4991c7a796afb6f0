/*
 * A channel navigation strip: a FlatTabControl built in code holds one tab page per channel, and
 * beside it sits a library button panel painted by hand from a shared image list. Channel names
 * map through _channelControls to a tab page, to the library panel or to null, and SelectControl
 * and the click handlers route on that while tracking the current channel in _currentChannelName.
 * A click on the channel that is already current raises SelectChanged, and a click on another
 * channel raises ChannelClick. IsLibraryClick and IsHistoryClick decide which image the button
 * shows and which TabStyleByEvent style the tabs get on mouse events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using allatro.Common;

namespace allatro.Shell
{
    public partial class ChannelControl : UserControl
    {
        private ThemeEngine _theme;
        
        /// <summary>
        /// Keys are the tab page Names plus three fixed names. A null value marks a channel with no
        /// control of its own, which is selected only by raising SelectChanged.
        /// </summary>
        private Dictionary<string, Control> _channelControls;

        /// <summary>
        /// 个人图书馆为鼠标点击状态
        /// </summary>
        public bool IsLibraryClick
        {
            get { return _isLibraryClick; }
            set { _isLibraryClick = value; }
        }
        private bool _isLibraryClick = false;
        /// <summary>
        /// 学习记录为鼠标点击状态
        /// </summary>
        public bool IsHistoryClick
        {
            get { return _isHistoryClick; }
            set { _isHistoryClick = value; }
        }
        private bool _isHistoryClick = false;
        private string _currentChannelName = string.Empty;
        /// <summary>
        /// The list is shared by every instance and replaced by reference in SetbtnLibraryImage.
        /// Index 0 is drawn on hover, 1 while the library is chosen and 2 otherwise, so the list
        /// needs at least three images or drawing throws.
        /// </summary>
        private static List<Bitmap> _btnLibraryImage = new List<Bitmap>();
        private static List<Bitmap> _btnRecordImage = new List<Bitmap>();
        /// <summary>
        /// This is the destination for every button draw. It stays empty until the first Paint, so
        /// direct draws made before then cover no area.
        /// </summary>
        private Rectangle _boundLibrary;
        /// <summary>
        /// This page is never added to TabPages. It is made the SelectedTab whenever the current
        /// channel is not a navigation tab.
        /// </summary>
        private TabPage _hiddenTabPage;

        /// <summary>
        /// The order matters: InitTab needs the designer panels, and PrepareControls reads the
        /// pages that InitTab created. Any exception is logged and construction goes on, so later
        /// steps may not have run.
        /// </summary>
        public ChannelControl(string themeName)
        {
            try
            {
                InitializeComponent();
                InitTab();
                _theme = new ThemeEngine(this, themeName);
                TabStyleByEvent.SetNavImage(_theme.GetTabImg());
                SetbtnLibraryImage(_theme.GetBtnLibraryImg());
                PrepareControls();
            }
            catch (Exception err)
            {
                LogMgr.GetInstance().Error(err);
            }
        }

        /// <summary>
        /// 图书馆按钮
        /// </summary>
        /// <param name="btnImage"></param>
        public static void SetbtnLibraryImage(List<Bitmap> btnImage)
        {
            // This replaces the list for every ChannelControl, including ones already shown.
            _btnLibraryImage = btnImage;
        }

        /// <summary>
        /// 学习记录按钮
        /// </summary>
        /// <param name="btnImage"></param>
        public static void SetbtnRecordImage(List<Bitmap> btnImage)
        {
            _btnRecordImage = btnImage;
        }
       
        /// <summary>
        /// 还原图书馆按钮相应状态
        /// </summary>
        public void UnClickLibrary()
        {
            try
            {
                // This undoes the hover image when the pointer leaves, but keeps the clicked image
                // while the library is chosen.
                if (!IsLibraryClick)
                {
                    using (Graphics g = pnlLibrary.CreateGraphics()) g.DrawImage(_btnLibraryImage[2], _boundLibrary);
                }
            }
            catch (Exception err)
            {
                LogMgr.GetInstance().Error(err);
            }
        }


        /// <summary>
        /// Tab页切换
        /// </summary>
        /// <param name="channelName"></param>
        public void SelectControl(string channelName)
        {
            // Reselecting the current channel does nothing, and an unknown name is ignored without
            // changing _currentChannelName.
            if (_currentChannelName == channelName)
            {
                return;
            }

            if (_channelControls.ContainsKey(channelName))
            {
                Control control = _channelControls[channelName];
                // The is tests are false for null, so only a null entry reaches the last branch.
                // For example, SelectControl("ChannelLibrary") takes the Panel branch, and because
                // the library was not current, ChannelLibraryClick raises ChannelClick rather than
                // SelectChanged.
                if (control is TabPage)
                {
                    ReleaseLibraryBtn();
                    // SelectChanged is raised only when the tab really changes, and no
                    // ChannelClick comes from this branch.
                    if (tabControlNavigations.SelectedTab != control)
                    {
                        tabControlNavigations.SelectedTab = control as TabPage;
                        ChannelSelectChangedEventArgs e = new ChannelSelectChangedEventArgs();
                        e.ChannelName = channelName;
                        if (SelectChanged != null)
                            SelectChanged(this, e);
                    }
                }
                else if (control is Panel)
                {
                    tabControlNavigations.SelectedTab = _hiddenTabPage;
                    ChannelLibraryClick();
                }
                else if (control == null)
                {
                    // With no subscribers the visible tab is left alone, but _currentChannelName
                    // is still updated below.
                    if (SelectChanged != null)
                    {
                        tabControlNavigations.SelectedTab = _hiddenTabPage;
                        ChannelSelectChangedEventArgs e = new ChannelSelectChangedEventArgs();
                        e.ChannelName = channelName;
                        SelectChanged(this, e);
                    }
                }
                _currentChannelName = channelName;
            }
        }

        /// <summary>
        /// 还原图书馆按钮和学习记录按钮的状态
        /// </summary>
        private void ReleaseLibraryBtn()
        {
            // The normal image is drawn at once through CreateGraphics instead of waiting for a
            // Paint, and then both flags are cleared so that the next Paint draws the same image.
            using (Graphics g = pnlLibrary.CreateGraphics()) g.DrawImage(_btnLibraryImage[2], _boundLibrary);
            IsLibraryClick = false;
            IsHistoryClick =false;
            FlatTabControl.setFlagByButton(false);
        }

        /// <summary>
        /// 初始化导航
        /// </summary>
        private void InitTab()
        {
            // TabControlCreate runs first so that the tab control exists inside pnlTabs before any
            // pages are added.
            tabControlNavigations = new FlatTabControl();
            TabControlCreate();
            _hiddenTabPage = new TabPage();
            _hiddenTabPage.Visible = false;

            try
            {
                tabControlNavigations.Controls.Clear();
                int navigationCount = 0;
                Dictionary<string,string> tabName = new Dictionary<string,string>();
                tabName.Add("首页", "ChannelHome");
                tabName.Add("互动课程", "ChannelLessionStudy");
                tabName.Add("名师讲解", "ChannelEduVideo");

                foreach (KeyValuePair<string, string> navigationInfo in tabName)
                {
                    tabControlNavigations.TabPages.Add(navigationInfo.Key);
                    // The page is reached by position because Add(string) returns nothing. Its
                    // Name becomes the channel key used by PrepareControls and by the click
                    // handler.
                    tabControlNavigations.TabPages[navigationCount].Name = navigationInfo.Value;

                    // Each tab is 120 pixels wide (ItemSize), so the right panel gives up 120 per
                    // tab. Starting from 642 + 107 = 749 set in TabControlCreate, three tabs leave
                    // 389.
                    pnlRightNav.Width = pnlRightNav.Width - 120;

                    navigationCount++;
                }
            }
            catch (Exception err)
            {
                LogMgr.GetInstance().Error("动态实现加载navigation出错,IndexForm.InitNavItems()", err);
            }
        }

        /// <summary>
        /// 准备界面控件
        /// </summary>
        private void PrepareControls()
        {
            // Dictionary.Add throws on a repeated key, so the tab Names must differ from each
            // other and from the three fixed entries.
            _channelControls = new Dictionary<string, Control>();
            foreach (TabPage tab in tabControlNavigations.TabPages)
            {
                _channelControls.Add(tab.Name, tab);
            }
            _channelControls.Add("ChannelLibrary", pnlLibrary);
            _channelControls.Add("ChannelContest", null);
            _channelControls.Add("ChannelStudyHistory", null);
        }

        /// <summary>
        /// 图书馆单击事件
        /// </summary>
        private void ChannelLibraryClick()
        {
            try
            {
                // Selecting the hidden page means no navigation tab shows as chosen while the
                // library is.
                tabControlNavigations.SelectedTab = _hiddenTabPage;
                string channelName = "ChannelLibrary";

                _theme.SetEventStyle(this, pnlLibrary, "Click");
                using (Graphics g = pnlLibrary.CreateGraphics()) g.DrawImage(_btnLibraryImage[1], _boundLibrary);
                IsLibraryClick = true;
                IsHistoryClick = false;
                FlatTabControl.setFlagByButton(IsLibraryClick);
                // For example, the first library click raises ChannelClick and makes
                // ChannelLibrary current, and a second click then raises SelectChanged.
                if (_currentChannelName == channelName)
                {
                    if (SelectChanged != null)
                    {
                        ChannelSelectChangedEventArgs e = new ChannelSelectChangedEventArgs();
                        e.ChannelName = channelName;
                        SelectChanged(this, e);
                    }
                }
                else
                {
                    if (ChannelClick != null)
                    {
                        ChannelClickEventArgs e = new ChannelClickEventArgs();
                        e.ChannelName = channelName;
                        ChannelClick(this, e);
                    }
                }
                _currentChannelName = channelName;
            }
            catch (Exception err)
            {
                LogMgr.GetInstance().Error(err);
            }
        }

        private void pnlLibrary_Paint(object sender, PaintEventArgs e)
        {
            // The whole panel, taken at the first Paint, whatever part of it that Paint redraws.
            if (_boundLibrary.IsEmpty)
            {
                _boundLibrary = pnlLibrary.ClientRectangle;
            }
            Graphics g = e.Graphics;
            if (IsLibraryClick)
            {
                g.DrawImage(_btnLibraryImage[1], _boundLibrary);
            }
            else
                g.DrawImage(_btnLibraryImage[2], _boundLibrary);

        }

        private void pnlLibrary_Click(object sender, EventArgs e)
        {
            ChannelLibraryClick();
        }

        private void pnlLibrary_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // The hover image is drawn only when the library isn't chosen, so the clicked look
                // survives the pointer passing over the button.
                if (!IsLibraryClick)
                {
                    using (Graphics g = pnlLibrary.CreateGraphics()) g.DrawImage(_btnLibraryImage[0], _boundLibrary);
                }
            }
            catch (Exception err)
            {
                LogMgr.GetInstance().Error(err);
            }
        }

     

        private void pnlLibrary_MouseLeave(object sender, EventArgs e)
        {
            UnClickLibrary();
        }

        #region navigations_event
        /// <summary>
        /// All three mouse handlers route the same way. While the library is chosen, the style call
        /// is made on the tab control itself. Otherwise the unselected style is used when the tabs
        /// have focus or the history flag is clear, and the hover style only when the history flag
        /// is set and the tabs lack focus.
        /// </summary>
        private void tabControlNavigations_MouseLeave(object sender, EventArgs e)
        {
            if (!IsLibraryClick)
            {
                if (tabControlNavigations.Focused || (!IsHistoryClick))
                {
                    TabStyleByEvent._navigations_UnSelected(sender);
                }
                else
                    TabStyleByEvent._navigations_MouseLeave(sender);
            }
            else
                TabStyleByEvent._navigations_UnSelected(tabControlNavigations);
        }

        private void tabControlNavigations_Click(object sender, EventArgs e)
        {
            FlatTabControl.setFlagByButton(false);
            TabStyleByEvent._navigations_Click(sender, e);

            // The library state is cleared before the selected page is read, so the button already
            // shows its normal image when either event fires.
            ReleaseLibraryBtn();

            string channelName = tabControlNavigations.TabPages[tabControlNavigations.SelectedIndex].Name;

            // For example, clicking the home tab while ChannelHome is current raises
            // SelectChanged, and clicking it while ChannelLibrary is current raises ChannelClick.
            if (_currentChannelName == channelName)
            {
                ChannelSelectChangedEventArgs f = new ChannelSelectChangedEventArgs();
                f.ChannelName = channelName;
                if (SelectChanged != null)
                    SelectChanged(this, f);
            }
            else
            {
                if (ChannelClick != null)
                {
                    ChannelClickEventArgs f = new ChannelClickEventArgs();
                    f.ChannelName = channelName;
                    ChannelClick(this, f);
                }
            }
            _currentChannelName = channelName;
        }

        private void tabControlNavigations_MouseEnter(object sender, EventArgs e)
        {
            if (!IsLibraryClick)
            {
                if (tabControlNavigations.Focused || (!IsHistoryClick))
                {
                    TabStyleByEvent._navigations_UnSelected(sender);
                }
                else
                    TabStyleByEvent._navigations_MouseEnter(sender);
            }
            else
                TabStyleByEvent._navigations_MouseEnter(tabControlNavigations , true);
        }

        private void tabControlNavigations_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsLibraryClick)
            {
                if (tabControlNavigations.Focused || (!IsHistoryClick))
                {
                    TabStyleByEvent._navigations_UnSelected(sender, e);
                }
                else
                    TabStyleByEvent._navigations_MouseMove(sender, e);
            }
            else
                TabStyleByEvent._navigations_UnSelected(tabControlNavigations, e);
        }
        #endregion

        private void TabControlCreate()
        {
            // Layout is suspended while the properties are set, and ResumeLayout(false) resumes it
            // without forcing an immediate layout pass.
            tabControlNavigations.SuspendLayout();

            pnlTabs.Controls.Add(this.tabControlNavigations);

            tabControlNavigations.Cursor = System.Windows.Forms.Cursors.Hand;
            tabControlNavigations.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlNavigations.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tabControlNavigations.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            tabControlNavigations.ItemSize = new System.Drawing.Size(120, 34);
            tabControlNavigations.Location = new System.Drawing.Point(25, 0);
            tabControlNavigations.Margin = new System.Windows.Forms.Padding(0);
            tabControlNavigations.myBackColor = System.Drawing.SystemColors.Control;
            tabControlNavigations.Name = "tabControlNavigations";
            tabControlNavigations.Padding = new System.Drawing.Point(0, 0);
            tabControlNavigations.SelectedIndex = 0;
            tabControlNavigations.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            tabControlNavigations.TabIndex = 0;

            tabControlNavigations.MouseMove += new MouseEventHandler(tabControlNavigations_MouseMove);
            tabControlNavigations.MouseEnter += new EventHandler(tabControlNavigations_MouseEnter);
            tabControlNavigations.Click += new EventHandler(tabControlNavigations_Click);
            tabControlNavigations.MouseLeave += new EventHandler(tabControlNavigations_MouseLeave);
            tabControlNavigations.ResumeLayout(false);

            tabControlNavigations.Width = 0;

            // The right panel starts 107 pixels wider than the container, and InitTab then takes
            // 120 off it for each tab.
            pnlRightNav.Width = (pnlNavContainer.Width + 107);
        }

        /// <summary>
        /// SelectChanged reports a reselect of the current channel, and SelectControl also raises
        /// it for tab pages and null-valued channels. ChannelClick reports a click that moves to a
        /// different channel.
        /// </summary>
        public delegate void SelectChangedEventHandler(object sender, ChannelSelectChangedEventArgs e);

        public event SelectChangedEventHandler SelectChanged;

        public delegate void ChannelClickEventHandler(object sender, ChannelClickEventArgs e);

        public event ChannelClickEventHandler ChannelClick;
    }

}
