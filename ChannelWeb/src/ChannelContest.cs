/*
 * Contest channel that shows one web page in an embedded browser. CreateDisplayControl must run
 * before StartChannel, which takes the browser out of that control and navigates it to the address
 * read from configuration. GotoContest asks the shell to select this channel by name and then
 * brings its control forward.
 */
using System;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;

namespace ChannelWeb
{
    /// <summary>
    /// 竞赛频道,使用WebBrowser实现
    /// </summary>
    public class ChannelContest : ChannelWeb
    {
        #region Feilds
        private String _contestPageUri;
        private WebBrowser _contestBrowserObj;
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

            _contestBrowserObj = (_displayControl as global::ViewerStandaloneApp.Controls.WebBrowserControl).wbsBrowser;

            this._contestPageUri = _director.ConfigMan.GetStringByKey("contestPage", "host");
            this._contestBrowserObj.Navigate(this._contestPageUri);
        }

        public void GotoContest()
        {
            CallShellCommand("SelectChannel", new string[] { _channelName });
            // BringToFront moves the control to the top of its parent's z-order, so it is drawn
            // above its siblings.
            _displayControl.BringToFront();
        }
        #endregion
    }
}
