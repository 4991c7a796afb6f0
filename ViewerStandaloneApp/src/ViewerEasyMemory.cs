/*
 * Viewer that shows a CenterAppBrowser and starts the configured easy-memory program in its panel.
 * StartViewer opens a WordStudy history entry and reads the program path from configuration. It
 * then passes the program a pipe-separated user and unit string, the product title and the panel's
 * window handle. Because embedSelf is true, the panel does not look up or reparent the program's
 * window. RemoveDisplayControl closes the program before the control is disposed, and both methods
 * expect CreateDisplayControl to have set _easyMemoryPanel first.
 */
using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;

namespace ViewerStandaloneApp
{
    public class ViewerEasyMemory:ViewerStandaloneApp
    {
        private EmbedPanel _easyMemoryPanel;
        private string _easyMemoryExe;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new CenterAppBrowser();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _easyMemoryPanel = ((CenterAppBrowser)_displayControl).empBrowser;

            return _displayControl;
        }

        public override void RemoveDisplayControl()
        {
            _easyMemoryPanel.CloseWindow();

            base.RemoveDisplayControl();
        }

        public override void StartViewer()
        {
            base.StartViewer();
            _recordType = "WordStudy";
            InitHistoryModel(_recordType);
            _easyMemoryExe = _director.ConfigMan.GetStringByKey("viewEasyMemoryExe", "client");
            StartEasyMemory();
        }

        private void StartEasyMemory()
        {
            string extraStr = GetExtraStr();
            string arguments = string.Format("{0} {1} {2}", extraStr, Constants.ProductTitle, _easyMemoryPanel.Handle);
            _easyMemoryPanel.StartExe(_easyMemoryExe, arguments, true);
        }

        private string GetExtraStr()
        {
            string extraStr = "{0}|{1}|{2}|{3}|{4}|{5}";
            // Spaces are removed from the joined string so that it stays one argument. For
            // example, user1, Book One, Pub A, U1, Unit 1 and G3 give
            // user1|BookOne|PubA|U1|Unit1|G3.
            return string.Format(extraStr, 
                Constants.UserName,
                Constants.CurrentUnitModel.BookName,
                Constants.CurrentUnitModel.PubName,
                Constants.CurrentUnitModel.UnitID,
                Constants.CurrentUnitModel.UnitName,
                Constants.CurrentUnitModel.GradeName).Replace(" ","");
        }
    }
}
