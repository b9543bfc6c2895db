using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Tools
{
    /// <summary>
    /// Runs one program and gathers what it writes. The run is done when the program exits or is
    /// stopped: by a stop flag that matches the text written so far, by a time limit or by a cancel.
    /// </summary>
    public class ExecutorControl
    {
        /// <summary>Given all the text of one stream so far; true stops the program.</summary>
        public delegate bool StopFlagDelegate(string text);

        /// <summary>How long an exited program's streams may take to be read to their end.</summary>
        private const int DRAIN_MS = 5000;

        private const int OUTPUT_WAIT_MS = 60000;

        private readonly object mLock = new object();
        private readonly StringBuilder mOutput = new StringBuilder();
        private readonly StringBuilder mError = new StringBuilder();
        private readonly ManualResetEvent mDone = new ManualResetEvent(false);
        private readonly CountdownEvent mStreamsOpen = new CountdownEvent(2);
        private StopFlagDelegate mOutputStopFlag;
        private StopFlagDelegate mErrorStopFlag;
        private Process mProcess;
        private object mStopCode;
        private int mExitCode = int.MaxValue;
        private volatile bool mIsExited;

        public void setOutputStopFlag(StopFlagDelegate flag)
        {
            mOutputStopFlag = flag;
        }

        public void setErrorStopFlag(StopFlagDelegate flag)
        {
            mErrorStopFlag = flag;
        }

        public bool IsExited
        {
            get { return mIsExited; }
        }

        public void waitDone()
        {
            mDone.WaitOne();
        }

        /// <summary>Waits at most ms; a program still running then is stopped.</summary>
        public bool waitDone(int ms)
        {
            if (mDone.WaitOne(ms))
            {
                return true;
            }
            stop(CommandErrno.STOPPED);
            return false;
        }

        /// <summary>
        /// Waits, at most a minute, until both streams of the program are read to their end, and
        /// then until the program's exit code is known.
        /// </summary>
        public void waitUtilOutputFinished()
        {
            if (mStreamsOpen.Wait(OUTPUT_WAIT_MS))
            {
                mDone.WaitOne(OUTPUT_WAIT_MS);
            }
        }

        public CommandErrno ShellErrno
        {
            get
            {
                lock (mLock)
                {
                    return new CommandErrno(mStopCode ?? (mIsExited ? CommandErrno.EXITED : CommandErrno.STOPPED),
                        mExitCode, mOutput.ToString(), mError.ToString());
                }
            }
        }

        /// <summary>
        /// Starts exe with args; each input line is written to its standard input, which is then
        /// closed. Throws Win32Exception when the program cannot be started.
        /// </summary>
        internal void start(string exe, string args, Encoding encoding, IList<string> inputLines)
        {
            ProcessStartInfo info = new ProcessStartInfo(exe, args);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            if (encoding != null)
            {
                info.StandardOutputEncoding = encoding;
                info.StandardErrorEncoding = encoding;
            }
            mProcess = Process.Start(info);
            startReading(mProcess.StandardOutput, mOutput, () => mOutputStopFlag);
            startReading(mProcess.StandardError, mError, () => mErrorStopFlag);
            if (inputLines != null)
            {
                foreach (string line in inputLines)
                {
                    mProcess.StandardInput.WriteLine(line);
                }
            }
            mProcess.StandardInput.Close();
            Thread waiter = new Thread(() =>
            {
                mProcess.WaitForExit();
                mStreamsOpen.Wait(DRAIN_MS);
                lock (mLock)
                {
                    mExitCode = mProcess.ExitCode;
                    mIsExited = true;
                }
                mDone.Set();
            });
            waiter.IsBackground = true;
            waiter.Start();
        }

        /// <summary>Marks a program that could not be started as done.</summary>
        internal void startFailed()
        {
            stop(CommandErrno.STOPPED);
            mStreamsOpen.Signal(2);
        }

        /// <summary>Ends the run with the code given, killing the program if it still runs.</summary>
        internal void stop(object code)
        {
            lock (mLock)
            {
                if (mIsExited || mStopCode != null)
                {
                    return;
                }
                mStopCode = code;
            }
            try
            {
                if (mProcess != null && !mProcess.HasExited)
                {
                    mProcess.Kill();
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Info("cannot kill the program", e);
            }
            mDone.Set();
        }

        private void startReading(StreamReader reader, StringBuilder text, Func<StopFlagDelegate> flag)
        {
            Thread thread = new Thread(() =>
            {
                char[] buffer = new char[4096];
                int n;
                try
                {
                    while ((n = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        string all;
                        lock (mLock)
                        {
                            text.Append(buffer, 0, n);
                            all = text.ToString();
                        }
                        StopFlagDelegate stopFlag = flag();
                        if (stopFlag != null && stopFlag(all))
                        {
                            stop(CommandErrno.STOPPED);
                        }
                    }
                }
                catch (IOException)
                {
                }
                mStreamsOpen.Signal();
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
