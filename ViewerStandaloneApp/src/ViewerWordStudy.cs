/*
 * Viewer that starts the configured word-study program inside a CenterAppBrowser panel.
 * StartViewer reads the program path and opens a WordStudy history entry. It then starts the
 * program with a pipe-separated user and unit string, the product title without spaces, the
 * literal false, the panel's window handle and the history id. Because embedSelf is true, the
 * panel does not look up or reparent the window itself. Reload does nothing, and
 * RemoveDisplayControl closes the program before the control is disposed.
 */
using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;

namespace ViewerStandaloneApp
{
    public class ViewerWordStudy:ViewerStandaloneApp
    {
        private EmbedPanel _wordStudyPanel;
        private string _wordStudyExe;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new CenterAppBrowser();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _wordStudyPanel = ((CenterAppBrowser)_displayControl).empBrowser;

            return _displayControl;
        }

        public override void RemoveDisplayControl()
        {
            if (_displayControl!=null)
                _wordStudyPanel.CloseWindow();

            base.RemoveDisplayControl();
        }

        public override void StartViewer()
        {
            base.StartViewer();

            _wordStudyExe = _director.ConfigMan.GetStringByKey("viewWordStudyExe", "client");
            _recordType = "WordStudy";
            InitHistoryModel(_recordType);
            StartWordStudy();
        }

        public override void Reload()
        {
        }

        private void StartWordStudy()
        {
            string extraStr = GetExtraStr();
            // Reads _userHistoryModel, so InitHistoryModel must have run first. The arguments are
            // space-separated, for example user1|Book1|Pub|U1|Unit1|G3 Title false 1234 55.
            string arguments = string.Format("{0} {1} {2} {3} {4}", extraStr, Constants.ProductTitle.Replace(" ",""), "false", _wordStudyPanel.Handle, _userHistoryModel.HistoryId);
            _wordStudyPanel.StartExe(_wordStudyExe, arguments, true);
        }

        /// <summary>
        /// An empty user name becomes the demo user name, and spaces are removed so that the result
        /// stays one argument.
        /// </summary>
        private string GetExtraStr()
        {
            string extraStr = "{0}|{1}|{2}|{3}|{4}|{5}";
            return string.Format(extraStr, 
                !string.IsNullOrEmpty(Constants.UserName)?Constants.UserName : Constants.DemoUserName,
                Constants.CurrentUnitModel.BookName,
                Constants.CurrentUnitModel.PubName,
                Constants.CurrentUnitModel.UnitID,
                Constants.CurrentUnitModel.UnitName,
                Constants.CurrentUnitModel.GradeName).Replace(" ","");
        }
    }
}
