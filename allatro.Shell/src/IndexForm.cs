/*
 * Main window of the shell. InitializeComponent lays out the panels first. The constructor then
 * creates the Director with this form and adds the channel bar and the window buttons. Both
 * channel click and selection change lead to ShowChannel, which keeps one display control per
 * channel in ChannelContent, found by name. It hides the previous channel's control, shows the
 * next one's, and creates a control only on first visit. OnLoad hands the kernel this window's
 * handle and opens the first tab's channel. From then on WndProc passes every window message to
 * the kernel handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;

namespace allatro.Shell
{
    /// <summary>
    /// The main window: the title panel with the window buttons, the channel tab bar, and the
    /// channels' display controls. Channels and viewers reach it by name through the Director
    /// (SelectChannel, UserInteract, ShowDownload).
    /// </summary>
    public class IndexForm : Form
    {
        private Panel OutBorder_Panel;
        private Panel TopLogoPanel;
        private Panel ContentPanel;
        private Panel pnlTabs;
        private Panel snsBrowser;
        private Panel ChannelContent;
        private Label lblAboutUs;
        private MinMaxImgBtn _minMaxImgBtn;
        private ChannelControl _channelControl;
        private IDirector _director;
        private IChannel _currentChannel;

        public IndexForm()
        {
            InitializeComponent();
            _director = new allatro.Director.Director(this);
            _channelControl = new ChannelControl(ThemeName);
            _channelControl.Dock = DockStyle.Fill;
            // Clicking the channel already shown also comes through here, and ShowChannel then
            // reloads it.
            _channelControl.ChannelClick += (sender, e) => ShowChannel(e.ChannelName);
            _channelControl.SelectChanged += (sender, e) => ShowChannel(e.ChannelName);
            pnlTabs.Controls.Add(_channelControl);
            _minMaxImgBtn = new MinMaxImgBtn(ThemeName);
            _minMaxImgBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Anchored top-right, 4 pixels down, so it stays at the panel's right edge when the
            // window is resized.
            _minMaxImgBtn.Location = new Point(TopLogoPanel.Width - _minMaxImgBtn.Width, 4);
            TopLogoPanel.Controls.Add(_minMaxImgBtn);
            _minMaxImgBtn.ControlsEventBind();
        }

        public string ThemeName
        {
            // Always the engine's default theme; the channel bar and window buttons are built with
            // it.
            get { return ThemeEngine.DefaultTheme; }
        }

        /// <summary>
        /// Shows the channel as its tab or button would.
        /// </summary>
        public void SelectChannel(string channelName)
        {
            _channelControl.SelectControl(channelName);
        }

        /// <summary>
        /// A reaction asked for by a channel or viewer; type is a UserInteractiveType name.
        /// </summary>
        public void UserInteract(string type)
        {
            // The interaction is only logged; this method does nothing else with it.
            UserInteractiveType interaction = CommHandler.StrToEnum<UserInteractiveType>(type);
            LogMgr.GetInstance().Info("UserInteract: " + interaction);
        }

        /// <summary>
        /// Downloads url to saveFile in a modal progress window, then unzips it into saveFolder;
        /// returns when that is done.
        /// </summary>
        public void ShowDownload(string url, string saveFile, string saveFolder)
        {
            // Backslashes become the platform separator, so a caller's "data\pkg.zip" becomes
            // "data/pkg.zip" on Linux.
            saveFile = saveFile.Replace('\\', Path.DirectorySeparatorChar);
            saveFolder = saveFolder.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(saveFile));
            // Set by the completion handler and checked after the dialog closes. Download and
            // unzip errors are therefore logged rather than thrown to the caller.
            Exception failure = null;
            using (Form dialog = new Form())
            using (WebClient client = new WebClient())
            {
                ProgressUtil progress = new ProgressUtil(ProgressBarType.DualProgressBar) { Dock = DockStyle.Fill };
                dialog.Text = "下载";
                dialog.ClientSize = new Size(300, 24);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.Controls.Add(progress);
                // The download is started on the UI thread in the Shown handler, so WebClient
                // raises these events back on that thread and the bar can be set directly.
                client.DownloadProgressChanged += (sender, e) => progress.DualProgressBar.Value = e.ProgressPercentage;
                client.DownloadFileCompleted += (sender, e) =>
                {
                    try
                    {
                        if (e.Error != null) throw e.Error;
                        progress.DualProgressBar.Value = 100;
                        using (ZipArchive zip = ZipFile.OpenRead(saveFile))
                        {
                            foreach (ZipArchiveEntry entry in zip.Entries)
                            {
                                // An entry such as "img/" has an empty Name, so only its folder is
                                // created. "img/a.png" is extracted and replaces any existing
                                // file.
                                string target = Path.Combine(saveFolder, entry.FullName);
                                Directory.CreateDirectory(Path.GetDirectoryName(target));
                                if (entry.Name.Length > 0) entry.ExtractToFile(target, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    // Closing the dialog ends ShowDialog, so ShowDownload returns only after the
                    // download and unzip have finished or failed.
                    dialog.Close();
                };
                // Starting the download in Shown puts the dialog on screen first, so Close cannot
                // run before ShowDialog.
                dialog.Shown += (sender, e) => client.DownloadFileAsync(new Uri(url), saveFile);
                dialog.ShowDialog(this);
            }
            if (failure != null)
            {
                LogMgr.GetInstance().Error("Error: IndexForm.ShowDownload " + url, failure);
            }
        }

        /// <summary>
        /// Names not in the Director's channels are ignored. Controls.Find matches Control.Name, so
        /// each display control must carry its channel's name for later hiding and showing to find
        /// it.
        /// </summary>
        private void ShowChannel(string channelName)
        {
            IChannel channel;
            if (!_director.Channels.TryGetValue(channelName, out channel)) return;
            if (channel == _currentChannel)
            {
                // Choosing the channel already shown reloads it instead of switching.
                channel.Reload();
                return;
            }
            if (_currentChannel != null)
            {
                _currentChannel.LeaveOut();
                Control[] left = ChannelContent.Controls.Find(_currentChannel.Name, false);
                if (left.Length > 0) left[0].Visible = false;
            }
            _currentChannel = channel;
            Control[] shown = ChannelContent.Controls.Find(channelName, false);
            if (shown.Length > 0)
            {
                shown[0].Visible = true;
                shown[0].BringToFront();
                // A channel seen before gets Reload. StartChannel runs only when its control is
                // first created.
                channel.Reload();
                return;
            }
            UserControl display = channel.CreateDisplayControl();
            // A channel without a display control leaves nothing for Find to match. It is started
            // again each time it is shown.
            if (display != null)
            {
                display.Dock = DockStyle.Fill;
                ChannelContent.Controls.Add(display);
                display.BringToFront();
            }
            channel.StartChannel();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The kernel gets this window's handle, the same window whose WndProc forwards
            // messages to it.
            _director.KernelHandler.Initialize(Handle, _director.ConfigMan.GetStringByKey("userDataHandler", "host"));
            // Searches all nested controls for the tab bar by name. The first tab page's Name is
            // the channel opened at start.
            TabControl tabs = Controls.Find("tabControlNavigations", true)[0] as TabControl;
            ShowChannel(tabs.TabPages[0].Name);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            using (MsgBox box = new MsgBox(ThemeName))
            {
                // Any answer other than OK cancels closing. Only a confirmed close sends LeaveOut
                // to the current channel.
                e.Cancel = box.ShowDialog(this) != DialogResult.OK;
            }
            if (!e.Cancel && _currentChannel != null) _currentChannel.LeaveOut();
            base.OnFormClosing(e);
        }

        protected override void WndProc(ref Message m)
        {
            // _director is null until the constructor assigns it; messages before then skip the
            // kernel and get only default handling.
            if (_director != null) _director.KernelHandler.HandleKernelMessage(m);
            base.WndProc(ref m);
        }

        private void lblAboutUs_Click(object sender, EventArgs e)
        {
            using (AboutUs about = new AboutUs())
            {
                // Modal, so the main window is blocked until the About box is closed.
                about.ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.OutBorder_Panel = new Panel();
            this.TopLogoPanel = new Panel();
            this.ContentPanel = new Panel();
            this.pnlTabs = new Panel();
            this.snsBrowser = new Panel();
            this.ChannelContent = new Panel();
            this.lblAboutUs = new Label();
            this.SuspendLayout();
            // lblAboutUs
            this.lblAboutUs.AutoSize = true;
            this.lblAboutUs.Cursor = Cursors.Hand;
            this.lblAboutUs.Location = new Point(12, 12);
            this.lblAboutUs.Name = "lblAboutUs";
            this.lblAboutUs.Text = "关于我们";
            this.lblAboutUs.Click += new EventHandler(this.lblAboutUs_Click);
            // TopLogoPanel
            this.TopLogoPanel.BackColor = Color.White;
            this.TopLogoPanel.Controls.Add(this.lblAboutUs);
            this.TopLogoPanel.Dock = DockStyle.Top;
            this.TopLogoPanel.Name = "TopLogoPanel";
            this.TopLogoPanel.Size = new Size(1000, 40);
            // pnlTabs
            this.pnlTabs.Dock = DockStyle.Top;
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new Size(1000, 41);
            // snsBrowser
            this.snsBrowser.Dock = DockStyle.Right;
            this.snsBrowser.Name = "snsBrowser";
            this.snsBrowser.Size = new Size(0, 600);
            // ChannelContent
            this.ChannelContent.Dock = DockStyle.Fill;
            this.ChannelContent.Name = "ChannelContent";
            // ContentPanel
            this.ContentPanel.Controls.Add(this.ChannelContent);
            this.ContentPanel.Controls.Add(this.snsBrowser);
            this.ContentPanel.Controls.Add(this.pnlTabs);
            this.ContentPanel.Dock = DockStyle.Fill;
            this.ContentPanel.Name = "ContentPanel";
            // OutBorder_Panel
            this.OutBorder_Panel.Controls.Add(this.ContentPanel);
            this.OutBorder_Panel.Controls.Add(this.TopLogoPanel);
            this.OutBorder_Panel.Dock = DockStyle.Fill;
            this.OutBorder_Panel.Name = "OutBorder_Panel";
            // IndexForm
            this.ClientSize = new Size(1000, 680);
            this.Controls.Add(this.OutBorder_Panel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "IndexForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "allatro";
            this.ResumeLayout(false);
        }
    }
}
