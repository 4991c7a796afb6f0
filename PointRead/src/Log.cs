/*
 * Writes the reader's errors to a file. Open sets up a single file appender on this assembly's
 * log4net repository; Error opens it lazily. Close shuts the repository down and clears the
 * logger, so a later Error reopens it.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository;

namespace Logger
{
    /// <summary>
    /// The reader's log: PointRead.log in the install's log folder. Error before Open opens it.
    /// </summary>
    public static class Log
    {
        private static ILog _log;

        public static void Open()
        {
            // Makes repeated Open calls harmless, so no second appender is added and no line is
            // written twice.
            if (_log != null) return;
            PatternLayout layout = new PatternLayout("%date [%thread] %-5level - %message%newline");
            layout.ActivateOptions();
            FileAppender appender = new FileAppender();
            appender.File = Path.Combine(new CommonLogic.DirectoryStructureBase().LogPath, "PointRead.log");
            appender.AppendToFile = true;
            // MinimalLock opens the file only for each write, so other processes can read it
            // between writes.
            appender.LockingModel = new FileAppender.MinimalLock();
            appender.Layout = layout;
            appender.ActivateOptions();
            ILoggerRepository repository = LogManager.GetRepository(Assembly.GetExecutingAssembly());
            BasicConfigurator.Configure(repository, appender);
            _log = LogManager.GetLogger(Assembly.GetExecutingAssembly(), "PointRead");
        }

        public static void Error(string message)
        {
            Open();
            _log.Error(message);
        }

        public static void Close()
        {
            if (_log == null) return;
            LogManager.GetRepository(Assembly.GetExecutingAssembly()).Shutdown();
            // Cleared after shutdown so that Open's guard lets the log be set up again.
            _log = null;
        }
    }
}
