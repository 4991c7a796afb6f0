/*
 * Channels that each show one web page in an embedded WebBrowser. The address is read from the
 * "host" section of the configuration, under a key each subclass fixes. CreateDisplayControl must
 * run before StartChannel, because StartChannel takes the browser from the control it created. If
 * that control is missing or of another type, the cast yields null and StartChannel throws.
 */
using System;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;

namespace ChannelWeb
{
    /// <summary>
    /// 页面频道,使用WebBrowser实现: 打开设置(host节)中pageKey对应的页面
    /// </summary>
    public class ChannelPage : ChannelWeb
    {
        #region Feilds
        private readonly string _pageKey;
        protected String _pageUri;
        protected WebBrowser _pageBrowser;
        #endregion

        public ChannelPage(string pageKey)
        {
            _pageKey = pageKey;
        }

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

            _pageBrowser = (_displayControl as global::ViewerStandaloneApp.Controls.WebBrowserControl).wbsBrowser;
            // Read on every start, so a changed setting takes effect the next time the channel
            // starts.
            _pageUri = _director.ConfigMan.GetStringByKey(_pageKey, "host");
            _pageBrowser.Navigate(_pageUri);
        }
        #endregion
    }

    /// <summary>
    /// 首页频道
    /// </summary>
    public class ChannelHome : ChannelPage
    {
        public ChannelHome() : base("homePage") { }
    }

    /// <summary>
    /// 学习记录频道
    /// </summary>
    public class ChannelStudyHistory : ChannelPage
    {
        public ChannelStudyHistory() : base("studyHistoryPage") { }
    }

    /// <summary>
    /// 图书馆频道
    /// </summary>
    public class ChannelLibrary : ChannelPage
    {
        public ChannelLibrary() : base("libraryPage") { }

        /// <summary>
        /// 打开图书馆中某年级(及出版社)的书目; pubId may be null
        /// </summary>
        public void GotoDetailLibrary(string gradeId, string pubId)
        {
            CallShellCommand("SelectChannel", new string[] { _channelName });
            // A null pubId formats as empty text, so gradeId "3" and no pubId give
            // "<page>?gradeId=3&pubId=".
            _pageBrowser.Navigate(string.Format("{0}?gradeId={1}&pubId={2}", _pageUri, gradeId, pubId));
        }
    }
}
