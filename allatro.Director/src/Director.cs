/*
 * Loads every channel and viewer at construction, links each channel to the viewers it names, and
 * keeps both in name-keyed dictionaries. Commands are dispatched by name through reflection to a
 * channel, a viewer or the shell form. Initialization also reads product settings into Constants.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using g2.Definitions;
using allatro.Common;

namespace allatro.Director
{
    public class Director : IDirector
    {        
        private IConfigMan _configMan = null;
        private IUserDataHandle _userDataHandle = null;

        private IDictionary<string, IChannel> _channels = null;
        private IDictionary<string, IViewer> _viewers = null;

        private ChannelLoadder _channelLoader = null;
        private Form _shell = null;
        private ILog _logMgr = null;
        private IKernelHandler _kernelMgr = null;

        /// <summary>
        /// Initialize runs here, so the loader, config manager and log manager must exist before
        /// it; with the Form overload, the shell is assigned only after Initialize has finished.
        /// </summary>
        public Director()
        {
            _channels = new Dictionary<string, IChannel>();
            _viewers = new Dictionary<string, IViewer>();

            //At this moment, LogMgr instance must be created, otherwice, other object will meat null error when invoke the LogMgr method.
            _configMan = new ConfigMan();
            _logMgr = allatro.Common.LogMgr.GetInstance();
            _userDataHandle = new UserDataHandle(this);
            _channelLoader = new ChannelLoadder();
            _kernelMgr = new KernelHandler();
            
            Initialize();
        }

        public Director(Form shell)
            : this()
        {
            _shell = shell;
        }

        #region IDirector Members

        public IKernelHandler KernelHandler
        {
            get { return _kernelMgr; }
        }

        public IDictionary<string, IChannel> Channels
        {
            get { return _channels; }
        }

        public IDictionary<string, IViewer> Viewers
        {
            get { return _viewers; }
        }

        #endregion

        #region IDirector Members

        public Form Shell
        {
            get { return _shell; }
            set { _shell = value; }
        }

        public ILog LogMgr
        {
            get { return _logMgr; }
        }

        public IConfigMan ConfigMan
        {
            get { return _configMan; }
        }

        public IUserDataHandle UserDataHandle
        {
            get { return _userDataHandle; }
        }

        /// <summary>
        /// Looks for cmdModel.Target first among channel names, then among viewer names, then
        /// against the shell's Name, so a name used by both a channel and a viewer reaches the
        /// channel. The method is found by name alone and invoked with InvokeArgs. Any exception,
        /// such as a method name that does not exist, is logged and null is returned; null is also
        /// returned when no target matches.
        /// </summary>
        public object InvokeCommand(CommandModel cmdModel)
        {
            try
            {
                foreach (KeyValuePair<string, IChannel> channel in Channels)
                {
                    if (channel.Key == cmdModel.Target)
                    {
                        IChannel ichannel = channel.Value;

                        Type type = ichannel.GetType();

                        return type.GetMethod(cmdModel.InvokeMethod).Invoke(ichannel, cmdModel.InvokeArgs);
                    }
                }

                foreach (KeyValuePair<string, IViewer> viewer in Viewers)
                {
                    if (viewer.Key == cmdModel.Target)
                    {
                        IViewer iviewer = viewer.Value;

                        Type type = iviewer.GetType();

                        //direct method invoke
                        return type.GetMethod(cmdModel.InvokeMethod).Invoke(iviewer, cmdModel.InvokeArgs);
                    }
                }

                if (cmdModel.Target == _shell.Name)
                {
                    Type type = Shell.GetType();

                    return type.GetMethod(cmdModel.InvokeMethod).Invoke(_shell, cmdModel.InvokeArgs);
                }


            }
            catch (Exception ex)
            {
                _logMgr.Error("Error: Director.InvokeCommand", ex);
            }

            return null;
        }

        #endregion

        public void Initialize()
        {
            List<IChannel> channels = _channelLoader.GetAllChannels();
            List<IViewer> viewers = _channelLoader.GetAllViewers();

            //host all viewers
            foreach (IViewer viewer in viewers)
            {
                viewer.Director = this;

                // Viewers are registered before any channel is linked, since the channel loop
                // looks each named viewer up here; a duplicate viewer name makes Add throw.
                _viewers.Add(viewer.Name, viewer);
            }

            //host all channels
            foreach (IChannel channel in channels)
            {
                channel.Director = this;

                // The keys are copied first so SetViewer can change channel.Viewers without
                // disturbing the enumeration; a name with no loaded viewer makes the _viewers
                // lookup throw.
                List<string> lstViewerName = new List<string>();

                foreach (string k in channel.Viewers.Keys)
                {
                    lstViewerName.Add(k);
                }

                foreach (string viewerName in lstViewerName)
                {
                    channel.SetViewer(viewerName, _viewers[viewerName]);
                }

                // A duplicate channel name makes Add throw, which stops construction.
                _channels.Add(channel.Name, channel);
            }

            //Load initialize data by config file.
            string appIdentifier = _configMan.GetGlobalConfig("appIdentifier", "product", "g2elpwan");

            Constants.AppIdentifier = appIdentifier;

            if (string.Equals(appIdentifier, "G2elpwan", StringComparison.OrdinalIgnoreCase) == true)
            {
                Constants.ProductTitle = _configMan.GetStringByKey("g2ProTitle", "product");
            }

            if (string.Equals(appIdentifier, "YDelpwan", StringComparison.OrdinalIgnoreCase) == true)
            {
                Constants.ProductTitle = _configMan.GetStringByKey("ydProTitle", "product");
            }

            // The demo user name is read whatever the identifier is.
            Constants.DemoUserName = _configMan.GetStringByKey("demoUser", "appData");
        }

        public void Uninitialize()
        {
        }

    }
}
