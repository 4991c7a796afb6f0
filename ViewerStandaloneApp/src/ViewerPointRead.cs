/*
 * Viewer that embeds an external point-read program in an AppBrowserControl and talks to it
 * through private window messages. StartViewer opens a PointRead history entry. StartPointRead
 * then gets the unit's resource id and looks for a downloaded folder holding book.xml. If the
 * folder is found, it starts the program with that folder, the history id and the app identifier;
 * otherwise it offers to download the resource. LeaveOut and RemoveDisplayControl post
 * WMStopPlayer and WMPostStudyRecord to the embedded window.
 */
using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;
using allatro.Common;
using System.Windows.Forms;
using System.IO;

namespace ViewerStandaloneApp
{
    /// <summary>
    /// Ids are built on WM_USER (1024), which gives 1281 and 1282; the embedded program has to use
    /// the same values.
    /// </summary>
    public static class PointReadMessage
    {
        private static int wmUser = 1024;

        public static int WMStopPlayer = wmUser + 257;
        public static int WMPostStudyRecord = wmUser + 258;
    }

    public class ViewerPointRead : ViewerStandaloneApp
    {
        private EmbedPanel _pointReadPanel;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new AppBrowserControl();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _pointReadPanel = ((AppBrowserControl)_displayControl).empBrowser;
            return _displayControl;
        }

        /// <summary>
        /// The record message is posted while the window handle is still set, since CloseWindow
        /// follows. The null check skips closing when no control exists.
        /// </summary>
        public override void RemoveDisplayControl()
        {
            PostMessage(PointReadMessage.WMPostStudyRecord);
            if (_displayControl != null) _pointReadPanel.CloseWindow();

            base.RemoveDisplayControl();
        }

        public override void StartViewer()
        {
            base.StartViewer();
            _recordType = "PointRead";
            InitHistoryModel(_recordType);
            StartPointRead();
        }

        /// <summary>
        /// Overrides the base Reload with nothing, so a reload opens no new history entry.
        /// </summary>
        public override void Reload()
        {
        }

        /// <summary>
        /// The base method closes the history entry first; then the program is told to stop playing
        /// and to post its record.
        /// </summary>
        public override void LeaveOut()
        {
            base.LeaveOut();
            PostMessage(PointReadMessage.WMStopPlayer);
            PostMessage(PointReadMessage.WMPostStudyRecord);
        }

        private void StartPointRead()
        {
            string pointReadId = _director.UserDataHandle.GetPointReadId(Constants.CurrentUnitId);

            // A unit with no resource id starts nothing and shows no prompt.
            if (string.IsNullOrEmpty(pointReadId)) { return; }
            string pointReadFolder = ResourceExist(pointReadId);

            if (!string.IsNullOrEmpty(pointReadFolder))
            {
                // Does nothing if the panel has not been created or a program is already embedded.
                if (_pointReadPanel == null || _pointReadPanel.IsStarted) return;

                string pointReadAppPath = _director.ConfigMan.GetStringByKey("viewPointReadExe", "client");
                // The arguments are space-separated: folder name, a literal 0, history id and app
                // identifier, for example Book1 0 55 App.
                _pointReadPanel.StartExe(pointReadAppPath, string.Format("{0} {1} {2} {3}", pointReadFolder, 0, _historyId, Constants.AppIdentifier), false); 
            }
            else
            {
                // If the user agrees, the download command is invoked and StartPointRead runs
                // again. The prompt repeats while the folder is still missing, and a refusal
                // unloads the viewer.
                if (CommHandler.CallConfirmBox("资源未找到，确定下载吗？", "提示", _director))
                {
                    CallResDownload(pointReadId);
                    StartPointRead();
                }
                else
                {
                    UnloadViewer();
                }
            }
        }

        /// <summary>
        /// Returns the name of the folder that holds the first book.xml found anywhere under the
        /// resource's directory, or an empty string. For example, R1\sub\book.xml gives sub, and a
        /// book.xml directly in R1 gives R1.
        /// </summary>
        private string ResourceExist(string resId)
        {
            string folderName = string.Empty;
            string bookRootPath = Path.Combine(Application.StartupPath, @"PointRead\bin\resource\books\英语");
            string resIdPath = Path.Combine(bookRootPath, resId);

            if (Directory.Exists(resIdPath))
            {
                string[] bookFiles = Directory.GetFiles(resIdPath,"book.xml",SearchOption.AllDirectories);
                if (bookFiles.Length > 0)
                {
                    folderName = new FileInfo(bookFiles[0]).Directory.Name;
                }
            }

            return folderName;
        }

        /// <summary>
        /// Asks the shell's ShowDownload method, through the director, to fetch the zip into
        /// PointRead\resdownload, with the books folder as its third argument. The id is appended
        /// directly, so the configured address must end with its own separator.
        /// </summary>
        private void CallResDownload(string resId)
        {
            string resUrl = _director.ConfigMan.GetStringByKey("pointReadResUri", "host") + resId + ".zip";
            string saveFile = Path.Combine(Application.StartupPath, string.Format("PointRead\\resdownload\\{0}.zip", resId));
            string saveFolder = Path.Combine(Application.StartupPath, @"PointRead\bin\resource\books\英语"); 
            CommandModel commandModel = new CommandModel()
            {
                Target = _director.Shell.Name,
                InvokeMethod = "ShowDownload",
                InvokeArgs = new object[]{resUrl,saveFile,saveFolder}
            };

            _director.InvokeCommand(commandModel);
        }

        /// <summary>
        /// 向内嵌窗口发送消息
        /// </summary>
        /// <param name="message">要发送的消息</param>
        private void PostMessage(int message)
        {
            // Sends nothing when no window was embedded, for example after StartPointRead returned
            // early or the window lookup failed.
            if (_pointReadPanel != null && _pointReadPanel.AppWinHandle != IntPtr.Zero)
                DllImporter.PostMessage(_pointReadPanel.AppWinHandle, message, 0, 0); 
        }
    }
}
