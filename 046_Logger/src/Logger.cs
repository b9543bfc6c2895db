using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Logger
{
    /// <summary>
    /// The program's log: log4net, configured once on first use with one file appender writing
    /// log\Backend.log under the program's folder.
    /// </summary>
    public static class Logger
    {
        private static readonly object configLock = new object();
        private static bool configured;

        public static ILog GetLogger(object owner)
        {
            Configure();
            if (owner is Type)
            {
                return LogManager.GetLogger((Type)owner);
            }
            if (owner is string)
            {
                return LogManager.GetLogger(typeof(Logger).Assembly, (string)owner);
            }
            return LogManager.GetLogger(owner == null ? typeof(Logger) : owner.GetType());
        }

        private static void Configure()
        {
            lock (configLock)
            {
                if (configured)
                {
                    return;
                }
                PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                layout.ActivateOptions();
                FileAppender appender = new FileAppender();
                appender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "Backend.log");
                appender.AppendToFile = true;
                appender.LockingModel = new FileAppender.MinimalLock();
                appender.Layout = layout;
                appender.ActivateOptions();
                BasicConfigurator.Configure(LogManager.GetRepository(typeof(Logger).Assembly), appender);
                configured = true;
            }
        }
    }
}
