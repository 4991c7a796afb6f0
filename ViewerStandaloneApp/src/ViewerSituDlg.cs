/*
 * Viewer that opens a SituDlg history entry and navigates a WebBrowserControl to the page
 * configured as situDlgPage.
 */
using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;
using allatro.Common;
using System.Windows.Forms;

namespace ViewerStandaloneApp
{
    public class ViewerSituDlg:ViewerStandaloneApp
    {
        private WebBrowser _situDlgWebBrowser;
        private string _situDlgUri;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new WebBrowserControl();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _situDlgWebBrowser = ((WebBrowserControl)_displayControl).wbsBrowser;

            return _displayControl;
        }

        public override void StartViewer()
        {
            base.StartViewer();
            _recordType = "SituDlg";
            InitHistoryModel(_recordType);
            _situDlgUri = _director.ConfigMan.GetStringByKey("situDlgPage", "host");
            // Every @unitid in the configured address becomes the current unit id, and the history
            // id is added as a query. For example, P/@unitid/ with unit 7 and history 9 gives
            // P/7/?historyid=9.
            _situDlgUri = string.Format("{0}?historyid={1}", _situDlgUri.Replace("@unitid", Constants.CurrentUnitId), _historyId);
            _situDlgWebBrowser.Navigate(_situDlgUri);
        }
    }
}
