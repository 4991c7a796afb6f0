/*
 * Builds one log4net logger on first request and returns the same one on every later call. Output
 * is appended to a file beside the program.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace allatro.Common
{
    /// <summary>
    /// The shared logger, writing to log\allatro.log beside the program.
    /// </summary>
    public static class LogMgr
    {
        private static readonly object _sync = new object();
        private static ILog _log;

        public static ILog GetInstance()
        {
            // The lock keeps two threads arriving at the same moment from configuring the appender
            // twice.
            lock (_sync)
            {
                if (_log == null)
                {
                    PatternLayout layout = new PatternLayout("%date [%thread] %-5level - %message%newline%exception");
                    layout.ActivateOptions();
                    FileAppender appender = new FileAppender();
                    appender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "allatro.log");
                    appender.AppendToFile = true;
                    // MinimalLock opens the file only for each write, so it is not held open
                    // between messages.
                    appender.LockingModel = new FileAppender.MinimalLock();
                    appender.Layout = layout;
                    appender.ActivateOptions();
                    BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), appender);
                    _log = LogManager.GetLogger(Assembly.GetExecutingAssembly(), "allatro");
                }
                return _log;
            }
        }
    }
}
