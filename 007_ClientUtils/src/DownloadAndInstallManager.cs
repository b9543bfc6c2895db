/*
 * Singleton facade over three worker singletons: TaskWorker queues tasks, DownloaderWorker
 * downloads them and InstallerWorker installs them. The constructor subscribes to the workers'
 * events and re-raises them as this class's events. A 500 ms timer throttles status updates that
 * are not forced, and a 1 s timer reports the downloaded total and resets the daily counters when
 * the date changes. SetMobile must be called before Start. Start starts both timers and the three
 * workers. Stop raises BeforeStop, stops everything, and builds an order from the final task
 * statuses, which it queues in OrderOutbox.
 */
using AppLib;
using AssistantDataProvider;
using ICSharpCode.SharpZipLib.Zip;
using MobileUtil2;
using OrderUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Tools;
using Tools.XYApi;
using System.Linq;
using System.Timers;

namespace ClientUtils
{
    /// <summary>
    /// 下载及安装管理器
    /// </summary>
    public class DownloadAndInstallManager
    {
        #region Definition

        /// <summary>
        /// Period of the status throttle timer. Each tick reopens the gate for one non-forced
        /// StatusChanged.
        /// </summary>
        private const int STATUS_CHANGED_INERVAL_TIME = 500;
        /// <summary>
        /// Period of the timer that checks the day and re-reports the downloaded total.
        /// </summary>
        private const int DOWNLOADED_TOTAL_CHANGED_INTERVAL_TIME = 1000;
        private Tools.ClientTypeMode mClientTypeMode;
        private string mSavePath;

        private IMobile mMobile;
        /// <summary>
        /// Raw installed-apps text from SetInstalledString. Stop searches it by substring to mark
        /// installed apps as repeats; while it is null, that check is skipped.
        /// </summary>
        private string mInstalledAppsStr;

        /// <summary>
        /// Volatile because the timer callbacks read it on thread-pool threads while Start and Stop
        /// change it.
        /// </summary>
        private volatile bool mIsWorking = false;

        private static DownloadAndInstallManager sInstance;
        private static object sInstanceLock = new object();


        public event StatusChangedEventHandler StatusChanged = null;

        private System.Timers.Timer mStatusChangedTimer;

        /// <summary>
        /// Gate for throttled status events. The status timer sets it to true on every tick, and
        /// OnStatusChanged clears it after raising, so non-forced updates get through at most about
        /// once per tick.
        /// </summary>
        private volatile bool mIsCanTriggerStatusChanged = false;

        public event DownloadedAppCountChangedEventHandler DownloadedAppCountChanged = null;

        public event DownloadedTotalChangedEventHandler DownloadedTotalChanged = null;

        public event SubmitPackageExtraMessageEventHandler SubmitPackageExtraMessage = null;

        public event SubmitAppExtraMessageEventHandler SubmitAppExtraMessage = null;

        public event RequestTaskTimeOutEventHandler RequestTaskTimeOut = null;

        public event EventHandler BeforeStop = null;

        public string CustomPhoneNumber { get; set; }

        /// <summary>
        /// Day the counters belong to. The total timer compares it with the current date to detect
        /// midnight.
        /// </summary>
        private DateTime mTodayDateTime;
        private System.Timers.Timer mDownloadedTotalTimer;
        /// <summary>
        /// Carried-over byte total that is added to TaskWorker's current total before reporting. It
        /// is reset to 0 when the day changes.
        /// </summary>
        private long mOriginalDownloadedTotalLength = 0;
        /// <summary>
        /// Last total that was reported, used to skip unchanged ticks. Start sets it to -1 so the
        /// first tick differs from any non-negative total and always reports.
        /// </summary>
        private long mPreDownloadedTotalLength = 0;
        /// <summary>
        /// Apps downloaded today. It is changed under mDownloadedAppCountLock, seeded by
        /// SetInitDownloadedAppCount and reset to 0 at a day change.
        /// </summary>
        private long mDownloadedAppCount = 0;
        private object mPreDownloadedTotalLengthLock = new object();
        private object mDownloadedAppCountLock = new object();


        #endregion

        #region Function

