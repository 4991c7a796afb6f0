/*
 * Hosts a set of viewers inside one display control, builds a button for each visible viewer and
 * loads a web index page for the current unit. CreateDisplayControl must run before StartChannel,
 * which casts _displayControl and subscribes to the browser taken from it. Constants.CurrentUnitId
 * carries the unit between calls, and Reload compares it with _currentUnit to decide whether to
 * unload every viewer and rebuild the navigation and button states through InitLessionStudy.
 * Credit, feed and record methods pass their data on to the director's UserDataHandle.
 */
namespace ChannelWeb
{
    using global::ChannelWeb.Controls;
    using allatro.Common;
    using g2.Definitions;
    using log4net;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class ChannelLessionStudy : ChannelWeb
    {
        /// <summary>
        /// The same object as _displayControl under its concrete type; it stays null until
        /// StartChannel assigns it, so the viewer and navigation methods need StartChannel to have
        /// run.
        /// </summary>
        private HuDongClassControl _studyControl;
        private WebBrowser _lessionStudyBrowser;
        private string _lessionStudyUri = string.Empty;
        /// <summary>
        /// Unit id the viewers were last set up for; UnloadAllViewer empties it, so the next Reload
        /// sets up again unless CurrentUnitId is also empty.
        /// </summary>
        private string _currentUnit = string.Empty;
        private IViewer _currentViewer;
        private string _themeName;
        /// <summary>
        /// Read from configuration in StartChannel and written into Constants.CurrentUnitId
        /// whenever CheckDemoUser returns false.
        /// </summary>
        private string _defaultUnitId = "";

        public override UserControl CreateDisplayControl()
        {
            this._displayControl = new HuDongClassControl();
            this._displayControl.Name = this._channelName;
            this._displayControl.Text = this._displayName;
            this._displayControl.Dock = DockStyle.Fill;
            // The browser comes from the control's wbsBookCover; StartChannel hooks Navigating on
            // it and RefreshIndexPage loads the unit page into it.
            this._lessionStudyBrowser = ((HuDongClassControl)this._displayControl).wbsBookCover;
            return this._displayControl;
        }

        private void _lessionStudyBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Navigation goes ahead only when CheckCallClientCommand returns false for the target
            // URL; a true result cancels it.
            e.Cancel = base.CheckCallClientCommand((WebBrowser)sender, e.Url.ToString());
        }

