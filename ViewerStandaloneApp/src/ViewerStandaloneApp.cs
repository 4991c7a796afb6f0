using System;
using g2.Definitions;
using allatro.Common;
using System.Windows.Forms;

namespace ViewerStandaloneApp
{
  public class ViewerStandaloneApp:IViewer
    {
        /// <summary>
        /// Progress seen at the last InitHistoryModel or LeaveOut. LeaveOut compares the new value
        /// against it so that a credit is posted only on the step up to 100.
        /// </summary>
        private int preProgress = 0;
        protected string _viewName;
        public string Name
        {
            get { return _viewName; }
            set { _viewName = value; }
        }
        protected string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Set by the CreateDisplayControl overrides and cleared by RemoveDisplayControl;
        /// subclasses test it for null to see whether a control exists.
        /// </summary>
        protected UserControl _displayControl;

        public UserControl DisplayControl
        {
            get { return _displayControl; }
        }

        protected int _showIndex;
        /// <summary>
        /// 视图显示的位置
        /// </summary>
        public int ShowIndex
        {
            get { return _showIndex; }
            set { _showIndex = value; }
        }

        protected bool _visible;
        /// <summary>
        /// Visible参数来记录该窗口是否可见
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        protected bool _needRecord;
        /// <summary>
        /// needRecord可以自定义是否需要记录试用
        /// </summary>
        public bool NeedRecord
        {
            get { return _needRecord; }
            set { _needRecord = value; }
        }

        /// <summary>
        /// The property is write-only and must be set before StartViewer, LeaveOut or any error
        /// path, since they all dereference _director.
        /// </summary>
        protected IDirector _director;
        /// <summary>
        /// 获取或设置导演类的引用
        /// </summary>
        public IDirector Director
        {
            set { _director = value; }
        }


        protected ViewerChangeType _changeType;
        /// <summary>
        /// 视图在下一次切换时，应该采用哪一种切换方式
        /// </summary>
        public ViewerChangeType ChangeType
        {
            get { return _changeType; }
            set { _changeType = value; }
        }

        protected string _userDataHandleUri;
        protected UserHistoryModel _userHistoryModel;
        /// <summary>
        /// Id that the server returns for the entry opened in InitHistoryModel; subclasses pass it
        /// to their pages and programs.
        /// </summary>
        protected string _historyId;
        /// <summary>
        /// Each subclass sets this in StartViewer before calling InitHistoryModel; the base Reload
        /// reuses it to open a fresh entry.
        /// </summary>
        protected string _recordType;
        
        /// <summary>
        /// 视图应该实现的创建方法。
        /// </summary>
        /// <returns>视图的根控件</returns>
        public virtual UserControl CreateDisplayControl()
        {
            return null;
        }

        /// <summary>
        /// 视图应该实现的移除方法。
        /// </summary>
        public virtual void RemoveDisplayControl()
        {
            if (_displayControl != null)
            {
                // Parent is captured first because Dispose detaches the control from it;
                // RemoveByKey then removes any control still keyed by _viewName, the Name set in
                // CreateDisplayControl.
                Control container = _displayControl.Parent;
                _displayControl.Dispose();
                _displayControl = null;

                if (container != null)
                {
                    container.Controls.RemoveByKey(_viewName);
                }
            }
        }

        /// <summary>
        /// 视图启动的时候实行的操作
        /// </summary>
        public virtual void StartViewer()
        {
            CheckRecord();
            _userDataHandleUri = _director.ConfigMan.GetStringByKey("userDataHandler","host");
        }

        public virtual void Reload()
        {
            // Replaces _userHistoryModel, so LeaveOut must run first if the previous entry's end
            // time is to be saved.
            InitHistoryModel(_recordType);
        }

        public virtual void LeaveOut()
        {
            // A null model means no entry is open: either the record type was empty or LeaveOut
            // already ran. Repeated calls therefore do nothing.
            if (_userHistoryModel != null)
            {
                _userHistoryModel.EndTime = _director.UserDataHandle.GetServerTime();
                _director.UserDataHandle.UpdateUserHistory(_userHistoryModel);

                int progress = _director.UserDataHandle.GetStudyProgress(Constants.UserName, Constants.CurrentUnitId);
                // For example, progress 80 at the start and 100 now posts one credit; the next
                // LeaveOut sees preProgress 100 and posts none.
                if (preProgress < 100 && progress >= 100)
                {
                    UserCreditModel creditModel = new UserCreditModel()
                    {
                        CreditType = CreditType.板块学习.ToString(),
                        UserName = Constants.UserName,
                    };
                    _director.UserDataHandle.PostUserCreditAsyn(creditModel);
                }
                preProgress = progress;

                // Cleared so that each entry is closed, and ModuleStudyOver fires, only once.
                _userHistoryModel = null;
                ModuleStudyOver();
            }
        }

