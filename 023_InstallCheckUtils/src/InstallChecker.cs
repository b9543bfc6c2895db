/*
 * Tracks Android package names awaiting installation and reports each one as succeeded or failed.
 * Callers Start the singleton with a device, then call AddPackageName for each install; names
 * added while stopped are dropped. The shared InstalledAppsPolling singleton periodically raises
 * the device's installed-app text. The handler here matches each pending name against that text,
 * removing matches as successes and counting misses until a name times out. A USB disconnect
 * reports every still-pending name as failed at once. The pending dictionary is the shared state,
 * guarded by a reader-writer lock, while mIsWorkingLock serializes Start and Stop.
 */
using System;
using System.Collections.Generic;
using DynaimicInterface;
using MobileUtil2;
using Tools;


namespace InstallCheckUtils
{
    //消息传达
    //安装流程
    public class InstallChecker : IInstallChecker
    {
        /// <summary>
        /// AddPackageName reads this flag without taking mIsWorkingLock; volatile lets that read
        /// see the latest value written by Start or Stop.
        /// </summary>
        volatile private bool mIsWorking;
        //检查器锁
        private object mIsWorkingLock = new object();
        //方法
        #region 方法
        public void AddPackageName(string packageName)
        {
            // Names are accepted only between Start and Stop; a duplicate keeps its existing miss
            // count rather than restarting at 0.
            if (mIsWorking && !string.IsNullOrEmpty(packageName))
            {
                using (mPackageNameDicLocker.WriteLock()) // 写锁
                { 
                    if (!this.mPackageNameDic.ContainsKey(packageName))
                    {
                        this.mPackageNameDic.Add(packageName, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a snapshot copy of the pending names, so the caller can iterate it while the
        /// polling handler changes the dictionary; the poller uses its count to skip querying the
        /// device when nothing is pending.
        /// </summary>
        public List<String> GetPackageName()
        {
            List<String> retList = new List<String>();
            using (mPackageNameDicLocker.ReadLock()) // 读取锁
            {
                foreach (KeyValuePair<string, int> kvp in mPackageNameDic)
                {
                    retList.Add(kvp.Key);
                }
            }
            return retList;
        }
        #endregion
        //单例
        #region
        //数据
        #region 数据
        private InstalledAppsPolling mInstalledAppsPolling;
        private static InstallChecker sInstance;
        private AndroidMobile mAndroidMobile;
        static private object sInstanceLock = new object();
        #endregion
        //方法
        #region 方法
        public static InstallChecker GetInstance()
        {
            if (sInstance == null)
            {
                //双重锁
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new InstallChecker();
                    }
                }
            }
            return sInstance;
        }
        private InstallChecker()
        {
            // The handler is attached once, when the singleton is built, and stays attached across
            // Start/Stop cycles; Start and Stop only toggle the polling timer.
            this.mInstalledAppsPolling = InstalledAppsPolling.GetInstance();
            this.mInstalledAppsPolling.ReceivedInstallerAppsInfo
                += new EventHandler<InstallerAppsInfoEventArgs>(mInstalledAppsPolling_ReceivedInstallerAppsInfo);
        }
        #endregion
        #endregion
        //控制接口
        #region 控制接口
        //控制
        #region 控制
        public void Start(IAndroidMobile mobile)
        {
            lock (this.mIsWorkingLock)
            {
                if (this.mIsWorking) return;

                mIsWorking = true;
                using (mPackageNameDicLocker.WriteLock()) // 写锁
                {
                    // Each session starts with no pending names, discarding any left from a
                    // previous device.
                    this.mPackageNameDic.Clear();
                }
                // The cast throws InvalidCastException for any other IAndroidMobile
                // implementation; a null mobile passes, skips the USB subscription, and leaves the
                // poller with no device to query.
                mAndroidMobile = (AndroidMobile)mobile;
                ///1启动应用查询轮询线程
                ///2挂接USB事件，在USB断开时触发
                this.mInstalledAppsPolling.Start(mAndroidMobile);
                if (mAndroidMobile != null)
                {
                    mAndroidMobile.PhoneUSBDisconnected += new EventHandler(mobile_PhoneUSBDisconnected);
                }
            }
        }

        public void Stop()
        {
            lock (this.mIsWorkingLock)
            {
                if (!mIsWorking) return;

                mIsWorking = false;

                this.mInstalledAppsPolling.Stop();
                if (mAndroidMobile != null)
                {
                    // Removing a freshly created delegate works because delegate equality compares
                    // target and method.
                    mAndroidMobile.PhoneUSBDisconnected -= new EventHandler(mobile_PhoneUSBDisconnected);
                }

            }
        }
        /// <summary>
        /// Detaches itself so one disconnect is reported only once; pending names are copied under
        /// the read lock and the event is raised after that lock is released.
        /// </summary>
        private void mobile_PhoneUSBDisconnected(object sender, EventArgs e)
        {
            AndroidMobile mobile = this.mAndroidMobile;
            if (mobile != null)
            {
                mobile.PhoneUSBDisconnected -= new EventHandler(mobile_PhoneUSBDisconnected);
            }
            //获得要触发的列表
            List<String> list = new List<string>();
            using (mPackageNameDicLocker.ReadLock()) // 读取锁
            {
                foreach (KeyValuePair<string, int> kvp in mPackageNameDic)
                {
                    list.Add(kvp.Key);
                }
            }
            //触发事件
            if (list.Count != 0)
            {
                OnInstallFailed(new FailedEventArgs(list, "设备已断开"));
            }
        }
        #endregion
        ///消息传达
        #region 消息传达
        public event EventHandler<SucceededEventArgs> InstallSucceeded;
        public event EventHandler<FailedEventArgs> InstallFailed;

        protected void OnInstallSucceeded(SucceededEventArgs e)
        {
            if (InstallSucceeded != null)
            {
                InstallSucceeded(this, e);
            }
        }

        protected void OnInstallFailed(FailedEventArgs e)
        {
            if (InstallFailed != null)
            {
                InstallFailed(this, e);
            }
        }
        #endregion
        #endregion


        //内部实现
        #region 内部实现
        //由于轮询较长时间，需要考虑当前已存在的应用已列表的方式查看，不能单一的使用拿新应用的方式判断
        private Dictionary<String,int> mPackageNameDic = new Dictionary<string,int>();
        private ReaderWriterObjectLocker mPackageNameDicLocker=new  ReaderWriterObjectLocker();
        /// <summary>
        /// A name fails on the third polled result that lacks it: its count goes 0 to 1 to 2, then
        /// 3 exceeds 2, which with the 30 s poll interval is about 90 s.
        /// </summary>
        private const int MAX_CHECK_COUNT = 2;
        private void mInstalledAppsPolling_ReceivedInstallerAppsInfo(object sender, InstallerAppsInfoEventArgs e)
        {
            String appsStr = e.InstallerAppsStr;
            // An empty result leaves every miss count unchanged.
            if (!string.IsNullOrEmpty(appsStr))
            {
                List<String> failedlist = new List<string>();
                using (mPackageNameDicLocker.WriteLock()) // 写锁
                {
                    // 原始键值列表
                    List<String> lastList = new List<string>(this.mPackageNameDic.Keys);

                    // Iterates a copy of the keys so entries can be removed from the dictionary
                    // inside the loop.
                    for (int index = lastList.Count - 1; index >= 0; index--)
                    {
                        String str = lastList[index];
                        // 包含在此
                        if (appsStr.Contains(String.Format("\"PakcageName\":\"{0}\"", str)))
                        {
                            this.mPackageNameDic.Remove(str);
                            // Raised while the write lock is still held, so success handlers run
                            // inside it.
                            OnInstallSucceeded(new SucceededEventArgs(str));
                        }
                        else//否则累加
                        {
                            int count = this.mPackageNameDic[str];
                            count++;
                            //大于阀值直接失败
                            if (count > MAX_CHECK_COUNT)
                            {
                                this.mPackageNameDic.Remove(str);
                                failedlist.Add(str);
                            }
                            else
                            {//否则直接加1
                                this.mPackageNameDic[str] = count;
                            }
                        }
                    }
                }
                //事件触发
                if (failedlist.Count != 0)
                {
                    // Timeouts are gathered and raised as one event, after the write lock is
                    // released.
                    OnInstallFailed(new FailedEventArgs(failedlist, "安装失败（TO）"));
                }
            }
        }
        #endregion
    }
}
