using System;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;

namespace ChannelWeb
{
    /// <summary>
    /// 图书馆频道,使用WebBrowser实现
    /// </summary>
    public class ChannelLibrary : ChannelWeb
    {
        #region Feilds
        private String _libraryPageUri;
        private WebBrowser _libraryBrowser;
        #endregion

        #region Methods
        public override System.Windows.Forms.UserControl CreateDisplayControl()
        {
            _displayControl = new global::ViewerStandaloneApp.Controls.WebBrowserControl();
            _displayControl.Name = _channelName;
            _displayControl.Text = _displayName;
            return _displayControl;
        }

        public override void StartChannel()
        {
            base.StartChannel();

            _libraryBrowser = (_displayControl as global::ViewerStandaloneApp.Controls.WebBrowserControl).wbsBrowser;
            _libraryPageUri = _director.ConfigMan.GetStringByKey("libraryPage", "host");
            _libraryBrowser.Navigate(_libraryPageUri);
        }

        /// <summary>
        /// 打开图书馆中某年级(及出版社)的书目; pubId may be null
        /// </summary>
        public void GotoDetailLibrary(string gradeId, string pubId)
        {
            CallShellCommand("SelectChannel", new string[] { _channelName });
            _libraryBrowser.Navigate(string.Format("{0}?gradeId={1}&pubId={2}", _libraryPageUri, gradeId, pubId));
        }
        #endregion
    }
}