        private void _studyControl_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Index 0 opens the library for the grade alone with a null publisher and index 1 adds
            // the publisher; any other index is ignored. Both read Constants.CurrentUnitModel,
            // which InitLessionStudy fills.
            switch (e.Index)
            {
                case 0:
                    this.GotoDetailLibrary(Constants.CurrentUnitModel.GradeId, null);
                    return;

                case 1:
                    this.GotoDetailLibrary(Constants.CurrentUnitModel.GradeId, Constants.CurrentUnitModel.PublishId);
                    return;
            }
        }

        public void AddCredit(string creditType)
        {
            UserCreditModel model = new UserCreditModel();
            model.UserName = Constants.UserName;
            model.CreditType = creditType;
            this._director.UserDataHandle.PostUserCreditAsyn(model);
        }

        public void AddFeed(string strDynamic, string moduleType)
        {
            UserDynamicModel model = new UserDynamicModel();
            model.UserName = Constants.UserName;
            model.ModuleType = moduleType;
            model.Dynamic = strDynamic;
            this._director.UserDataHandle.PostUserDynamic(model);
        }

        private void ChangeViewer(string viewerName)
        {
            Control[] controlArray;
            // Controls are found by Name, so each viewer's display control has to be named after
            // its viewer key.
            if (this._currentViewer != null)
            {
                controlArray = this._studyControl.pnlMain.Controls.Find(this._currentViewer.Name, true);
                if (controlArray.Length > 0)
                {
                    // Choosing the viewer already shown only makes it visible again, with no
                    // Reload.
                    if (this._currentViewer.Name == viewerName)
                    {
                        this._currentViewer.DisplayControl.Visible = true;
                        return;
                    }
                    this._currentViewer.LeaveOut();
                    if (this._currentViewer.ChangeType == ViewerChangeType.Unload)
                    {
                        this._currentViewer.UnloadViewer();
                    }
                }
            }
            // An existing control is reused after Reload; otherwise a new one is created, docked,
            // added to pnlMain and started, the same steps StartChannel uses for the default
            // viewer.
            controlArray = this._studyControl.pnlMain.Controls.Find(viewerName, true);
            IViewer viewer = this._director.Viewers[viewerName];
            if (controlArray.Length > 0)
            {
                viewer.Reload();
                controlArray[0].Visible = true;
                controlArray[0].BringToFront();
            }
            else
            {
                UserControl displayControl = viewer.CreateDisplayControl();
                displayControl.Dock = DockStyle.Fill;
                this._studyControl.pnlMain.Controls.Add(displayControl);
                displayControl.BringToFront();
                viewer.StartViewer();
            }
            this._currentViewer = viewer;
        }

        public void UnloadAllViewer()
        {
            this._currentViewer = null;
            this._currentUnit = string.Empty;
            // Loading about:blank clears the unit page so nothing of the old unit stays on screen
            // while the viewers unload.
            if (this._lessionStudyBrowser != null)
            {
                this._lessionStudyBrowser.Navigate("about:blank");
            }
            foreach (KeyValuePair<string, IViewer> pair in base.Viewers)
            {
                if (pair.Value != null)
                {
                    pair.Value.UnloadViewer();
                }
            }
        }

        private void DisableAllViewerBtn()
        {
            foreach (KeyValuePair<string, IViewer> pair in base.Viewers)
            {
                this.DisableViewerBtn(pair.Key);
            }
        }

        private void DisableViewerBtn(string viewerName)
        {
            if (this._viewers.ContainsKey(viewerName))
            {
                // Buttons are found by the "btn" + key name that StartChannel gives them. The
                // click handler sits on the button's pnlFeaturePic child, so removing it here
                // makes clicks on the picture do nothing.
                Control[] controlArray = this._displayControl.Controls.Find("btn" + viewerName, true);
                if (controlArray.Length > 0)
                {
                    HudongClassButton button = (HudongClassButton)controlArray[0];
                    button.Enabled = false;
                    Control control = button.Controls.Find("pnlFeaturePic", true)[0];
                    control.Click -= new EventHandler(this.viewButton_Click);
                }
            }
        }

        private void EnableViewerBtn(string viewerName)
        {
            if (this._viewers.ContainsKey(viewerName))
            {
                Control[] controlArray = this._displayControl.Controls.Find("btn" + viewerName, true);
                if (controlArray.Length > 0)
                {
                    HudongClassButton button = (HudongClassButton)controlArray[0];
                    button.Enabled = true;
                    Control control = button.Controls.Find("pnlFeaturePic", true)[0];
                    // Removing before adding keeps exactly one handler attached even though
                    // InitLessionStudy enables buttons again on every unit change.
                    control.Click -= new EventHandler(this.viewButton_Click);
                    control.Click += new EventHandler(this.viewButton_Click);
                }
            }
        }

        private void GotoDetailLibrary(string gradeId, string pubId)
        {
            // The request goes to another channel as a command that the director routes by target
            // and method name, with grade and publisher as arguments.
            CommandModel command = new CommandModel
            {
                Target = "ChannelLibrary",
                InvokeMethod = "GotoDetailLibrary",
                InvokeArgs = new object[] { gradeId, pubId }
            };
            base._director.InvokeCommand(command);
        }

        public void GotoDetailStudy(string unitId, string viewName)
        {
            // A null or empty unitId leaves the current unit unchanged, and the channel is still
            // selected and the named viewer shown.
            if (!string.IsNullOrEmpty(unitId))
            {
                Constants.CurrentUnitId = unitId;
            }
            this.CallShellCommand("SelectChannel", new string[] { this._channelName });
            this.ChangeViewer(viewName);
        }

        public void GotoLessionStudy(string unitId)
        {
            // Trim makes a whitespace-only id count as empty here, so the current unit is kept.
            if (!string.IsNullOrEmpty(unitId.Trim()))
            {
                Constants.CurrentUnitId = unitId;
            }
            this.CallShellCommand("SelectChannel", new string[] { this._channelName });
        }

        public void GotoPointRead(string unitId, string resId)
        {
            // Forwards to GotoLessionStudy with the unit id, so the channel opens on its index
            // page for that unit.
            this.GotoLessionStudy(unitId);
        }

        private void HideAllViewer()
        {
            foreach (KeyValuePair<string, IViewer> pair in base.Viewers)
            {
                if ((pair.Value != null) && (pair.Value.DisplayControl != null))
                {
                    pair.Value.DisplayControl.Visible = false;
                }
            }
        }

        private void InitLessionStudy(string unitId)
        {
            // With an empty id nothing is fetched and the buttons keep whatever state the previous
            // unit left them in.
            if (!string.IsNullOrEmpty(unitId))
            {
                UnitDetail detail = this._director.UserDataHandle.GetUnitDetail(unitId);
                List<string> list = new List<string>();
                // The navigation bar shows grade, publisher and unit names in that order.
                list.Add(detail.GradeName);
                list.Add(detail.PubName);
                list.Add(detail.UnitName);
                this._studyControl.NavigtionItems = list;
                Constants.CurrentUnitId = unitId;
                Constants.CurrentUnitModel = detail;
                // Each resource-backed viewer button is enabled only when the unit's matching
                // resource string is non-empty; word study is enabled for every unit.
                if (string.IsNullOrEmpty(detail.DianDuRes))
                {
                    this.DisableViewerBtn("ViewerPointRead");
                }
                else
                {
                    this.EnableViewerBtn("ViewerPointRead");
                }
                if (string.IsNullOrEmpty(detail.ListenTestRes))
                {
                    this.DisableViewerBtn("ViewerListenTest");
                }
                else
                {
                    this.EnableViewerBtn("ViewerListenTest");
                }
                if (string.IsNullOrEmpty(detail.ReadAssistRes))
                {
                    this.DisableViewerBtn("ViewerReadAssist");
                }
                else
                {
                    this.EnableViewerBtn("ViewerReadAssist");
                }
                if (string.IsNullOrEmpty(detail.SpeakTestRes))
                {
                    this.DisableViewerBtn("ViewerSpeakTest");
                }
                else
                {
                    this.EnableViewerBtn("ViewerSpeakTest");
                }
                if (string.IsNullOrEmpty(detail.SituDlgRes))
                {
                    this.DisableViewerBtn("ViewerSituDlg");
                }
                else
                {
                    this.EnableViewerBtn("ViewerSituDlg");
                }
                this.EnableViewerBtn("ViewerWordStudy");
            }
        }

        public override void LeaveOut()
        {
            foreach (KeyValuePair<string, IViewer> pair in base.Viewers)
            {
                if (pair.Value != null)
                {
                    pair.Value.LeaveOut();
                }
            }
        }

        public override void Reload()
        {
            base.Reload();
            // The demo check runs before the comparison so that a reset to the default unit counts
            // as a unit change.
            if (!CheckDemoUser())
            {
                Constants.CurrentUnitId = _defaultUnitId;
            }

            // Example: _currentUnit "u1" and CurrentUnitId "u2" unload every viewer and set up for
            // "u2"; with both "u1" the viewers are kept and only hidden below.
            if (Constants.CurrentUnitId != this._currentUnit)
            {
                this.UnloadAllViewer();
                this._currentViewer = null;
                this._currentUnit = Constants.CurrentUnitId;
                this.InitLessionStudy(Constants.CurrentUnitId);
            }
            if (this._currentViewer != null)
            {
                // The current viewer gets LeaveOut before it is hidden, then every viewer is
                // hidden and the index page is reloaded for the current unit.
                this._currentViewer.LeaveOut();
                if (this._currentViewer.DisplayControl != null)
                {
                    this._currentViewer.DisplayControl.Visible = false;
                }
            }
            this.HideAllViewer();
            this.RefreshIndexPage();
            this.CallShellCommand("UserInteract", new object[] { UserInteractiveType.AchievementReview.ToString() });
        }

        public void RefreshIndexPage()
        {
            if (this._lessionStudyBrowser != null)
            {
                // The page address is read from configuration on each refresh rather than cached
                // from StartChannel.
                this._lessionStudyUri = base._director.ConfigMan.GetStringByKey("lessionStudyPage", "host");
                // Random.Next(10000, 99999) gives a five-digit number from 10000 to 99998, so
                // repeated refreshes for one unit usually request different URLs, e.g.
                // "...?unitID=u2&randid=48213".
                this._lessionStudyBrowser.Navigate(string.Format("{0}?unitID={1}&randid={2}", this._lessionStudyUri, Constants.CurrentUnitId, this.randUtil.Next(10000, 99999)));
            }
        }

        public override void StartChannel()
        {
            this._defaultUnitId = _director.ConfigMan.GetStringByKey("defaultUnitID", "appData");
            this._studyControl = (HuDongClassControl)this._displayControl;
            // The panel is 100 px per registered viewer, hidden ones included, while buttons are
            // placed 80 px apart; with 5 viewers it is 500 px wide and buttons sit at x 0, 80,
            // 160, 240, 320.
            this._studyControl.pnlIcons.Size = new Size(100 * this._viewers.Count, this._studyControl.pnlTop.Height);
            // The theme name is read by reflection, so the control must already be on a form that
            // has a ThemeName property.
            this._themeName = this._studyControl.ParentForm.GetType().GetProperty("ThemeName").GetValue(this._studyControl.ParentForm, null).ToString();
            this._studyControl.BackgroundImage = new ThemeEngine(this._studyControl, this._themeName).GetHudongControlImg()[0];
            int x = 0;
            int y = 2;
            foreach (KeyValuePair<string, IViewer> pair in base._viewers)
            {
                // Buttons start with no click handler attached; InitLessionStudy or a later
                // EnableViewerBtn attaches one.
                if (pair.Value.Visible)
                {
                    HudongClassButton control = new HudongClassButton(this._themeName);
                    control.Location = new Point(x, y);
                    control.Name = string.Format("btn{0}", pair.Key);
                    control.DisplayText = pair.Value.DisplayName;
                    control.Tag = pair.Key;
                    control.Anchor = AnchorStyles.Left;
                    this._studyControl.pnlIcons.Controls.Add(control);
                    x += 80;
                }
            }
            // The default viewer, when configured, is created and started at once and becomes the
            // current viewer.
            if (!string.IsNullOrEmpty(this._defaultShowViewer))
            {
                IViewer viewer = base._director.Viewers[this._defaultShowViewer];
                UserControl displayControl = viewer.CreateDisplayControl();
                displayControl.Dock = DockStyle.Fill;
                this._studyControl.pnlMain.Controls.Add(displayControl);
                displayControl.BringToFront();
                viewer.StartViewer();
                this._currentViewer = viewer;
            }
            // The unit is settled before RefreshIndexPage and InitLessionStudy so both use the
            // same id.
            if (!CheckDemoUser())
            {
                Constants.CurrentUnitId = _defaultUnitId;
            }
            this._studyControl.ItemClick += new HuDongClassControl.ItemClickEvent(this._studyControl_ItemClick);
            this._lessionStudyBrowser.Navigating += new WebBrowserNavigatingEventHandler(this._lessionStudyBrowser_Navigating);
            this.RefreshIndexPage();
            this.InitLessionStudy(Constants.CurrentUnitId);
            // Recording the unit set up here keeps the first Reload from unloading and rebuilding
            // again unless the unit has since changed.
            this._currentUnit = Constants.CurrentUnitId;
            this.CallShellCommand("UserInteract", new object[] { UserInteractiveType.AchievementReview.ToString() });
        }

        private void viewButton_Click(object sender, EventArgs e)
        {
            // The clicked control's Tag must hold the viewer key; it is passed to ChangeViewer
            // unchanged.
            string viewerName = ((Control)sender).Tag.ToString();
            this.ChangeViewer(viewerName);
        }

        public void UploadUserRecord(string historyId, double score, string pathJson, string moduleType)
        {
            UserFileModel model = new UserFileModel();
            model.FileType = "UserRecord";
            model.ModualType = moduleType;
            model.Score = score;
            model.HistoryId = historyId;
            model.UserName = Constants.UserName;
            // pathJson must be a JSON array of folder paths; each folder is uploaded separately
            // with the same model, whose FileItems is replaced on each pass.
            string[] strArray = JsonConvert.DeserializeObject<string[]>(pathJson);
            foreach (string path in strArray)
            {
                DirectoryInfo folder = new DirectoryInfo(path);
                // GetFiles lists every file in all subfolders and throws if the folder does not
                // exist; folders with no files are skipped without an upload.
                FileInfo[] files = folder.GetFiles("*.*", SearchOption.AllDirectories);
                Dictionary<string, FileItem> dictionary = new Dictionary<string, FileItem>();
                if (files.Length > 0)
                {
                    foreach (FileInfo info in files)
                    {
                        FileItem item = new FileItem(info);
                        // Keyed by the path under the folder, so like-named files in subfolders are all sent.
                        dictionary.Add(info.FullName.Substring(folder.FullName.Length).TrimStart(Path.DirectorySeparatorChar), item);
                    }
                    model.FileItems = dictionary;
                    this._director.UserDataHandle.UploadUserRecord(model);
                }
            }
        }

        /// <summary>
        /// Created with the instance, so RefreshIndexPage can use it from the first call.
        /// </summary>
        private Random randUtil = new Random();
    }
}
