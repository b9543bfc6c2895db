/*
 * Polls the connected Android device for its installed-app listing on a thread-pool timer and
 * hands the raw text to subscribers, here InstallChecker. The timer is created idle; Start arms it
 * with a 30 s due time and period, and Stop disarms it, with only mIsWorking guarding repeat
 * calls. Each tick skips the device when InstallChecker has nothing pending. Otherwise it tries up
 * to three fetches and raises ReceivedInstallerAppsInfo with the first non-empty result.
 */
using System;
using System.Threading;
using MobileUtil2;

namespace InstallCheckUtils
{
    internal class InstalledAppsPolling
    {
        private bool mIsWorking;
        private AndroidMobile mAndroidMobile;
        private Timer mTimer;
        public event EventHandler<InstallerAppsInfoEventArgs> ReceivedInstallerAppsInfo;
        private const int INERVAL_TIME=30000;
        private InstalledAppsPolling()
        {   //创建未启动状态的定时器
            // This Timer constructor leaves the timer unscheduled until Change is called.
            mTimer = new Timer(new TimerCallback(timerCallback));
        }
        #region 单例
        static private object sInstanceLock = new object();
        private static InstalledAppsPolling sInstance;
        public static InstalledAppsPolling GetInstance()
        {
            if (sInstance == null)
            {
                //双重锁
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new InstalledAppsPolling();
                    }
                }
            }
            return sInstance;
        }
        #endregion
        #region 控制接口
        public void Start(AndroidMobile mobile)
        {
            if (mIsWorking) return;
            mIsWorking = true;
            mAndroidMobile = mobile;
            if (mTimer != null)
            {
                // The first tick comes 30 s after Start, then every 30 s; ticks run on thread-pool
                // threads and can overlap if one takes longer than the period.
                mTimer.Change(INERVAL_TIME, INERVAL_TIME);
            }

        }
        public void Stop()
        {
            if (!mIsWorking) return;
            mIsWorking = false;
            if (mTimer != null)
            {
                mTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            mAndroidMobile = null;
        }
        #endregion
        #region 内部实现
        //每次动作
        private void timerCallback(object state)
        {
            if (!mIsWorking) return;
            //没有需要安装的程序
            if (InstallChecker.GetInstance().GetPackageName().Count == 0) return;
            // Local copy so a concurrent Stop nulling the field cannot break this tick.
            AndroidMobile mobile = mAndroidMobile;
            if (mobile != null)
            {
                int checkCount = 0;
                String mDeviceAppsFileManager = String.Empty;
                // Exceptions and empty results each use up one of three attempts; if all three
                // fail, no event is raised and InstallChecker's miss counts do not advance on this
                // tick.
                while (checkCount < 3)
                {
                    try
                    {
                        mDeviceAppsFileManager = mobile.GetInstalledAppPackageNoCache();
                    }
                    catch (Exception e)
                    {
                        Logger.Logger.GetLogger(this).Error("拿应用信息时异常",e);
                        checkCount++;
                        continue;
                    }

                    if (!string.IsNullOrEmpty(mDeviceAppsFileManager))
                    {
                        OnReceivedInstallerAppsInfo(new InstallerAppsInfoEventArgs(mDeviceAppsFileManager));
                        return;
                    }
                    else
                    {   
                        checkCount++;
                        Logger.Logger.GetLogger(this).Error("没拿到手机应用信息");
                    }
                }
            }
        }
        protected void OnReceivedInstallerAppsInfo(InstallerAppsInfoEventArgs e)
        {
            if (ReceivedInstallerAppsInfo != null)
            {
                ReceivedInstallerAppsInfo(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the device's installed-app text unparsed; InstallChecker searches it for PakcageName
    /// entries.
    /// </summary>
    public class InstallerAppsInfoEventArgs : EventArgs
    {
        #region member data
        public String InstallerAppsStr { get; private set; }
        #endregion

        #region constructor
        public InstallerAppsInfoEventArgs(String installerAppsStr)
        {
            InstallerAppsStr = installerAppsStr;
        }
        #endregion
    }
}
