using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace MessagePortLib
{
    /// <summary>
    /// A long-running program whose output and error lines are handed out as they come, with an
    /// event when it exits by itself.
    /// </summary>
    public class LivingShell
    {
        public delegate void OnMsg(string msg);

        public delegate void OnExit();

        public event OnMsg Output;
        public event OnMsg Error;
        public event OnExit Exit;

        private string mExe;
        private string mArgs;
        private Encoding mEncoding;
        private Process mProcess;
        private volatile bool mIsStopped;

        public LivingShell(string exe, string args, Encoding encoding)
        {
            mExe = exe;
            mArgs = args;
            mEncoding = encoding;
        }

        /// <summary>False when the program cannot be started.</summary>
        public bool start()
        {
            ProcessStartInfo info = new ProcessStartInfo(mExe, mArgs);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.StandardOutputEncoding = mEncoding;
            info.StandardErrorEncoding = mEncoding;
            try
            {
                mProcess = Process.Start(info);
            }
            catch (Win32Exception e)
            {
                Logger.Logger.GetLogger(this).Error(mExe + " " + mArgs, e);
                return false;
            }
            Thread error = readLines(mProcess.StandardError, true);
            Thread output = readLines(mProcess.StandardOutput, false);
            new Thread(() =>
            {
                output.Join();
                error.Join();
                mProcess.WaitForExit();
                OnExit handler = Exit;
                if (!mIsStopped && handler != null)
                {
                    handler();
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>Kills the program; no Exit event follows.</summary>
        public void stop()
        {
            mIsStopped = true;
            try
            {
                if (mProcess != null && !mProcess.HasExited)
                {
                    mProcess.Kill();
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Info("cannot kill the shell", e);
            }
        }

        private Thread readLines(StreamReader reader, bool isError)
        {
            Thread thread = new Thread(() =>
            {
                string line;
                try
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        OnMsg handler = isError ? Error : Output;
                        if (!mIsStopped && handler != null)
                        {
                            handler(line);
                        }
                    }
                }
                catch (IOException)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }
}
