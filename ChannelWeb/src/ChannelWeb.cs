using System;
using System.Collections.Generic;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;
namespace ChannelWeb
{
    /// <summary>
    /// web类频道
    /// </summary>
    public class ChannelWeb : IChannel
    {
        #region Feilds
        protected string _displayName;
        protected string _channelName;
        protected int _showIndex;
        protected bool _visible;
        /// <summary>
        /// Stays null unless a subclass override of CreateDisplayControl assigns it.
        /// </summary>
        protected UserControl _displayControl;
        /// <summary>
        /// Set only through the write-only Director property. CallShellCommand,
        /// CheckCallClientCommand and its error logging read it without a null check.
        /// </summary>
        protected IDirector _director;
        protected IDictionary<string, IViewer> _viewers;
        protected string _defaultShowViewer;
        protected bool _needRecord;
        #endregion

        public ChannelWeb()
        {
            // Viewers is usable by AddViewer and SetViewer as soon as the object is constructed.
            _viewers = new Dictionary<string, IViewer>();
        }

        #region Properties
        /// <summary>
        /// 频道名称
        /// </summary>
        public string Name
        {
            get { return _channelName; }
            set { _channelName = value; }
        }
        /// <summary>
        /// 频道显示名称
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        /// <summary>
        /// 显示索引
        /// </summary>
        public int ShowIndex
        {
            get { return _showIndex; }
            set { _showIndex = value; }
        }
        /// <summary>
        /// 频道是否在选择频道菜单中可见
        /// </summary>
        public virtual bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        /// <summary>
        /// 是否需要记录
        /// </summary>
        public bool NeedRecord { get { return _needRecord; } set { _needRecord = value; } }
        /// <summary>
        /// 频道的Director
        /// </summary>
        public IDirector Director
        {
            set { _director = value; }
        }
        /// <summary>
        /// 资源显示视图
        /// </summary>
        public IDictionary<string, IViewer> Viewers { get { return _viewers; } }
        /// <summary>
        /// 添加一个视图
        /// </summary>
        public void AddViewer(string viewerName, IViewer viewer)
        {
            if (_viewers == null)
            {
                _viewers = new Dictionary<string, IViewer>();
            }
            // Dictionary.Add throws ArgumentException when viewerName is already present; use
            // SetViewer to replace an entry.
            _viewers.Add(viewerName, viewer);
        }
        public void SetViewer(string viewerName, IViewer viewer)
        {
            // Assigning through the indexer adds a new entry or overwrites an existing one, so a
            // repeated name never throws.
            _viewers[viewerName] = viewer;
        }
        /// <summary>
        /// 默认显示的视图
        /// </summary>
        public string DefaultShowViewer
        {
            get { return _defaultShowViewer; }
            set { _defaultShowViewer = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 初始化DisplayControl对象
        /// </summary>
        /// <returns></returns>
        public virtual UserControl CreateDisplayControl()
        {
            return null;
        }
        /// <summary>
        /// 移除DisplaControl对象
        /// </summary>
        public virtual void RemoveDisplayControl()
        {

        }

        /// <summary>
        /// 启动频道
        /// </summary>
        public virtual void StartChannel()
        {
        }
        /// <summary>
        /// 刷新页面
        /// </summary>
        public virtual void Reload()
        {

        }
        /// <summary>
        /// 离开频道
        /// </summary>
        public virtual void LeaveOut()
        {

        }
        /// <summary>
        /// 从WebBrowser中调用网页的方法
        /// </summary>
        /// <param name="browser">WebBrowser</param>
        /// <param name="method">方法</param>
        /// <param name="args">参数，object[]</param>
        /// <returns></returns>
        protected object InvokeWebScript(WebBrowser browser, String method, object[] args)
        {
            // Returns null without calling anything when there is no browser or it has no document
            // yet.
            if (browser != null && browser.Document != null)
            {
                // The page function receives args in order, and its return value comes back as an
                // object.
                return browser.Document.InvokeScript(method, args);
            }
            return null;
        }
        /// <summary>
        /// 调用Shell的命令
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        protected void CallShellCommand(String method, object[] args)
        {
            CommandModel shellCommand;
            // The command targets the shell by its name, so both Director and its Shell must be
            // set.
            shellCommand = new CommandModel
            {
                Target = _director.Shell.Name,
                InvokeMethod = method,
                InvokeArgs = args
            };

            _director.InvokeCommand(shellCommand);
        }
        /// <summary>
        /// 检查页面调用客户端方法
        /// </summary>
        /// <param name="urlParms">页面跳转链接</param>
        /// <returns>true为是客户端调用，false为非客户端调用</returns>
        protected bool CheckCallClientCommand(WebBrowser browser, string urlParms)
        {
            bool ret = false;
            if (urlParms.Contains("trig://"))
            {
                ret = true;
                try
                {
                    CommandModel model = CommHandler.GetClientCommand(urlParms);
                    if (model != null)
                    {
                        object retobj = _director.InvokeCommand(model);

                        // A null CallBackMethod is treated as empty, and a name made only of
                        // whitespace is skipped. For example, a CallBackMethod of "onDone" calls
                        // the page's onDone(InvokeMethod, result).
                        if (!string.IsNullOrEmpty((model.CallBackMethod ?? "").Trim())) //若有回调设置回调方法
                        {
                            InvokeWebScript(browser, model.CallBackMethod, new object[] { model.InvokeMethod, retobj });
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors from parsing, from running the command or from the callback are
                    // logged together with the URL and are not rethrown.
                    _director.LogMgr.Error(string.Format("Error: ChannelWeb.CheckCallClientCommand : urlParms : {0}", urlParms), e);
                }
            }
            return ret;
        }
        /// <summary>
        /// 检查是否非游客登录
        /// </summary>
        protected bool CheckDemoUser()
        {
            // True only when a user name is set and the login is not demo authentication; an empty
            // name returns false even for a non-demo login.
            if (!string.IsNullOrEmpty(Constants.UserName) && !Constants.IsDemoAuth)
            {
                
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
