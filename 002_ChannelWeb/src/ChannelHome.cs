using System;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;

namespace ChannelWeb
{
    /// <summary>
    /// 首页频道,使用WebBrowser实现
    /// </summary>
    public class ChannelHome : ChannelWeb
    {
        #region Feilds
        private WebBrowser _pageBrowser;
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

            _pageBrowser = (_displayControl as global::ViewerStandaloneApp.Controls.WebBrowserControl).wbsBrowser;
            _pageBrowser.Navigate(_director.ConfigMan.GetStringByKey("homePage", "host"));
        }
        #endregion
    }
}