        public virtual void UnloadViewer()
        {
            try
            {
                // Errors are logged and not rethrown, so the caller's unload goes on.
                RemoveDisplayControl();
            }
            catch (System.Exception ex)
            {
                _director.LogMgr.Error("Error : ViewerStandaloneApp.UnloadViewer", ex);
            }
        }

        protected void InitHistoryModel(string recordType)
        {
            if (!string.IsNullOrEmpty(recordType))
            {
                // Start and end both get the current server time, and LeaveOut later overwrites
                // EndTime. An empty user name falls back to the demo user here, but
                // GetStudyProgress receives Constants.UserName unchanged.
                string nowTime = _director.UserDataHandle.GetServerTime();

                _userHistoryModel = new UserHistoryModel();
                _userHistoryModel.RecordType = recordType;
                _userHistoryModel.StartTime = nowTime;
                _userHistoryModel.EndTime = nowTime;
                _userHistoryModel.UnitID = Constants.CurrentUnitId;
                _userHistoryModel.UserName = !string.IsNullOrEmpty(Constants.UserName) ? Constants.UserName : Constants.DemoUserName;
                // The id is stored on the viewer and in the model, so the model later passed to
                // UpdateUserHistory carries it.
                _historyId = _director.UserDataHandle.AddUserHistory(_userHistoryModel);
                _userHistoryModel.HistoryId = _historyId;
                preProgress = _director.UserDataHandle.GetStudyProgress(Constants.UserName, Constants.CurrentUnitId);
            }
        }

        private void ModuleStudyOver()
        {
            CallShellCommand("UserInteract", new[] { UserInteractiveType.学习结束.ToString() });
        }

        /// <summary>
        /// 运行JavaScript方法
        /// </summary>
        /// <param name="browser">WeBrowser控件</param>
        /// <param name="method">JavaScript方法名称</param>
        /// <param name="args">参数</param>
        /// <returns>返回值，WeBrowser点击脚本的方法非真实的JavaScript方法，无返回值</returns>
        protected object InvokeWebScript(System.Windows.Forms.WebBrowser browser, string method, object[] args)
        {
            // Returns null when there is no browser or loaded document, and also when the script
            // call throws, which is logged.
            try
            {
                if (browser != null && browser.Document != null)
                {
                    return browser.Document.InvokeScript(method, args);
                }
            }
            catch (Exception ex)
            {
                _director.LogMgr.Error("Error: ViewerStandaloneApp.InvokeWebScript", ex);
            }

            return null;
        }

        /// <summary>
        /// Url中检查调用客户端代码
        /// </summary>
        /// <param name="urlParms">检查Url地址</param>
        /// <returns>返回检查是否客户端代码</returns>
        protected bool CheckCallClientCommand(System.Windows.Forms.WebBrowser browser, string urlParms)
        {
            bool isCheckClientCommand = false;
            if (urlParms.Contains("trig://"))
            {
                isCheckClientCommand = true;

                try
                {
                    CommandModel commandModel = CommHandler.GetClientCommand(urlParms);

                    if (commandModel != null)
                    {
                        object commandResult = _director.InvokeCommand(commandModel);
                        // When a callback is named, the page function of that name is called with
                        // the invoked method name and the command's result.
                        if (commandModel.CallBackMethod != null && !string.IsNullOrEmpty(commandModel.CallBackMethod.Trim()))
                        {
                            InvokeWebScript(browser, commandModel.CallBackMethod, new object[] { commandModel.InvokeMethod, commandResult });
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    _director.LogMgr.Error(string.Format("Error: ViewerStandaloneApp.CheckCallClientCommand : urlParms : {0}", urlParms), ex);
                }
            }
            return isCheckClientCommand;
        }

        /// <summary>
        /// Targets the shell by its Name; the result of InvokeCommand is dropped.
        /// </summary>
        protected void CallShellCommand(string method, object[] args)
        {
            CommandModel commandModel = new CommandModel()
            {
                Target = _director.Shell.Name,
                InvokeMethod = method,
                InvokeArgs = args
            };

            _director.InvokeCommand(commandModel);
        }  

        /// <summary>
        /// 检查是否需要记录
        /// </summary>
        protected void CheckRecord()
        {
            // Both the global switch and this viewer's NeedRecord must be true.
            if (Constants.NeedRecord && _needRecord)
            {
                CommHandler.ShowCheckRecord();
            }
        }
    }
}