        /// <summary>
        /// 获取或设置代理
        /// </summary>
        public WebProxy Proxy
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置下载保存路径
        /// </summary>
        public string SavePath
        {
            get
            {
                return mSavePath;
            }
            set
            {
                // A null or empty value falls back to a folder named "app" inside the parent of
                // the application base directory, the same default the constructor uses.
                if (!string.IsNullOrEmpty(value))
                {
                    mSavePath = value;
                }
                else
                {
                    DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    mSavePath = System.IO.Path.Combine(root.Parent.FullName, "app");
                }
                // The path is pushed to OfflineTaskWorker at once, whereas TaskWorker only
                // receives it in Start, so a change made while running reaches TaskWorker only on
                // the next Start.
                OfflineTaskWorker.GetInstance().SavePath = mSavePath;
            }
        }

        /// <summary>
        /// 获取或设置信用订单通道
        /// </summary>
        public string XY_OrderChannel
        {
            set
            {
                InstallerWorker.GetInstance().XY_OrderChannel = value;
            }
            get
            {
                return InstallerWorker.GetInstance().XY_OrderChannel;
            }
        }

        /// <summary>
        /// 获取或设置应用安装位置（仅安卓有效）
        /// </summary>
        /// <param name="apkInstallLocation">应用安装位置选项</param>
        public void SetApkInstallLocation(ApkInstallLocationMode apkInstallLocation)
        {
            InstallerWorker.GetInstance().SetApkInstallLocation(apkInstallLocation);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        DownloadAndInstallManager()
        {
            DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            mSavePath = System.IO.Path.Combine(root.Parent.FullName, "app");

            TaskWorker.GetInstance().StatusChanged += downloadAndInstallManager_StatusChanged;
            TaskWorker.GetInstance().AppFileExisted += downloadAndInstallManager_AppFileExisted;
            TaskWorker.GetInstance().ExistedAppCountChanged += downloadAndInstallManager_ExistedAppCountChanged;

            DownloaderWorker.GetInstance().StatusChanged += downloadAndInstallManager_StatusChanged;
            DownloaderWorker.GetInstance().DownloadedSucceeded += downloadAndInstallManager_DownloadedSucceeded;

            InstallerWorker.GetInstance().StatusChanged += downloadAndInstallManager_StatusChanged;

            TaskWorker.GetInstance().SubmitPackageExtraMessage += downloadAndInstallManager_SubmitPackageExtraMessage;

            TaskWorker.GetInstance().RequestTaskTimeOut += downloadAndInstallManager_RequestTaskTimeOut;
        }

        /// <summary>
        /// 获取更新管理器实例
        /// </summary>
        /// <returns>一个更新管理器实例</returns>
        public static DownloadAndInstallManager GetInstance()
        {
            // The lock ensures that only one instance is created when several threads call this at
            // the same time.
            lock (sInstanceLock)
            {
                if (null == sInstance)
                {
                    sInstance = new DownloadAndInstallManager();
                }
            }
            return sInstance;
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="appInfoDic">应用Info</param>
        public void AddTask(Dictionary<ServerAppInfo, string> appInfoDic, string packageId = null, string packageExtraMessage = null)
        {
            TaskWorker.GetInstance().AddTask(appInfoDic, packageId, packageExtraMessage);
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="appInfoList">应用Info List</param>
        public void AddTask(List<XYAppInfo> appInfoList)
        {
            // Converts each XYAppInfo into a ServerAppInfo. ITunesId fills AppId, AppIdForOrder
            // and AppleId, MD5 is left null, and each entry is added with a null value.
            Dictionary<ServerAppInfo, string> serverInfoDic = new Dictionary<ServerAppInfo, string>();
            foreach (XYAppInfo xyAppInfo in appInfoList)
            {
                ServerAppInfo serverInfo = new ServerAppInfo();
                serverInfo.AppId = xyAppInfo.ITunesId;
                serverInfo.AppIdForOrder = xyAppInfo.ITunesId;
                serverInfo.AppleId = xyAppInfo.ITunesId;
                serverInfo.AppName = xyAppInfo.Title;
                if (!string.IsNullOrEmpty(xyAppInfo.PListUrl))
                {
                    // A non-empty plist URL marks the app as a personal Apple app and carries that
                    // URL along.
                    serverInfo.IsPersionalAppleApp = true;
                    serverInfo.PListUrl = xyAppInfo.PListUrl;
                }
                serverInfo.IsMatch = true;
                serverInfo.MD5 = null;
                serverInfo.PackageName = xyAppInfo.BundleId;
                string fileName = serverInfo.AppName;
                // Each character that is invalid in a file name becomes an underscore. For
                // example, the title "A/B" with bundle "com.x" yields the path
                // Apple\A_B_com.x\A_B.ipa.
                foreach (char invalidChar in System.IO.Path.GetInvalidFileNameChars())
                {
                    fileName = fileName.Replace(invalidChar, '_');
                }
                serverInfo.RelativePath = @"Apple\" + fileName + "_" + serverInfo.PackageName + @"\" + fileName + ".ipa";
                serverInfo.Size = xyAppInfo.Size;
                serverInfo.URL = xyAppInfo.ResUrl;
                serverInfo.Version = xyAppInfo.Version;
                // Dictionary.Add throws on a duplicate key. ServerAppInfo does not override
                // equality, so each new instance is a distinct key.
                serverInfoDic.Add(serverInfo, null);
               
            }

            // An empty input list sends nothing to TaskWorker.
            if (serverInfoDic.Count != 0)
            {
                AddTask(serverInfoDic);
            }
        }

        /// <summary>
        /// 添加离线任务
        /// </summary>
        /// <param name="templateIdList">制作模板ID列表</param>
        /// <returns>true:在线,false:不在线</returns>
        public bool AddOfflineTask(List<String> templateIdList)
        {
            // Returns TaskWorker's answer unchanged; the documented meaning is true when online.
            return TaskWorker.GetInstance().AddOfflineTask(templateIdList);
        }

        public void AddOfflineTask(List<String> templateIdList, string packageId)
        {
            TaskWorker.GetInstance().AddOfflineTask(templateIdList, packageId);
        }

        public bool ReDownload(String id)
        {
            return TaskWorker.GetInstance().ReDownload(id);
        }

        public bool ReInstall(String id)
        {
            return TaskWorker.GetInstance().ReInstall(id);
        }

        public bool CancelTask(String id)
        {
            return TaskWorker.GetInstance().CancelTask(id);
        }

        protected void OnStatusChanged(List<AppTask> taskStatus, int installSucceededCount)
        {
            // Nothing is raised while stopped. Clearing the gate after raising makes later
            // non-forced updates wait for the next timer tick.
            if (mIsWorking && StatusChanged != null)
            {
                StatusChanged(this, taskStatus, installSucceededCount);
                mIsCanTriggerStatusChanged = false;
            }
        }

        protected void OnDownloadedAppCountChanged(long downloadedAppCount)
        {
            if (DownloadedAppCountChanged != null)
            {
                DownloadedAppCountChanged(this, downloadedAppCount);
            }
        }

        protected void OnDownloadedTotalChanged(double downloadedTotalLength)
        {
            if (DownloadedTotalChanged != null)
            {
                DownloadedTotalChanged(this, downloadedTotalLength);
            }
        }

        protected void OnSubmitPackageExtraMessage(string packageId, string packageExtraMessage)
        {
            var tmpPackageId = packageId;
            var tmpPackageExtraMessage = packageExtraMessage;
            if (SubmitPackageExtraMessage != null)
            {
                SubmitPackageExtraMessage(this, tmpPackageId, tmpPackageExtraMessage);
            }
        }

        protected void OnSubmitAppExtraMessage(AppTask task)
        {
            if (SubmitAppExtraMessage != null)
            {
                SubmitAppExtraMessage(this, task);
            }
        }

        protected void OnRequestTaskTimeOut(string error)
        {
            var tmpError = error;
            if (RequestTaskTimeOut != null)
            {
                RequestTaskTimeOut(this, tmpError);
            }
        }

        protected void OnBeforeStop(EventArgs e)
        {
            if (this.BeforeStop != null)
            {
                BeforeStop(this, e);
            }
        }


        void downloadAndInstallManager_SubmitPackageExtraMessage(object sender, string packageId, string packageExtraMessage)
        {
            OnSubmitPackageExtraMessage(packageId, packageExtraMessage);
        }

        void downloadAndInstallManager_DownloadedSucceeded(object sender, AppTask task)
        {
            // The count is raised inside the lock so listeners receive increasing values in order,
            // even when two download threads succeed at the same time.
            lock (mDownloadedAppCountLock)
            {
                mDownloadedAppCount++;
                OnDownloadedAppCountChanged(mDownloadedAppCount);
            }
            // Only tasks that are not App Store tasks trigger the extra-message event; App Store
            // tasks are counted only.
            if (!task.IsAppStore)
            {
                OnSubmitAppExtraMessage(task);
            }
        }

        void downloadAndInstallManager_ExistedAppCountChanged(object sender, System.EventArgs e)
        {
            // A file that already exists counts as a downloaded app, the same as a fresh download.
            lock (mDownloadedAppCountLock)
            {
                mDownloadedAppCount++;
                OnDownloadedAppCountChanged(mDownloadedAppCount);
            }
        }

        void downloadAndInstallManager_AppFileExisted(object sender, AppTask task)
        {
            if (!task.IsAppStore)
            {
                OnSubmitAppExtraMessage(task);
            }
        }

        public void SetInstallType(InstallType installPos)
        {
            InstallerWorker.GetInstance().InstallPos = installPos;
        }

        public void Start()
        {
            // Calling this while already working does nothing.
            if (!mIsWorking)
            {
                if (null == mMobile)
                {
                    // Fails if SetMobile has not supplied a mobile, because Stop needs it to build
                    // the order.
                    throw new ArgumentNullException(GetType().FullName + ": 手机对象不能为空");
                }
                mIsWorking = true;
                mTodayDateTime = DateTime.Now;
                mPreDownloadedTotalLength = -1;
                
                TaskWorker.GetInstance().Proxy = Proxy;
                TaskWorker.GetInstance().SavePath = mSavePath;
                // Stop disposes the timers and sets them to null, so each Start after a Stop
                // creates fresh ones.
                if (null == mStatusChangedTimer) {
                    mStatusChangedTimer = new System.Timers.Timer();
                    mStatusChangedTimer.Elapsed += mStatusChangedTimer_Elapsed;
                    mStatusChangedTimer.Interval = STATUS_CHANGED_INERVAL_TIME;
                    mStatusChangedTimer.Start();
                }
                if (null == mDownloadedTotalTimer)
                {
                    mDownloadedTotalTimer = new System.Timers.Timer();
                    mDownloadedTotalTimer.Elapsed += mDownloadedTotalTimer_Elapsed;
                    mDownloadedTotalTimer.Interval = DOWNLOADED_TOTAL_CHANGED_INTERVAL_TIME;
                    mDownloadedTotalTimer.Start();
                }
                // Workers start in the order task, downloader, installer; Stop stops them in the
                // reverse order.
                TaskWorker.GetInstance().Start();
                DownloaderWorker.GetInstance().Start();
                InstallerWorker.GetInstance().Start();

            }
        }
        
        public void Stop()
        {
            // Any exception during shutdown or order building is logged and swallowed, so Stop
            // never throws.
            try
            {
                if (mIsWorking)
                {
                    //发送离线订单
                    OnBeforeStop(new EventArgs());
                    // Cleared before the workers stop, so status events they raise while stopping
                    // are suppressed by OnStatusChanged.
                    mIsWorking = false;
                    if (mStatusChangedTimer != null)
                    {
                        mStatusChangedTimer.Stop();
                        mStatusChangedTimer.Dispose();
                        mStatusChangedTimer = null;
                    }
                    if (mDownloadedTotalTimer != null)
                    {
                        mDownloadedTotalTimer.Stop();
                        mDownloadedTotalTimer.Dispose();
                        mDownloadedTotalTimer = null;
                    }

                    InstallerWorker.GetInstance().Stop();
                    DownloaderWorker.GetInstance().Stop();
                    TaskWorker.GetInstance().Stop();
                    // Delays all current tasks with false after the task worker has stopped.
                    TaskWorker.GetInstance().DelayCurAllTask(false);

                    //将总量天量加到初始总量上
                    long downloadedTotalLength = 0;
                    mOriginalDownloadedTotalLength += downloadedTotalLength;

                    //获取下载与安装任务
                    String strAppIds = TaskWorker.GetInstance().GetAppIds();
                    String strPackageApps = TaskWorker.GetInstance().GetPackageIds();
                    List<AppTask> curDownloadTasks = TaskWorker.GetInstance().GetCurStatus();
                    // An order of type ActiveCloseProcess is created. It is filled and queued only
                    // when TaskWorker reports app ids and the order is not null.
                    var localOrder = OrderWorker.CreateOrder(mMobile, mClientTypeMode, (int)OrderType.ActiveCloseProcess);
                    if (!string.IsNullOrEmpty(strAppIds) && localOrder != null)
                    {
                        foreach (var task in curDownloadTasks)
                        {
                            // Tasks without an order id are left out of every order list.
                            if (string.IsNullOrEmpty(task.AppIdForOrder))
                            {
                                continue;
                            }
                            if (task.TaskStatus == AppTask.TaskAllStatus.InstallSucceeded)
                            {
                                // SUCCEE_APPS is colon-joined, with SUCCEE_APPS_MD5 built in
                                // parallel. For ids a and b the result is "a:b".
                                if (string.IsNullOrEmpty(localOrder.SUCCEE_APPS))
                                {
                                    localOrder.SUCCEE_APPS += task.AppIdForOrder;
                                    localOrder.OrderExtend.SUCCEE_APPS_MD5 += task.AppMD5;
                                }
                                else
                                {
                                    localOrder.SUCCEE_APPS = localOrder.SUCCEE_APPS + ":" + task.AppIdForOrder;
                                    localOrder.OrderExtend.SUCCEE_APPS_MD5 = localOrder.OrderExtend.SUCCEE_APPS_MD5 + ":" + task.AppMD5;
                                }
                                // A succeeded package is marked as a repeat when its name appears
                                // in the installed-apps text under the "PakcageName" key exactly
                                // as written in this format string.
                                if (mInstalledAppsStr != null && !string.IsNullOrEmpty(task.PackageName) && mInstalledAppsStr.Contains(string.Format("\"PakcageName\":\"{0}\"", task.PackageName)))
                                {
                                    //redundant app
                                    if (string.IsNullOrEmpty(localOrder.REPEAT_APPS))
                                    {
                                        // The repeat list takes the form ":a:" after the first
                                        // entry and ":a:b:" after the second; the MD5 list follows
                                        // the same shape.
                                        localOrder.REPEAT_APPS = localOrder.REPEAT_APPS + ":" + task.AppIdForOrder + ":";
                                        localOrder.OrderExtend.REPEAT_APPS_MD5 = ":" + task.AppMD5 + ":";
                                    }
                                    else
                                    {
                                        localOrder.REPEAT_APPS = localOrder.REPEAT_APPS + task.AppIdForOrder + ":";
                                        localOrder.OrderExtend.REPEAT_APPS_MD5 = localOrder.OrderExtend.REPEAT_APPS_MD5 + task.AppMD5 + ":";
                                    }
                                }
                            }
                            else if (task.TaskStatus == AppTask.TaskAllStatus.InstallFailed
                                || task.TaskStatus == AppTask.TaskAllStatus.CancelInstall|| task.TaskStatus == AppTask.TaskAllStatus.WaitingInstall 
                                || task.TaskStatus == AppTask.TaskAllStatus.DownloadFailed || task.TaskStatus == AppTask.TaskAllStatus.CancelDownload 
                                || task.TaskStatus == AppTask.TaskAllStatus.WaitingDownload)
                            {
                                //失败应用描述信息
                                if (localOrder.OrderExtend.FAIL_APPS_DESC == null)
                                {
                                    // FAIL_APPS_DESC receives one ErrorInfo entry per failed task,
                                    // in the same order as FAIL_APPS.
                                    localOrder.OrderExtend.FAIL_APPS_DESC = new List<string>();
                                }
                                localOrder.OrderExtend.FAIL_APPS_DESC.Add(task.ErrorInfo);

                                if (string.IsNullOrEmpty(localOrder.FAIL_APPS))
                                {
                                    localOrder.FAIL_APPS += task.AppIdForOrder;
                                    localOrder.OrderExtend.FAIL_APPS_MD5 += task.AppMD5;
                                }
                                else
                                {
                                    localOrder.FAIL_APPS = localOrder.FAIL_APPS + ":" + task.AppIdForOrder;
                                    localOrder.OrderExtend.FAIL_APPS_MD5 = localOrder.OrderExtend.FAIL_APPS_MD5 + ":" + task.AppMD5;
                                }
                            }
                        }
                        // DOWNLOAD_APPS lists every app id from TaskWorker, whatever its status.
                        localOrder.DOWNLOAD_APPS = strAppIds;
                        localOrder.DOWNLOAD_APPRPS = strPackageApps;

                        var size = DownloaderWorker.GetInstance().ReallySucceededSize;
                        // The size is divided by 1024 using integer division, but any value from 1
                        // to 1023 becomes "1" so a small download does not show as 0. For example,
                        // 512 gives "1", 2048 gives "2" and 0 gives "0".
                        localOrder.REAL_DL_APP_SIZE = (size > 0 && size < 1024) ? "1" : (size / (1024 )).ToString();
                        var time = DownloaderWorker.GetInstance().ReallySucceededTime;
                        // The time is divided by 1000 in the same way; values from 1 to 999 become
                        // "1".
                        localOrder.REAL_DL_APP_TIME = (time > 0 && time < 1000) ? "1" : (time / (1000 )).ToString();

                        var successSize = InstallerWorker.GetInstance().ReallySucceededSize;
                        localOrder.INST_APP_SUCC_SIZE = (successSize > 0 && successSize < 1024) ? "1" : (successSize / (1024 )).ToString();
                        var successTime = InstallerWorker.GetInstance().ReallySucceededTime;
                        localOrder.INST_APP_SUCC_TIME = (successTime > 0 && successTime < 1000) ? "1" : (successTime / (1000 )).ToString();

                        if (string.IsNullOrEmpty(localOrder.MOBILE_NUM))
                        {
                            // The custom phone number is used only when the order has no mobile
                            // number; when neither exists, an empty string is used.
                            localOrder.MOBILE_NUM = CustomPhoneNumber ?? string.Empty;
                        }

                        OrderOutbox.GetInstance().Add(localOrder);
                    }
                    // Cleared on every stop made while working, even when no order was queued.
                    CustomPhoneNumber = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// Matches taskId against TemplateId without regard to case and returns the first match. A
        /// null or empty taskId, or no match, returns null.
        /// </summary>
        public AppTask GetAppTask(string taskId)
        {
            if (!string.IsNullOrEmpty(taskId))
            {
                List<AppTask> littleList = TaskWorker.GetInstance().GetCurStatus();
                foreach (AppTask apt in littleList)
                {
                    if (apt.TemplateId.Equals(taskId, StringComparison.OrdinalIgnoreCase))
                    {
                        return apt;
                    }
                }

            }
            return null;
        }

        public void DelayCurAllTask(bool isDelay)
        {
            TaskWorker.GetInstance().DelayCurAllTask(isDelay);
        }

        void mStatusChangedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Only reopens the throttle gate; the next status event from a worker does the actual
            // raising.
            mIsCanTriggerStatusChanged = true;
        }

        void mDownloadedTotalTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime tomorrrow = DateTime.Now;
            // The short date strings are compared; when the day has changed, today's app count and
            // carried-over total restart from 0.
            if (tomorrrow.ToShortDateString() != mTodayDateTime.ToShortDateString())
            {
                mDownloadedAppCount = 0;
                mOriginalDownloadedTotalLength = 0;
                mTodayDateTime = tomorrrow;
            }
            if (mIsWorking)
            {
                double newDownloadedTotalLength = 0;
                long curAllDownloadedLength = TaskWorker.GetInstance().GetCurAllDownloadedLength();

                // A tick whose total is unchanged raises nothing.
                if (mPreDownloadedTotalLength != curAllDownloadedLength)
                {
                    mPreDownloadedTotalLength = curAllDownloadedLength;
                    // The byte total is converted to MB, truncated to two decimals. For example,
                    // 5,000,000 bytes gives 500,000,000 / 1024 = 488281, then / 1024 = 476, then /
                    // 100.0 = 4.76.
                    newDownloadedTotalLength = (mOriginalDownloadedTotalLength + curAllDownloadedLength) * 100 / 1024 / 1024 / 100.0;
                    OnDownloadedTotalChanged(newDownloadedTotalLength);
                }
            }
        }

        public void SetMobile(IMobile mobile)
        {
            // The mobile is stored here for order building and passed to TaskWorker and
            // InstallerWorker; it must be set before Start.
            mMobile = mobile;
            TaskWorker.GetInstance().SetMobileId(mobile);
            InstallerWorker.GetInstance().SetMobile(mobile);
        }

        public void Init(ClientTypeMode clientTypeMode)
        {
            // Stores the client type used when Stop creates the order.
            mClientTypeMode = clientTypeMode;
        }



        void downloadAndInstallManager_StatusChanged(object sender, List<AppTask> taskStatusList, bool isMustTrigger)
        {
            // Forced events always pass; other events pass only when the timer has opened the
            // gate. The success count is read from InstallerWorker at the moment of raising.
            if (isMustTrigger || mIsCanTriggerStatusChanged)
            {
                int successCount = InstallerWorker.GetInstance().InstallSucceededCount;
                OnStatusChanged(taskStatusList, successCount);
            }
        }

        void downloadAndInstallManager_RequestTaskTimeOut(object sender, string error)
        {
            OnRequestTaskTimeOut(error);
        }


        #endregion

        public void SetInitDownloadedAppCount(long count)
        {
            // Ignored while working or when count is negative, so a running count is never
            // overwritten.
            if (!mIsWorking && count >= 0)
            {
                lock (mDownloadedAppCountLock)
                {
                    mDownloadedAppCount = count;
                }
            }
        }

        public void SetInstalledString(string str)
        {
            // Kept for the repeat check in Stop and also passed to InstallerWorker.
            mInstalledAppsStr = str;
            InstallerWorker.GetInstance().SetInstalledString(str);
        }

        public List<App> GetLocalApps()
        {
            return OfflineTaskWorker.GetInstance().GetAllOfflineApps();
        }

        public delegate void StatusChangedEventHandler(Object sender, List<AppTask> taskStatus, int installSucceededCount);

        public delegate void DownloadedAppCountChangedEventHandler(Object sender, long downloadedAppCount);

        public delegate void DownloadedTotalChangedEventHandler(Object sender, double downloadedTotalLength);
        public delegate void SubmitPackageExtraMessageEventHandler(Object sender, string packageId, string packageExtraMessage);
        public delegate void SubmitAppExtraMessageEventHandler(Object sender, AppTask task);
        public delegate void RequestTaskTimeOutEventHandler(Object sender, string error);

        ~DownloadAndInstallManager()
        {
            // Each removal uses a new delegate over the same target and method, which compares
            // equal and so removes the handler added in the constructor.
            TaskWorker.GetInstance().StatusChanged -= new TaskWorker.StatusChangedEventHandler(downloadAndInstallManager_StatusChanged);
            TaskWorker.GetInstance().AppFileExisted -= new TaskWorker.AppFileExistedEventHandler(downloadAndInstallManager_AppFileExisted);
            TaskWorker.GetInstance().ExistedAppCountChanged -= new EventHandler(downloadAndInstallManager_ExistedAppCountChanged);
            DownloaderWorker.GetInstance().StatusChanged -= new DownloaderWorker.StatusChangedEventHandler(downloadAndInstallManager_StatusChanged);
            DownloaderWorker.GetInstance().DownloadedSucceeded -= new DownloaderWorker.DownloadedSucceededEventHandler(downloadAndInstallManager_DownloadedSucceeded);
            InstallerWorker.GetInstance().StatusChanged -= new InstallerWorker.StatusChangedEventHandler(downloadAndInstallManager_StatusChanged);
            TaskWorker.GetInstance().SubmitPackageExtraMessage -= new TaskWorker.SubmitPackageExtraMessageEventHandler(downloadAndInstallManager_SubmitPackageExtraMessage);
            TaskWorker.GetInstance().RequestTaskTimeOut -= new TaskWorker.RequestTaskTimeOutEventHandler(downloadAndInstallManager_RequestTaskTimeOut);
        }
    }
}
