using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Adb
{
    /// <summary>
    /// Taps through the phone's install prompts: each round dumps the screen's UI tree, pulls it to
    /// the local file given and taps the middle of the first node whose text is one of
    /// RobotConfig.Config's words. A phone whose USB id RobotConfig.UsbIdExclude names is left alone.
    /// </summary>
    public class InstallRobot
    {
        /// <summary>USB id of the phone being served.</summary>
        public static string mUsbId;

        private const int ROUND_MS = 1000;
        private const string REMOTE_DIR = "/data/local/tmp/";
        private static readonly Regex NODE = new Regex("<node [^>]*?text=\"([^\"]*)\"[^>]*?bounds=\"\\[(\\d+),(\\d+)\\]\\[(\\d+),(\\d+)\\]\"");

        private readonly object mLock = new object();
        private string mDumpPath;
        private AdbClientCore mCore;
        private int mRoundsLeft;
        private bool mIsRunning;

        public InstallRobot(string dumpPath, AdbClientCore core)
        {
            mDumpPath = dumpPath;
            mCore = core;
        }

        /// <summary>Taps for the next `times` rounds, starting the rounds when none run.</summary>
        public void RenewAsync(int times)
        {
            if (RobotConfig.UsbIdExclude != null && Array.IndexOf(RobotConfig.UsbIdExclude, mUsbId) >= 0)
            {
                return;
            }
            lock (mLock)
            {
                mRoundsLeft = times;
                if (mIsRunning)
                {
                    return;
                }
                mIsRunning = true;
            }
            new Thread(run) { IsBackground = true }.Start();
        }

        /// <summary>Taps until stop is called.</summary>
        public void StartNewAutoClick()
        {
            RenewAsync(int.MaxValue);
        }

        public void stop()
        {
            lock (mLock)
            {
                mRoundsLeft = 0;
            }
        }

        private void run()
        {
            while (true)
            {
                lock (mLock)
                {
                    if (mRoundsLeft <= 0)
                    {
                        mIsRunning = false;
                        return;
                    }
                    mRoundsLeft--;
                }
                try
                {
                    tapOnce();
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Info("auto click round failed", e);
                }
                Thread.Sleep(ROUND_MS);
            }
        }

        private void tapOnce()
        {
            string remotePath = REMOTE_DIR + Path.GetFileName(mDumpPath);
            if (mCore.dump(remotePath).Code != AdbErrno.OK || mCore.pull(remotePath, mDumpPath).Code != AdbErrno.OK)
            {
                return;
            }
            string[] words = (RobotConfig.Config ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (Match node in NODE.Matches(File.ReadAllText(mDumpPath)))
            {
                if (Array.IndexOf(words, node.Groups[1].Value) >= 0)
                {
                    int x = (int.Parse(node.Groups[2].Value) + int.Parse(node.Groups[4].Value)) / 2;
                    int y = (int.Parse(node.Groups[3].Value) + int.Parse(node.Groups[5].Value)) / 2;
                    mCore.tapAt(x.ToString(), y.ToString());
                    return;
                }
            }
        }
    }
}
