/*
 * Keeps one shared, lock-guarded list of app tasks for a connected mobile and moves each task
 * through download, push and install states. Tasks come from server app info or from an offline
 * store. AddTask and the package overload of AddOfflineTask work on thread-pool threads, while
 * download and install workers claim tasks through GetNextTask, which switches a waiting status to
 * its active one under the list lock. .apk files go to a push manager whose events write push
 * progress back into the task, and a one-second timer prunes the set of tasks counted as pushing.
 * Start must run before any task is accepted, and SavePath must be set before AddTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Timers;
using System.Diagnostics;
using System.Net;
using System.Threading;

using MobileUtil2;

namespace ClientUtils
{
    /// <summary>
    /// Single instance per process, reached through GetInstance; the constructor is private.
    /// </summary>
    class TaskWorker
    {
        /// <summary>
        /// Active tasks, matched by TemplateId without regard to case; reads and writes go under
        /// mTaskListLock, and GetNextTask hands out references into this list.
        /// </summary>
        private List<AppTask> mTaskList = new List<AppTask>();

        /// <summary>
        /// Tasks parked by DelayCurAllTask(true) and restored by DelayCurAllTask(false); guarded by
        /// mTaskListLock like mTaskList.
        /// </summary>
        private List<AppTask> mDelayTaskList = new List<AppTask>();

        /// <summary>
        /// Package ids seen by AddTask and the package overload of AddOfflineTask, kept unique and
        /// in arrival order for GetPackageIds.
        /// </summary>
        private List<string> mPackageIdList = new List<string>();

        /// <summary>
        /// AppIdForOrder values of tasks taken in, kept unique for GetAppIds; both id lists share
        /// mIdListLock.
        /// </summary>
        private List<string> mAppIdList = new List<string>();

        /// <summary>
        /// MODEL_ID of the current device as set by SetMobileId; passed to the offline store when
        /// an offline package is loaded.
        /// </summary>
        private string mMobileId;

        /// <summary>
        /// Limit compared against mPushCheckList.Count by the delegate handed to the push manager
        /// factory.
        /// </summary>
        private int mMaxPushCount = 3;
        /// <summary>
        /// Tasks for which WillPush fired and that the timer has not yet pruned; holds at most one
        /// entry per TemplateId.
        /// </summary>
        private List<AppTask> mPushCheckList = new List<AppTask>();
        private Tools.ReaderWriterObjectLocker mPushCheckListLocker = new Tools.ReaderWriterObjectLocker();
        /// <summary>
        /// Milliseconds between runs of mPushCheckTimer_Elapsed.
        /// </summary>
        private int mPushCheckIntervalTime = 1000;

        /// <summary>
        /// Guards mTaskList and mDelayTaskList together, and is held while a status is read and
        /// switched, so two workers cannot claim the same task.
        /// </summary>
        private object mTaskListLock = new object();

        private object mIdListLock = new object();

        /// <summary>
        /// Handlers receive a list of task clones; isMustTrigger is true for every raise in this
        /// class except the per-progress Pushing updates.
        /// </summary>
        private event StatusChangedEventHandler _StatusChanged;
        public event StatusChangedEventHandler StatusChanged
        {
            add
            {
                this._StatusChanged += value;
            }
            remove
            {
                if (this._StatusChanged != null)
                {
                    this._StatusChanged -= value;
                }
            }
        }
        public delegate void StatusChangedEventHandler(object sender, List<AppTask> taskStatusList, bool isMustTrigger);

        private event AppFileExistedEventHandler _AppFileExisted;
        /// <summary>
        /// Raised from AddTask with a clone of a task whose file was found present and matching,
        /// after that task has been routed to push or install.
        /// </summary>
        public event AppFileExistedEventHandler AppFileExisted
        {
            add
            {
                this._AppFileExisted += value;
            }
            remove
            {
                if (this._AppFileExisted != null)
                {
                    this._AppFileExisted -= value;
                }
            }
        }

        public delegate void AppFileExistedEventHandler(object sender, AppTask task);

        /// <summary>
        /// Raised once for each file reported through OnAppFileExisted and once for each task newly
        /// added by the package overload of AddOfflineTask.
        /// </summary>
        private event EventHandler _ExistedAppCountChanged;
        public event EventHandler ExistedAppCountChanged
        {
            add
            {
                this._ExistedAppCountChanged += value;
            }
            remove
            {
                if (this._ExistedAppCountChanged != null)
                {
                    this._ExistedAppCountChanged -= value;
                }
            }
        }

        /// <summary>
        /// Raised by AddTask the first time a non-empty package id arrives together with a
        /// non-empty extra message.
        /// </summary>
        private event SubmitPackageExtraMessageEventHandler _SubmitPackageExtraMessage;
        public event SubmitPackageExtraMessageEventHandler SubmitPackageExtraMessage
        {
            add
            {
                this._SubmitPackageExtraMessage += value;
            }
            remove
            {
                if (this._SubmitPackageExtraMessage != null)
                {
                    this._SubmitPackageExtraMessage -= value;
                }
            }
        }
        public delegate void SubmitPackageExtraMessageEventHandler(object sender, string packageId, string packageExtraMessage);

        private event RequestTaskTimeOutEventHandler _RequestTaskTimeOut;
        public event RequestTaskTimeOutEventHandler RequestTaskTimeOut
        {
            add
            {
                this._RequestTaskTimeOut += value;
            }
            remove
            {
                if (this._RequestTaskTimeOut != null)
                {
                    this._RequestTaskTimeOut -= value;
                }
            }
        }
        public delegate void RequestTaskTimeOutEventHandler(object sender, string error);

        /// <summary>
        /// Selects the status pair GetNextTask uses: Downloader maps WaitingDownload to
        /// Downloading, and Installer maps WaitingInstall to Installing.
        /// </summary>
        public enum TaskType
        {
            Downloader = 0,
            Installer = 1,
        }

        private static object sInstanceLock = new object();
        private static TaskWorker sInstance;

        /// <summary>
        /// Read by thread-pool work items without a lock; volatile so that a Stop on another thread
        /// is seen by the loop in AddTask, which then breaks before the next app.
        /// </summary>
        private volatile bool mIsWorking;

        /// <summary>
        /// Assigned into each AppTask when appInfo2Task builds it, so a later change reaches only
        /// tasks created afterwards.
        /// </summary>
        private System.Net.WebProxy mProxy = null;
        public System.Net.WebProxy Proxy
        {
            get { return mProxy; }
            set { mProxy = value; }
        }

        private String mSavePath = null;

        /// <summary>
        /// Push manager built by the factory in the constructor; SetMobileId supplies the device it
        /// pushes to.
        /// </summary>
        private InstallerManagerUtils.IPushManager mPushManager;
        private System.Timers.Timer mPushCheckTimer;

        /// <summary>
        /// Root folder for downloads; appInfo2Task joins it with each app's relative path and
        /// rejects results that fall outside it.
        /// </summary>
        public String SavePath
        {
            get
            {
                return mSavePath;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    mSavePath = value;
                }
                else
                {
                    // A null or empty value falls back to a folder named app beside the program's
                    // own folder: with a base directory of C:\prog\bin\ the result is C:\prog\app.
                    DirectoryInfo curDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    mSavePath = System.IO.Path.Combine(curDir.Parent.FullName, "app");
                }
            }
        }

        /// <summary>
        /// The timer is created disabled and Start enables it. The push manager is subscribed to
        /// all five push events, so push outcomes flow back into the tasks.
        /// </summary>
        private TaskWorker()
        {
            mPushCheckTimer = new System.Timers.Timer();
            mPushCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(mPushCheckTimer_Elapsed);
            mPushCheckTimer.Interval = mPushCheckIntervalTime;
            mPushCheckTimer.Enabled = false;

            // The factory receives a delegate that reports, under the read lock, whether fewer
            // than mMaxPushCount tasks sit in mPushCheckList. WillPush adds entries and the timer
            // removes them, so with the limit of 3 the answer turns false once three tasks are
            // tracked and true again after one is pruned.
            mPushManager = DynaimicInterface.DynamicFactory.CreatePushManager(() => 
            {
                using (mPushCheckListLocker.ReadLock())
                {
                    return mPushCheckList.Count < mMaxPushCount;
                }
            });
            mPushManager.PushSucceeded += new EventHandler<Tools.TaskArgs>(mPushManager_PushSucceeded);
            mPushManager.PushFailed += new EventHandler<Tools.TaskArgs>(mPushManager_PushFailed);
            mPushManager.Pushing += new EventHandler<Tools.TaskArgs>(mPushManager_Pushing);
            mPushManager.WillPush += new EventHandler<Tools.TaskArgs>(mPushManager_WillPush);
            mPushManager.PushWaiting += new EventHandler<Tools.TaskArgs>(mPushManager_PushWaiting);
        }

        /// <summary>
        /// Runs on a timer thread every mPushCheckIntervalTime milliseconds while working. It frees
        /// push slots first for tasks parked by DelayCurAllTask, then for tasks whose push has
        /// ended.
        /// </summary>
        void mPushCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (mDelayTaskList.Count > 0)
            {
                // Each parked task's TemplateId is matched against the tracked push tasks without
                // regard to case; the write lock is taken per task inside the task list lock.
                lock (mTaskListLock)
                {
                    foreach(var task in mDelayTaskList)
                    {
                        using(mPushCheckListLocker.WriteLock())
                        {
                            mPushCheckList.RemoveAll(t => t.TemplateId.Equals(task.TemplateId, StringComparison.OrdinalIgnoreCase));
                        }
                    }
                }
            }

            // A task stays tracked only while its status is Push or WaitingInstall; any other
            // status, such as Installing or InstallFailed, frees its slot.
            using (mPushCheckListLocker.WriteLock())
            {
                mPushCheckList.RemoveAll(
                    t => (t.TaskStatus != AppTask.TaskAllStatus.Push && t.TaskStatus != AppTask.TaskAllStatus.WaitingInstall)      // 已结束推送
                    );
            }
        }

        /// <summary>
        /// The push manager has queued the task: status becomes Push, progress is reset to "0", and
        /// listeners must be told.
        /// </summary>
        void mPushManager_PushWaiting(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                task.PushStatus = AppTask.PushAppStatus.PushWaiting;
                task.TaskStatus = AppTask.TaskAllStatus.Push;
                task.PushProgress = "0";
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// Copies the manager's progress string into the task and raises the event with
        /// isMustTrigger false, the one non-forced status raise in this class.
        /// </summary>
        void mPushManager_Pushing(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                task.PushStatus = AppTask.PushAppStatus.Pushing;
                task.TaskStatus = AppTask.TaskAllStatus.Push;
                task.PushProgress = e.Task.PushProgres;
                OnStatusChanged(task, false);
            }
        }

        /// <summary>
        /// A failed push still moves the task to WaitingInstall, the same as a success, so the
        /// install worker picks it up next. The task is also dropped from the push manager.
        /// </summary>
        void mPushManager_PushFailed(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                task.PushStatus = AppTask.PushAppStatus.PushFailed;
                task.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;
                mPushManager.RemoveTask(task.TemplateId);
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// After a successful push the task leaves the push manager and becomes WaitingInstall; the
        /// PushSucceeded status is what stops ReInstall from pushing it again.
        /// </summary>
        void mPushManager_PushSucceeded(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                task.PushStatus = AppTask.PushAppStatus.PushSucceeded;
                task.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;
                mPushManager.RemoveTask(task.TemplateId);
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// Records the task in mPushCheckList once per TemplateId before announcing it, so the
        /// capacity delegate counts it from this point on.
        /// </summary>
        void mPushManager_WillPush(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                using (mPushCheckListLocker.WriteLock())
                {
                    if (mPushCheckList.FindIndex(t => t.TemplateId.Equals(task.TemplateId, StringComparison.OrdinalIgnoreCase)) == -1)
                        mPushCheckList.Add(task);
                }

                task.PushStatus = AppTask.PushAppStatus.Pushing;
                task.TaskStatus = AppTask.TaskAllStatus.Push;
                task.PushProgress = "0";
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// Handlers for an App Store purchase flow; like the push handlers, they find the AppTask
        /// in TaskArgs.Obj.
        /// </summary>
        void mBuyAppStore_BuyAppWaiting(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
            if (task != null)
            {
                task.BuyStatus = AppTask.BuyAppleAppStatus.BuyWaiting;
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// A failed purchase ends the task as InstallFailed with the purchase error copied in,
        /// which is one of the states ReInstall accepts.
        /// </summary>
        void mBuyAppStore_BuyAppFailed(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
           
            if (task != null)
            {
                task.BuyStatus = AppTask.BuyAppleAppStatus.BuyFailed;
                task.TaskStatus = AppTask.TaskAllStatus.InstallFailed;
                task.ErrorInfo = e.Task.ErrorInfo;
                OnStatusChanged(task, true);
            }
        }

        /// <summary>
        /// Only records BuySucceeded and raises no event; GetNextTask(Installer) hands out an App
        /// Store task only once this status is set.
        /// </summary>
        void mBuyAppStore_BuyAppSucceeded(object sender, Tools.TaskArgs e)
        {
            var task = e.Task.Obj as AppTask;
         
            if (task != null)
            {
                task.BuyStatus = AppTask.BuyAppleAppStatus.BuySucceeded;
            }
        }

        /// <summary>
        /// Lazy creation runs under sInstanceLock, so concurrent first calls still build a single
        /// instance.
        /// </summary>
        public static TaskWorker GetInstance()
        {
            lock (sInstanceLock)
            {
                if (sInstance == null)
                {
                    sInstance = new TaskWorker();
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns at once when not working. Otherwise the whole dictionary is processed on a
        /// thread-pool thread, so tasks appear later through StatusChanged rather than on return.
        /// Each key is a server app and its value is that app's extra message.
        /// </summary>
        public void AddTask(Dictionary<ServerAppInfo, string> appInfoDic, string packageId = null, string packageExtraMessage = null)
        {
            if (!mIsWorking)
            {
                return;
            }
            
            System.Threading.ThreadPool.QueueUserWorkItem((state) =>
            {
                if (appInfoDic != null)
                {
                    // A package id is recorded, and its extra message submitted, only the first
                    // time it is seen; a repeated package id adds apps without resubmitting the
                    // message.
                    if (!string.IsNullOrEmpty(packageId) && !mPackageIdList.Contains(packageId))
                    {
                        lock (mIdListLock)
                        {
                            mPackageIdList.Add(packageId);
                        }

                        if (!string.IsNullOrEmpty(packageExtraMessage))
                        {
                            OnSubmitPackageExtraMessage(packageId, packageExtraMessage);
                        }
                    }
                    foreach (var pair in appInfoDic)
                    {
                        try
                        {
                            ServerAppInfo curAppInfo = pair.Key;
                            string curAppExtra = pair.Value;
                            // A Stop during processing ends the loop before the next app; apps
                            // already handled stay in the list.
                            if (!mIsWorking)
                            {
                                break;
                            }
                            // Apps with no info, no AppId or no AppIdForOrder are skipped silently
                            // and never reach mAppIdList.
                            if (curAppInfo == null || curAppInfo.AppId == null || string.IsNullOrEmpty(curAppInfo.AppIdForOrder))
                            {
                                continue;
                            }

                            AppTask curTaskInfo = appInfo2Task(curAppInfo);
                            Logger.Logger.GetLogger(this).Info("添加任务: AppName=" + curTaskInfo.AppName + " AppPath=" + curTaskInfo.AppSavePath);
                            bool isMatched = curAppInfo.IsMatch;
                            bool haveFileExisted = false;
                            string appIdForOrder = curAppInfo.AppIdForOrder;
                            string tempAppId = curTaskInfo.TemplateId;

                            curTaskInfo.ExtraMessage = curAppExtra;

                            // For an App Store .ipa, the web api returns the URL and file path
                            // last stored for this package name. The stored file is reused only
                            // when its URL equals the current one and the file still exists.
                            // Otherwise the new URL and save path are stored and any file already
                            // at the save path is deleted, so it is downloaded fresh.
                            if (!string.IsNullOrEmpty(curTaskInfo.AppIdForAppStore) && curTaskInfo.AppSavePath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
                            {
                                string oldAppUrl = null;
                                string appFilePath = null;
                                Tools.XYApi.XYZSWebApi.GetAppleAppInfo(curTaskInfo.PackageName, out oldAppUrl, out appFilePath);
                               
                                if (!string.IsNullOrEmpty(oldAppUrl) && !string.IsNullOrEmpty(appFilePath) && curTaskInfo.AppURL.Equals(oldAppUrl, StringComparison.OrdinalIgnoreCase))
                                {
                                    // On reuse the task points at the stored file path, which need
                                    // not lie under the usual save path.
                                    if (File.Exists(appFilePath))
                                    {
                                        haveFileExisted = true;
                                        curTaskInfo.AppSavePath = appFilePath;
                                    }
                                    else
                                    {
                                        haveFileExisted = false;
                                        Tools.XYApi.XYZSWebApi.AddOrUpdateAppleAppInfo(curTaskInfo.PackageName, curTaskInfo.AppURL, curTaskInfo.AppSavePath);
                                        if (File.Exists(curTaskInfo.AppSavePath))
                                        {
                                            try
                                            {
                                                File.Delete(curTaskInfo.AppSavePath);
                                            }
                                            catch (Exception ex_delete)
                                            {

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    haveFileExisted = false;
                                    Tools.XYApi.XYZSWebApi.AddOrUpdateAppleAppInfo(curTaskInfo.PackageName, curTaskInfo.AppURL, curTaskInfo.AppSavePath);
                                    if (File.Exists(curTaskInfo.AppSavePath))
                                    {
                                        try
                                        {
                                            File.Delete(curTaskInfo.AppSavePath);
                                        }
                                        catch (Exception ex_delete)
                                        {

                                        }
                                    }              
                                }
                            }
                            else
                            {
                                // Other apps count as present only if a file at the save path has
                                // the expected MD5; a missing file or an empty MD5 gives false.
                                haveFileExisted = checkFileMD5(curTaskInfo.AppSavePath, curTaskInfo.AppMD5);
                            }

                            AppTask addTask = null; 
                            // Merges with an existing task of the same TemplateId. A NoMatch
                            // result wins over everything else. A task in NetworkError, ReAddTask
                            // or InvalidTask is replaced by the fresh task, which keeps the old
                            // extra message. A Downloading task is left alone, and any other task
                            // is rewound to WaitingDownload or Init depending on the file check.
                            lock (mTaskListLock)
                            {
                                AppTask tempTask = mTaskList.Find((temp) => temp.TemplateId.Equals(tempAppId, StringComparison.OrdinalIgnoreCase));
                                if (tempTask != null)
                                {
                                    // An existing task that no longer matches is marked NoMatch
                                    // whatever its state, including Downloading, and is reported.
                                    if (!isMatched)
                                    {
                                        tempTask.TaskStatus = AppTask.TaskAllStatus.NoMatch;
                                        tempTask.ErrorInfo = "应用不匹配";
                                        addTask = tempTask;
                                        Logger.Logger.GetLogger(this).Info("应用不匹配：" + tempTask.AppName);
                                    }
                                    else if (tempTask.TaskStatus == AppTask.TaskAllStatus.NetworkError || tempTask.TaskStatus == AppTask.TaskAllStatus.ReAddTask || tempTask.TaskStatus == AppTask.TaskAllStatus.InvalidTask)
                                    {
                                        // Replacement happens only if the old task is still in the
                                        // list. The new task is set to WaitingDownload here, and
                                        // if its file is present, updateExistedAppTask below moves
                                        // it on.
                                        if (curTaskInfo != null)
                                        {
                                            curTaskInfo.TaskStatus = AppTask.TaskAllStatus.WaitingDownload;
                                            if (mTaskList.Remove(tempTask))
                                            {
                                                curTaskInfo.ExtraMessage = tempTask.ExtraMessage;
                                                mTaskList.Add(curTaskInfo);
                                                addTask = curTaskInfo;
                                                Logger.Logger.GetLogger(this).Info("重新添加任务：" + curTaskInfo.AppName);
                                            }
                                        }
                                    }
                                    else if (tempTask.TaskStatus != AppTask.TaskAllStatus.Downloading)
                                    {
                                        if (!haveFileExisted)
                                        {
                                            tempTask.TaskStatus = AppTask.TaskAllStatus.WaitingDownload;
                                            Logger.Logger.GetLogger(this).Info("添加任务，但是任务已存在。因文件不存在，所以需重新下载：" + tempTask.AppName);
                                            addTask = tempTask;
                                        }
                                        else
                                        {
                                            // Kept from the workers until updateExistedAppTask below
                                            // pushes it or queues it for install.
                                            tempTask.TaskStatus = AppTask.TaskAllStatus.Init;
                                            addTask = tempTask;
                                        }
                                    }
                                }
                                else
                                {
                                    // A new TemplateId is always added, NoMatch tasks included,
                                    // with its status chosen from the match flag and the file
                                    // check.
                                    if (!isMatched)
                                    {
                                        curTaskInfo.TaskStatus = AppTask.TaskAllStatus.NoMatch;
                                        curTaskInfo.ErrorInfo = "应用不匹配";
                                        Logger.Logger.GetLogger(this).Info("成功添加任务，但是应用不匹配：" + curTaskInfo.AppName);
                                    }
                                    else if (!haveFileExisted)
                                    {
                                        curTaskInfo.TaskStatus = AppTask.TaskAllStatus.WaitingDownload;
                                        Logger.Logger.GetLogger(this).Info("成功添加任务：" + curTaskInfo.AppName);
                                    }
                                    else
                                    {
                                        curTaskInfo.TaskStatus = AppTask.TaskAllStatus.Init;
                                    }
                                    mTaskList.Add(curTaskInfo);
                                    addTask = curTaskInfo;
                                }
                            }
                            if (addTask != null)
                            {
                                // Present files of matching apps are marked fully downloaded. A
                                // .lx file is decrypted and the app is pushed or queued for
                                // install before listeners hear of it.
                                if (haveFileExisted && isMatched)
                                {
                                    updateExistedAppTask(addTask);
                                    OnAppFileExisted(addTask);
                                    System.Threading.Thread.Sleep(10);
                                }

                                // Listeners get a clone taken after any file update, so the status
                                // they see already reflects a push or a queued install.
                                OnStatusChanged(addTask.CloneInfo(), true);
                                System.Threading.Thread.Sleep(20);
                            }

                            // AppIdForOrder is recorded even when no task was added or changed,
                            // for example when the existing one was Downloading.
                            lock (mIdListLock)
                            {
                                if (!mAppIdList.Contains(appIdForOrder))
                                {
                                    mAppIdList.Add(appIdForOrder);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception in one app is logged, and the loop carries on with the
                            // next pair.
                            Logger.Logger.GetLogger(this).Error("转换下载任务异常", ex);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Routes a task whose file is on disk. An .apk is queued with the push manager as
        /// PushWaiting under status Push, carrying the task itself in NewTask.Obj so the push
        /// events can find it. Any other file type goes straight to WaitingInstall for the install
        /// worker.
        /// </summary>
        public void TryPushApkToMobile(AppTask task)
        {
            if (task.AppSavePath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
            {
                task.TaskStatus = AppTask.TaskAllStatus.Push;
                task.PushStatus = AppTask.PushAppStatus.PushWaiting;
                var t = new Tools.NewTask(task.TemplateId, task.AppMD5, task.AppURL, task.AppSavePath, false, Tools.NewTask.DownloadTaskType.Push);
                t.Obj = task;
                mPushManager.AddTask(t);
            }
            else
            {
                task.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;
            }
        }

        /// <summary>
        /// Only the first task with this TemplateId is examined. It is reset to WaitingDownload
        /// only from DownloadFailed or CancelDownload, and the result tells whether that happened;
        /// any other status returns false with no event.
        /// </summary>
        public bool ReDownload(string id)
        {
            bool result = false;
            if (mIsWorking && !string.IsNullOrEmpty(id))
            {
                AppTask task = null;
                lock (mTaskListLock)
                {
                    foreach (var t in mTaskList)
                    {
                        if (id.Equals(t.TemplateId, StringComparison.OrdinalIgnoreCase))
                        {
                            AppTask.TaskAllStatus taskStatus = t.TaskStatus;
                            if (taskStatus == AppTask.TaskAllStatus.DownloadFailed || taskStatus == AppTask.TaskAllStatus.CancelDownload)
                            {
                                t.TaskStatus = AppTask.TaskAllStatus.WaitingDownload;
                                result = true;
                                task = t;
                                Logger.Logger.GetLogger(this).Debug("重新下载：" + t.AppName);
                                break;
                            }
                            break;
                        }
                    }
                }
                if (task != null)
                {
                    OnStatusChanged(task, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Resets a task in InstallFailed or CancelInstall. An .apk whose push never succeeded is
        /// pushed again, and anything else returns to WaitingInstall. Either way the task is marked
        /// fully downloaded.
        /// </summary>
        public bool ReInstall(string id)
        {
            bool result = false;
            if (mIsWorking && !string.IsNullOrEmpty(id))
            {
                AppTask task = null;
                lock (mTaskListLock)
                {
                    foreach (var t in mTaskList)
                    {
                        if (id.Equals(t.TemplateId, StringComparison.OrdinalIgnoreCase))
                        {
                            var taskStatus = t.TaskStatus;
                            if (taskStatus == AppTask.TaskAllStatus.InstallFailed || taskStatus == AppTask.TaskAllStatus.CancelInstall)
                            {
                                if (t.AppSavePath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase) && t.PushStatus != AppTask.PushAppStatus.PushSucceeded)
                                {
                                    TryPushApkToMobile(t);
                                }
                                else
                                {
                                    t.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;
                                }
                                t.DownloadProgres = 100;
                                result = true;
                                task = t;
                                break;
                            }
                            break;
                        }
                    }
                }
                if (task != null)
                {
                    OnStatusChanged(task, true);
                }
            }
            return result;
        }

        /// <summary>
        /// WaitingDownload and Downloading become CancelDownload, with a running download stopped
        /// first, and WaitingInstall becomes CancelInstall. For any other status of a found task,
        /// such as Push or Installing, nothing changes and false is returned, yet the task is still
        /// logged and a status event is raised.
        /// </summary>
        public bool CancelTask(string id)
        {
            bool result = false;
            if (mIsWorking && !string.IsNullOrEmpty(id))
            {
                AppTask task = null;
                lock (mTaskListLock)
                {
                    foreach (var t in mTaskList)
                    {
                        if (id.Equals(t.TemplateId, StringComparison.OrdinalIgnoreCase))
                        {
                            var taskStatus = t.TaskStatus;
                            if (taskStatus == AppTask.TaskAllStatus.WaitingDownload)
                            {
                                t.TaskStatus = AppTask.TaskAllStatus.CancelDownload;
                                result = true;
                            }
                            else if (taskStatus == AppTask.TaskAllStatus.Downloading)
                            {
                                t.Stop();
                                t.TaskStatus = AppTask.TaskAllStatus.CancelDownload;
                                result = true;
                            }
                            else if (taskStatus == AppTask.TaskAllStatus.WaitingInstall)
                            {
                                t.TaskStatus = AppTask.TaskAllStatus.CancelInstall;
                                result = true;
                            }
                            task = t;
                            Logger.Logger.GetLogger(this).Debug("取消：" + t.AppName);
                            break;
                        }
                    }
                }
                if (task != null)
                {
                    OnStatusChanged(task, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Synchronous batch form. Each id is looked up in the offline store, ids already in the
        /// list are skipped, and new tasks are queued for push or install. One StatusChanged
        /// carries clones of all new tasks and is raised even when none were added; the result is
        /// true if at least one was added.
        /// </summary>
        public bool AddOfflineTask(List<string> templateIdList)
        {
            bool result = false;
            if (mIsWorking && templateIdList != null)
            {
                List<AppTask> taskList = new List<AppTask>();
                foreach (var templateId in templateIdList)
                {
                    var app = OfflineTaskWorker.GetInstance().GetOfflineApp(templateId);
                    if (app != null)
                    {
                        AppTask task = new AppTask();
                        // The store's Id fills both the app id and the order id, and the URL is
                        // empty.
                        task.Init(app.Name, app.Id, app.Id, app.PackageName, app.Version, app.Md5, string.Empty, app.Path, app.Size);
                        task.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;

                        string tempAppId = task.TemplateId;
                        string appIdForOrder = string.Empty;
                        lock (mTaskListLock)
                        {
                            // An id already in the list, whatever its state, is skipped and not
                            // reported.
                            AppTask tempTask = mTaskList.Find((temp) => tempAppId.Equals(temp.TemplateId, StringComparison.OrdinalIgnoreCase));
                            if (tempTask == null)
                            {
                                appIdForOrder = task.AppIdForOrder;
                                task.TaskStatus = AppTask.TaskAllStatus.WaitingInstall;
                                TryPushApkToMobile(task);
                                mTaskList.Add(task);
                                taskList.Add(task.CloneInfo());
                                result = true;
                            }
                        }

                        lock (mIdListLock)
                        {
                            if (!string.IsNullOrEmpty(appIdForOrder) && !mAppIdList.Contains(appIdForOrder))
                            {
                                mAppIdList.Add(appIdForOrder);
                            }
                        }
                    }
                }
                OnStatusChanged(taskList, true);
            }
            return result;
        }

        /// <summary>
        /// Asynchronous form for a package on the current device. The offline list is fetched with
        /// mMobileId, each file is checked before its task is taken in, and one batch StatusChanged
        /// follows, even when the list came back null.
        /// </summary>
        public void AddOfflineTask(List<string> templateIdList, string packageId)
        {
            if (!mIsWorking)
            {
                return;
            }

            System.Threading.ThreadPool.QueueUserWorkItem((state) =>
            {
                List<AppTask> taskList = new List<AppTask>();
                var appInfoList = OfflineTaskWorker.GetInstance().GetOfflineAppList(mMobileId, templateIdList);
                if (appInfoList != null)
                {
                    lock (mIdListLock)
                    {
                        if (!string.IsNullOrEmpty(packageId) && !mPackageIdList.Contains(packageId))
                        {
                            mPackageIdList.Add(packageId);
                        }
                    }
                    foreach (var serverAppInfo in appInfoList)
                    {
                        if (serverAppInfo != null)
                        {
                            AppTask task = new AppTask();
                            long sizeLong = 0;
                            // A size that fails to parse leaves 0; the task starts with its whole
                            // size counted as downloaded.
                            long.TryParse(serverAppInfo.size, out sizeLong);
                            task.AlreadyDownloadedSize = sizeLong;
                            task.Init(serverAppInfo.appname, serverAppInfo.id.ToString(), serverAppInfo.appid.ToString(), "", serverAppInfo.version, serverAppInfo.md5, string.Empty, serverAppInfo.path, sizeLong);

                            // A file that is missing, or whose MD5 does not match, yields a
                            // NoMatch task with an error text; such a task is still added and
                            // reported.
                            if (File.Exists(task.AppSavePath))
                            {
                                if (!checkFileMD5(task.AppSavePath, task.AppMD5))
                                {
                                    task.ErrorInfo = "应用验证无效";
                                    task.TaskStatus = AppTask.TaskAllStatus.NoMatch;
                                }
                            }
                            else
                            {
                                task.ErrorInfo = "应用不存在";
                                task.TaskStatus = AppTask.TaskAllStatus.NoMatch;
                            }

                            string tempAppId = task.TemplateId;
                            string appIdForOrder = string.Empty;
                            EventArgs eventArg = null;
                            lock (mTaskListLock)
                            {
                                AppTask tempTask = mTaskList.Find((temp) => tempAppId.Equals(temp.TemplateId, StringComparison.OrdinalIgnoreCase));
                                if (tempTask == null)
                                {
                                    appIdForOrder = task.AppIdForOrder;
                                    // A NoMatch task keeps its status and is not passed to
                                    // TryPushApkToMobile.
                                    if (task.TaskStatus != AppTask.TaskAllStatus.NoMatch)
                                    {
                                        TryPushApkToMobile(task);
                                    }
                                    mTaskList.Add(task);
                                    taskList.Add(task.CloneInfo());
                                    eventArg = new EventArgs();
                                }
                            }
                            // The count event fires once for each newly added task, NoMatch ones
                            // included, outside the task list lock.
                            if (eventArg != null)
                                OnExistedAppCountChanged(eventArg);

                            lock (mIdListLock)
                            {
                                if (!string.IsNullOrEmpty(appIdForOrder) && !mAppIdList.Contains(appIdForOrder))
                                {
                                    mAppIdList.Add(appIdForOrder);
                                }
                            }
                        }
                    }
                }
                OnStatusChanged(taskList, true);
            });
        }

        /// <summary>
        /// Scans in list order and claims the first task that is in the waiting status and not
        /// already in progress. The status is switched to the active one before the lock is
        /// released, so no other worker can take the same task. Returns null when no task
        /// qualifies.
        /// </summary>
        public AppTask GetNextTask(TaskType taskType)
        {
            AppTask result = null;

            AppTask.TaskAllStatus waitStatus = AppTask.TaskAllStatus.Init;
            AppTask.TaskAllStatus doStatus = AppTask.TaskAllStatus.Init;
            if (taskType == TaskType.Downloader)
            {
                waitStatus = AppTask.TaskAllStatus.WaitingDownload;
                doStatus = AppTask.TaskAllStatus.Downloading;
            }
            else
            {
                waitStatus = AppTask.TaskAllStatus.WaitingInstall;
                doStatus = AppTask.TaskAllStatus.Installing;
            }

            lock (mTaskListLock)
            {
                foreach (AppTask task in mTaskList)
                {
                    if (!task.IsTasking && task.TaskStatus == waitStatus)
                    {
                        // App Store tasks can be downloaded at any time but installed only after a
                        // successful purchase; a waiting task in any other buy status is passed
                        // over and the scan continues.
                        if (task.IsAppStore == false)
                        {
                            task.TaskStatus = doStatus;
                            result = task;
                            break;
                        }
                        else
                        {
                            if (taskType == TaskType.Downloader)
                            {
                                task.TaskStatus = doStatus;
                                result = task;
                                break;
                            }
                            else
                            {
                                switch (task.BuyStatus)
                                {
                                    case AppTask.BuyAppleAppStatus.BuySucceeded:
                                        task.TaskStatus = doStatus;
                                        result = task;
                                        break;
                                }
                                if (result != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With true, every task except those Installing is parked and also taken out of the push
        /// manager. With false, parked tasks come back unless one with the same TemplateId was
        /// added meanwhile, and the parked list is cleared either way.
        /// </summary>
        public void DelayCurAllTask(bool isDelay)
        {
            lock (mTaskListLock)
            {
                if (isDelay)
                {
                    // Walking backwards keeps RemoveAt from shifting entries not yet visited: with
                    // tasks at 0, 1 and 2, removing index 2 and then 1 leaves index 0 where it
                    // was.
                    for (int curIndex = mTaskList.Count - 1; curIndex >= 0; --curIndex)
                    {
                        AppTask task = mTaskList[curIndex];
                        if (task.TaskStatus != AppTask.TaskAllStatus.Installing)
                        {
                            mPushManager.RemoveTask(task.TemplateId);
                            mDelayTaskList.Add(task);
                            mTaskList.RemoveAt(curIndex);
                        }
                    }
                }
                else
                {
                    foreach (var task in mDelayTaskList)
                    {
                        if (mTaskList.Find(t => t.TemplateId.Equals(task.TemplateId, StringComparison.OrdinalIgnoreCase)) == null)
                        {
                            mTaskList.Add(task);
                            // A restored task that is still waiting keeps its status. Any other
                            // goes through TryPushApkToMobile, so a non-.apk returns to
                            // WaitingInstall and an .apk is queued for push again.
                            if (task.TaskStatus != AppTask.TaskAllStatus.WaitingDownload && task.TaskStatus != AppTask.TaskAllStatus.WaitingInstall)
                            {
                                TryPushApkToMobile(task);
                            }
                        }
                    }
                    mDelayTaskList.Clear();
                }
            }
        }

        /// <summary>
        /// Clones the task, so listeners never get a reference into mTaskList.
        /// </summary>
        protected void OnStatusChanged(AppTask task, bool isMustTrigger)
        {
            if (_StatusChanged != null)
            {
                List<AppTask> taskStatusList = new List<AppTask>();
                taskStatusList.Add(task.CloneInfo());
                _StatusChanged(this, taskStatusList, isMustTrigger);
            }
        }

        /// <summary>
        /// Passes the list on unchanged; callers in this class fill it with clones.
        /// </summary>
        protected void OnStatusChanged(List<AppTask> taskStatusList, bool isMustTrigger)
        {
            if (_StatusChanged != null)
            {
                _StatusChanged(this, taskStatusList, isMustTrigger);
            }
        }

        /// <summary>
        /// Sends a clone to the file-existed listeners, then raises the existed-count event even
        /// when nobody listens to the first.
        /// </summary>
        protected void OnAppFileExisted(AppTask task)
        {
            if (_AppFileExisted != null)
            {
                AppTask taskStatus = task.CloneInfo();
                _AppFileExisted(this, taskStatus);
            }

            OnExistedAppCountChanged(new EventArgs());
        }

        protected void OnExistedAppCountChanged(EventArgs e)
        {
            if (_ExistedAppCountChanged != null)
            {
                _ExistedAppCountChanged(this, e);
            }
        }

        /// <summary>
        /// 触发提交附加信息事件
        /// </summary>
        /// <param name="packageId">为APP包绑定的包ID</param>
        /// <param name="packageExtraMessage">附加信息</param>
        protected void OnSubmitPackageExtraMessage(string packageId, string packageExtraMessage)
        {
            string id = packageId;
            string message = packageExtraMessage;

            if (_SubmitPackageExtraMessage != null)
            {
                _SubmitPackageExtraMessage(this, id, message);
            }
        }

        protected void OnRequestTaskTimeOut(string error)
        {
            string e = error;

            if (_RequestTaskTimeOut != null)
            {
                _RequestTaskTimeOut(this, e);
            }
        }

        /// <summary>
        /// Acts only when not already working: it clears the push check list, the task list and
        /// both id lists, then enables the timer. Tasks parked by DelayCurAllTask are not cleared.
        /// </summary>
        public void Start()
        {
            if (!mIsWorking)
            {
                mIsWorking = true;
                mPushCheckList.Clear();
                mPushCheckTimer.Enabled = true;
                mTaskList.Clear();
                clearIdList();
            }
        }

        /// <summary>
        /// Marks the worker idle and drops all pushes. Tasks stay in mTaskList and can still be
        /// read through GetCurStatus until the next Start clears them.
        /// </summary>
        public void Stop()
        {
            mIsWorking = false;
            mPushManager.ClearAllTask();
            mPushCheckTimer.Enabled = false;
        }

        /// <summary>
        /// A null device is ignored. A device without a MODEL_ID throws ArgumentNullException and
        /// leaves the previous id and push target in place.
        /// </summary>
        public void SetMobileId(IMobile mobile)
        {
            if (mobile != null)
            {
                if (mobile.PhoneInfo != null && mobile.PhoneInfo.mobileInfo != null && !string.IsNullOrEmpty(mobile.PhoneInfo.mobileInfo.MODEL_ID))
                {
                    mMobileId = mobile.PhoneInfo.mobileInfo.MODEL_ID;
                    mPushManager.SetMobile(mobile);
                }
                else
                {
                    throw new ArgumentNullException(this.GetType().FullName + "   SetMobiledId : 手机ID为空");
                }
            }
        }

        /// <summary>
        /// Builds a task whose file name is the app's MD5, or the MD5 of its URL when none is
        /// given, in the folder of its relative path under mSavePath. Returns null for a null app,
        /// for a path that leaves mSavePath, or on any exception, such as a null mSavePath or
        /// RelativePath.
        /// </summary>
        private AppTask appInfo2Task(ServerAppInfo app)
        {
            try
            {
                if (app == null)
                {
                    return null;
                }
                string path = app.RelativePath;
                // The leading slash is stripped because Path.Combine would treat a rooted second
                // part as the whole path and drop mSavePath.
                if (path.StartsWith("/"))
                {
                    path = path.Substring(1);
                }
                path = System.IO.Path.Combine(mSavePath, path);
                string endExtension = System.IO.Path.GetExtension(path);
                string randomStr = string.Empty;
                // 带随机数的加密
                if (endExtension.Equals(".lx", StringComparison.OrdinalIgnoreCase))
                {
                    // For an encrypted .lx file, the extension before .lx is kept as well:
                    // relative path apps/game.1234.lx under C:\app gives the name <md5>.1234.lx in
                    // C:\app\apps.
                    randomStr = System.IO.Path.GetExtension(path.Substring(0, path.Length - endExtension.Length));
                }

                path = System.IO.Path.GetDirectoryName(path);

                string fileName = string.Empty;
                if (!string.IsNullOrEmpty(app.MD5))
                {
                    fileName = app.MD5 + randomStr + endExtension;
                }
                else
                {
                    fileName = Tools.MD5Helper.GetMd5OfString(app.URL) + randomStr + endExtension;
                }
                path = System.IO.Path.Combine(path, fileName);
                // Rejects relative paths containing .. segments that would place the file outside
                // the save folder.
                if (!isPathInFolder(path, mSavePath))
                {
                    Logger.Logger.GetLogger(this).Error("应用保存路径不在保存目录内，app=" + Newtonsoft.Json.JsonConvert.SerializeObject(app));
                    return null;
                }

                AppTask taskInfo = new AppTask();
                taskInfo.Proxy = mProxy;

                long sizeLong = 0;
                // App Store .ipa sizes are parsed as megabytes and converted to bytes, so "12.5"
                // becomes 12.5 * 1024 * 1024 = 13107200. Other sizes are plain byte counts, and a
                // size that cannot be parsed gives 0.
                if (!string.IsNullOrEmpty(app.AppleId) && app.RelativePath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
                {
                    double appStoreSizeDouble = 0;
                    double.TryParse(app.Size, out appStoreSizeDouble);
                    sizeLong = (long)(appStoreSizeDouble * 1024 * 1024);
                }
                else
                {
                    long.TryParse(app.Size, out sizeLong);
                }

                taskInfo.Init(app.AppName, app.AppId, app.AppIdForOrder, app.PackageName, app.Version, app.MD5, app.URL, path, sizeLong);
                // Init is provisional; AddTask overwrites it according to the match flag and the
                // file check.
                taskInfo.TaskStatus = AppTask.TaskAllStatus.Init;

                taskInfo.AppIdForAppStore = app.AppleId;

                // Personal Apple apps get a reinstall tool, a .diff path beside the saved file,
                // and their plist URL.
                if (app.IsPersionalAppleApp == true)
                {
                    taskInfo.ReinstallAppleTool = new PersionalAppleAppTool(taskInfo);
                    taskInfo.IsPersionalAppleApp = app.IsPersionalAppleApp;
                    taskInfo.PersionalAppleAppDiffFilePath = taskInfo.AppSavePath + ".diff";
                    taskInfo.PListUrl = app.PListUrl;
                }

                return taskInfo;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("转换任务信息异常，app=" + Newtonsoft.Json.JsonConvert.SerializeObject(app), ex);
                return null;
            }
        }

        /// <summary>
        /// Both sides are made absolute, and the folder gets exactly one trailing separator. So
        /// C:\app2\x is not taken as inside C:\app, and C:\app\..\x resolves to C:\x before the
        /// case-insensitive comparison.
        /// </summary>
        private static bool isPathInFolder(string path, string folder)
        {
            string fullFolder = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Marks a task whose file is already present as fully downloaded and routes it to push or
        /// install.
        /// </summary>
        private void updateExistedAppTask(AppTask task)
        {
            if (task == null)
            {
                Logger.Logger.GetLogger(this).Error("检查APP文件时，传入参数不正确！");
                return;
            }
            // An .lx file is decrypted beside itself by dropping the three-character suffix, so
            // a.apk.lx becomes a.apk. If decryption fails, the task keeps the .lx path, and
            // TryPushApkToMobile then sends it to WaitingInstall.
            if (task.AppSavePath.EndsWith(".lx"))
            {
                string cipherFilePath = task.AppSavePath;
                string plainFilePath = cipherFilePath.Substring(0, cipherFilePath.Length - 3);
                if (EnciphermentUtils.EnciphermentUtils.DecryptData(cipherFilePath, plainFilePath))
                {
                    task.AppSavePath = plainFilePath;
                }
            }
            task.AlreadyDownloadedSize = task.AppSize;
            task.DownloadProgres = 100;
            TryPushApkToMobile(task);
            Logger.Logger.GetLogger(this).Debug("已存在应用文件：" + task.AppName);
        }

        /// <summary>
        /// Hashes the whole file. Returns false for an empty path or expected MD5, or when the
        /// helper returns no hash; otherwise the hashes are compared without regard to case.
        /// </summary>
        private bool checkFileMD5(string filePath, string md5)
        {
            if (string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(md5))
            {
                return false;
            }
            string fileMD5 = Tools.MD5Helper.GetMd5OfFile(filePath);
            return !string.IsNullOrEmpty(fileMD5) && fileMD5.Equals(md5, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns clones, so the caller's copies do not change as the workers update the tasks.
        /// </summary>
        public List<AppTask> GetCurStatus()
        {
            List<AppTask> result = new List<AppTask>();
            lock (mTaskListLock)
            {
                foreach (var task in mTaskList)
                {
                    AppTask newTask = task.CloneInfo();
                    result.Add(newTask);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the live task objects in a new list; changes made through them act on the same
        /// tasks the workers use, outside the lock.
        /// </summary>
        public List<AppTask> GetCurStatusNoCache()
        {
            List<AppTask> result = new List<AppTask>();
            lock (mTaskListLock)
            {
                foreach (var task in mTaskList)
                {
                    result.Add(task);
                }
            }
            return result;
        }

        /// <summary>
        /// Sums AlreadyDownloadedSize over mTaskList only; parked tasks are not counted.
        /// </summary>
        public long GetCurAllDownloadedLength()
        {
            long totalLen = 0;
            lock (mTaskListLock)
            {
                foreach (var task in mTaskList)
                {
                    if (task != null)
                    {
                        totalLen += task.AlreadyDownloadedSize;
                    }
                }
            }
            return totalLen;
        }

        /// <summary>
        /// Unlike the other queries, it also looks at parked tasks, listing those first, and
        /// returns clones.
        /// </summary>
        public List<AppTask> GetDownloadingOrInstallingTaskList()
        {
            List<AppTask> result = new List<AppTask>();
            lock (mTaskListLock)
            {
                foreach (var task in mDelayTaskList)
                {
                    if (task.TaskStatus == AppTask.TaskAllStatus.Downloading || task.TaskStatus == AppTask.TaskAllStatus.Installing)
                    {
                        AppTask newTask = task.CloneInfo();
                        result.Add(newTask);
                    }
                }
                foreach (var task in mTaskList)
                {
                    if (task.TaskStatus == AppTask.TaskAllStatus.Downloading || task.TaskStatus == AppTask.TaskAllStatus.Installing)
                    {
                        AppTask newTask = task.CloneInfo();
                        result.Add(newTask);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts only tasks in mTaskList; parked tasks are left out.
        /// </summary>
        public int GetInstallSucceededCount()
        {
            int count = 0;
            lock (mTaskListLock)
            {
                foreach (var task in mTaskList)
                {
                    if (task != null && task.TaskStatus == AppTask.TaskAllStatus.InstallSucceeded)
                    {
                        ++count;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Joins the ids with colons in arrival order, so p1 and p2 give "p1:p2"; an empty list
        /// gives an empty string.
        /// </summary>
        public string GetPackageIds()
        {
            StringBuilder builder = new StringBuilder();
            lock (mIdListLock)
            {
                foreach (var packageId in mPackageIdList)
                {
                    if (builder.Length != 0)
                    {
                        builder.Append(":");
                    }
                    builder.Append(packageId);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Same colon-joined format, built from the AppIdForOrder values.
        /// </summary>
        public string GetAppIds()
        {
            StringBuilder builder = new StringBuilder();
            lock (mIdListLock)
            {
                foreach (var appId in mAppIdList)
                {
                    if (builder.Length != 0)
                    {
                        builder.Append(":");
                    }
                    builder.Append(appId);
                }
            }
            return builder.ToString();
        }

        private void clearIdList()
        {
            lock (mIdListLock)
            {
                mAppIdList.Clear();
            }
            lock (mIdListLock)
            {
                mPackageIdList.Clear();
            }
        }

        /// <summary>
        /// Bundles an app id map with an optional package id and extra message, plus a submission
        /// flag and a failure counter; the parameterless constructor only sets empty defaults.
        /// </summary>
        private class RequestTaskInfo
        {
            public string PackageId { get; private set; }

            public string PackageExtraMessage { get; private set; }

            public bool IsSubmittedPackageExtraMessage { get; set; }

            public Dictionary<string, string> AppIdDic { get; private set; }

            public int FailedCount { get; set; }

            private RequestTaskInfo()
            {
                PackageId = string.Empty;
                PackageExtraMessage = string.Empty;
                IsSubmittedPackageExtraMessage = false;
                AppIdDic = new Dictionary<string, string>();
                FailedCount = 0;
            }

            public RequestTaskInfo(Dictionary<string, string> appIdDic, string packageId = null, string packageExtraMessage = null)
                : this()
            {
                // The extra message is kept only when a package id is given; a message without a
                // package id is dropped.
                if (!string.IsNullOrEmpty(packageId))
                {
                    PackageId = packageId;
                    PackageExtraMessage = packageExtraMessage;
                }
                if (appIdDic != null)
                {
                    foreach (var pair in appIdDic)
                    {
                        // Entries with an empty key are skipped.
                        if (!string.IsNullOrEmpty(pair.Key))
                        {
                            AppIdDic.Add(pair.Key, pair.Value);
                        }
                    }
                }
            }
        }
    }
}
