using System;
using System.Collections.Generic;
using System.IO;

namespace Tools
{
    /// <summary>
    /// The USB product ids already seen to be iPhones, kept one a line in ApplePid.txt beside the
    /// program, so a later plug of the same model is known at once.
    /// </summary>
    public class ApplePidManager
    {
        private static readonly ApplePidManager sInstance = new ApplePidManager();
        private readonly object mLock = new object();
        private readonly string mFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplePid.txt");
        private HashSet<string> mPids;

        public static ApplePidManager GetInstance()
        {
            return sInstance;
        }

        public bool CheckContainCurrenPid(string pid)
        {
            lock (mLock)
            {
                return !string.IsNullOrEmpty(pid) && Load().Contains(pid.ToUpper());
            }
        }

        public void AddApplePidToFile(string pid)
        {
            lock (mLock)
            {
                if (!string.IsNullOrEmpty(pid) && Load().Add(pid.ToUpper()))
                {
                    File.AppendAllText(mFile, pid.ToUpper() + Environment.NewLine);
                }
            }
        }

        private HashSet<string> Load()
        {
            if (mPids == null)
            {
                mPids = new HashSet<string>(File.Exists(mFile) ? File.ReadAllLines(mFile) : new string[0]);
            }
            return mPids;
        }
    }
}
