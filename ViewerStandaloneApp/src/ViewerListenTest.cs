/*
 * Viewer that opens a ListenTest history entry and then navigates a WebBrowserControl to the page
 * configured as listenTestPage.
 */
using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;
using allatro.Common;
using System.Windows.Forms;

namespace ViewerStandaloneApp
{
    public class ViewerListenTest : ViewerStandaloneApp
    {
        private WebBrowser _listenTestWebBrowser;
        private string _listenTestUri;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new WebBrowserControl();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _listenTestWebBrowser = ((WebBrowserControl)_displayControl).wbsBrowser;

            return _displayControl;
        }

        public override void StartViewer()
        {
            base.StartViewer();
            _recordType = "ListenTest";
            InitHistoryModel(_recordType);
            _listenTestUri = _director.ConfigMan.GetStringByKey("listenTestPage", "host");
            // The resource id loses its commas, and the history id is appended. For example, page
            // P, resource 12,34 and history 9 give P?rsid=1234&historyid=9.
            _listenTestUri = string.Format("{0}?rsid={1}&historyid={2}", _listenTestUri, Constants.CurrentUnitModel.ListenTestRes.Replace(",", ""), _historyId);
            _listenTestWebBrowser.Navigate(_listenTestUri);
        }
    }
}
