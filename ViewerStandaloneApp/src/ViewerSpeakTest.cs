using System;
using g2.Definitions;
using ViewerStandaloneApp.Controls;
using allatro.Common;
using System.Windows.Forms;

namespace ViewerStandaloneApp
{
    public class ViewerSpeakTest : ViewerStandaloneApp
    {
        private WebBrowser _speakTestWebBrowser;
        private string _speakTestUri;

        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new WebBrowserControl();
            _displayControl.Name = _viewName;
            _displayControl.Text = _displayName;
            _speakTestWebBrowser = ((WebBrowserControl)_displayControl).wbsBrowser;
            _speakTestWebBrowser.Navigating += new WebBrowserNavigatingEventHandler(_speakTestWebBrowser_Navigating);

            return _displayControl;
        }

        public override void UnloadViewer()
        {
            InvokeWebScript(_speakTestWebBrowser, "StopAll", null);
            base.UnloadViewer();
        }

        private void _speakTestWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            e.Cancel = CheckCallClientCommand(_speakTestWebBrowser, e.Url.ToString());
        }

        public override void StartViewer()
        {
            base.StartViewer();
            _recordType = "SpeakenTest";
            InitHistoryModel(_recordType);
            _speakTestUri = _director.ConfigMan.GetStringByKey("speakTestPage", "host");
            string strParam = "rsid={0}&resourceName={1}&gradeName={2}&gradeid={3}&historyid={4}";
            // resourceName and gradeid are sent empty. For example, resource 5,6, encoded grade G
            // and history 9 give rsid=56&resourceName=&gradeName=G&gradeid=&historyid=9.
            strParam = string.Format(strParam, Constants.CurrentUnitModel.SpeakTestRes.Replace(",",""), "", CommHandler.TextEncode(Constants.CurrentUnitModel.GradeName), "", _historyId);
            string realUrl = string.Format("{0}?{1}", _speakTestUri, strParam);
           _speakTestWebBrowser.Navigate(realUrl);
        }
    }
}
