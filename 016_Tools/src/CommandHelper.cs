using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Text;
using System.Threading;

namespace Tools
{
    /// <summary>Runs outside programs and finds the tools the client uses.</summary>
    public static class CommandHelper
    {
        /// <summary>The Android asset packaging tool (aapt).</summary>
        public static string AAPT
        {
            get { return FindTool("aapt"); }
        }

        /// <summary>
        /// Where a tool is: the appSetting of that name when set, else the program's folder, else
        /// the first folder on PATH that holds it; the bare name when none does.
        /// </summary>
        internal static string FindTool(string name)
        {
            string path = ConfigurationManager.AppSettings[name];
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            string[] names = { name + ".exe", name };
            string[] dirs = (AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator
                + Environment.GetEnvironmentVariable("PATH")).Split(Path.PathSeparator);
            foreach (string dir in dirs)
            {
                foreach (string file in names)
                {
                    try
                    {
                        string candidate = Path.Combine(dir, file);
                        if (File.Exists(candidate))
                        {
                            return candidate;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Runs exe to its end (with no time limit) and gives what it wrote; with
        /// isToWaitOutputFinished its streams are also read to their end.
        /// </summary>
        public static CommandErrno excute(string exe, string args, bool isToWaitOutputFinished)
        {
            ExecutorControl control;
            excute(exe, args, -1, out control, null);
            control.waitDone();
            if (isToWaitOutputFinished)
            {
                control.waitUtilOutputFinished();
            }
            return control.ShellErrno;
        }

        /// <summary>
        /// Starts exe and hands back the control of the run at once; a timeout above zero stops the
        /// program after that many milliseconds. False when the program cannot be started (the
        /// control is then done, STOPPED).
        /// </summary>
        public static bool excute(string exe, string args, int timeout, out ExecutorControl control, Encoding encoding)
        {
            control = new ExecutorControl();
            try
            {
                control.start(exe, args, encoding, null);
            }
            catch (Win32Exception e)
            {
                Logger.Logger.GetLogger(typeof(CommandHelper)).Error(exe + " " + args, e);
                control.startFailed();
                return false;
            }
            if (timeout > 0)
            {
                ExecutorControl running = control;
                ThreadPool.QueueUserWorkItem(o => running.waitDone(timeout));
            }
            return true;
        }
    }
}
