/*
 * Shows a read-assist page in an embedded web browser. CreateDisplayControl must run before
 * StartViewer, because it creates the browser that StartViewer navigates. It also routes every
 * navigation through CheckCallClientCommand. StartViewer opens the configured page with the first
 * resource code and the history id.
 */
using System;
using System.Windows.Forms;
using ViewerStandaloneApp.Controls;
using g2.Definitions;

namespace ViewerStandaloneApp
{
    public class ViewerReadAssist: ViewerStandaloneApp
    {
        private WebBrowser _readAssistWebBrowser;
        private String _readAssistUri;

        public override UserControl CreateDisplayControl()
        {
            _displayControl = new WebBrowserControl();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _readAssistWebBrowser = ((WebBrowserControl) _displayControl).wbsBrowser;
            _readAssistWebBrowser.Navigating += readAssistWebBrowser_Navigating;
            return _displayControl;
        }

        private void readAssistWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // When CheckCallClientCommand returns true, the browser does not load the URL.
            e.Cancel = CheckCallClientCommand(_readAssistWebBrowser, e.Url.ToString());
        }

        public override void StartViewer()
        {
            base.StartViewer();
            String readAssistResources = Constants.CurrentUnitModel.ReadAssistRes;
            // RemoveEmptyEntries makes an empty or comma-only list yield no codes, so no page
            // loads. For "A1,B2", only A1 is used.
            string[] codeReadAssists = readAssistResources.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
            if (codeReadAssists.Length > 0)
            {
                _recordType = "ReadAssist";
                InitHistoryModel(_recordType);
                _readAssistUri = _director.ConfigMan.GetStringByKey("readAssistPage", "host");
                // For codes "A1,B2" this builds "<host>?op=history&id=A1&historyid=<_historyId>".
                _readAssistUri = string.Format("{0}?op=history&id={1}&historyid={2}", _readAssistUri, codeReadAssists[0], _historyId);
                _readAssistWebBrowser.Navigate(_readAssistUri);
            }
        }
    }
}
