/*
 * Runs app tasks through a download, push and install pipeline. It is a lazily created singleton
 * whose private constructor wires a normal download manager, a separate silent download manager, a
 * push manager and an installer manager together through event handlers. A finished normal
 * download is recorded in the in-memory task lists and the task database. It is then routed by
 * InstallMode, device connection and PhoneType, either straight to the installer or through the
 * push manager, whose success or failure also hands the task to the installer. Init starts the
 * download managers and opens the task database, so it belongs before LoadHistoryTask or adding
 * tasks; Destroy stops everything and closes the database last. A lock-guarded map of expected MD5
 * values per task lets the manager drop a downloaded task whose MD5 differs and report it through
 * CheckOldAppResult.
 */
using DynaimicInterface;
using DynaimicInterface.SolidTaskUtils;
using InstallerManagerUtils;
using Logger;
using MobileUtil2;
using System;
using System.Collections.Generic;
using System.IO;
using TaskManagerUtils;
using Tools;
using Tools.XYApi;

namespace SolidTaskUtils
{
    /// <summary>
    /// Singleton implementation of ITaskManager; the constructor is private, so the only instance
    /// comes from CreateTaskManager.
    /// </summary>
    public class TaskManager : ITaskManager
    {
        #region Event
        /// <summary>
        /// Download events are re-raised only from mDownloadFilesManager with this instance as
        /// sender; the silent download manager raises none of them.
        /// </summary>
        public event EventHandler<TaskArgs> DownloadWaiting;
        public event EventHandler<TasksArgs> Downloading;
        public event EventHandler<TaskArgs> DownloadFailed;
        public event EventHandler<TaskArgs> DownloadSucceeded;
        public event EventHandler<TaskArgs> DownloadPaused;

        /// <summary>
        /// Push events are forwarded from mPushManager; after PushSucceeded or PushFailed the task
        /// is still given to the installer.
        /// </summary>
        public event EventHandler<TaskArgs> PushWaiting;
        public event EventHandler<TaskArgs> PushSucceeded;
        public event EventHandler<TaskArgs> PushFailed;
        public event EventHandler<TaskArgs> Pushing;

        /// <summary>
        /// Install events are forwarded from mInstallerManager; some handlers also update the
        /// unfinished list or run the MD5 check before or after forwarding.
        /// </summary>
        public event EventHandler<TaskArgs> InstallWaiting;
        public event EventHandler<TaskArgs> Installing;
        public event EventHandler<TaskArgs> InstallFailed;
        public event EventHandler<TaskArgs> InstallSucceeded;
        public event EventHandler<TaskArgs> InstallPaused;
        public event EventHandler<TaskArgs> InstallCancel;
        /// <summary>
        /// Raised with EventArgs.Empty whenever the installer manager reports BeforeStop.
        /// </summary>
        public event EventHandler BeforeStopInstaller;

        /// <summary>
        /// Raised with a one-element list of task IDs when tryCheckAppMd5 removes a downloaded task
        /// whose MD5 does not match the expected value.
        /// </summary>
        public event EventHandler<CheckOldAppResultEventArgs> CheckOldAppResult;
        #endregion

        #region 启动器参数

        #region 实现接口属性
        /// <summary>
        /// Used only by resumeInstallTask, as the save directory when an App Store task's download
        /// address is resolved again; it must be set before that path runs.
        /// </summary>
        public string SavePath { get; set; }
        /// <summary>
        /// Read by the DownloadSucceeded handler to choose the routing of finished Tasking
        /// downloads; the constructor sets it to Auto.
        /// </summary>
        public InstallModeEnum InstallMode { get; set; }

        /// <summary>
        /// 设置向服务器传递的手机号码附加参数。（XY安装安卓应用用）
        /// </summary>
        public string CustomPhoneNumber
        {
            // Pure pass-through to the installer manager; nothing is stored in this class.
            get { return mInstallerManager.CustomPhoneNumber; }
            set { mInstallerManager.CustomPhoneNumber = value; }
        }

        /// <summary>
        /// 设置订单的渠道号。（XY安装ios应用用）
        /// </summary>
        public string XY_OrderChannel
        {
            get { return mInstallerManager.XY_OrderChannel; }
            set { mInstallerManager.XY_OrderChannel = value; }
        }
        #endregion



        #endregion

        #region 内部变量
        /// <summary>
        /// Created at most once, under sInstanceLock, by CreateTaskManager.
        /// </summary>
        private static TaskManager sInstance;
        private IDownloadFilesManager mDownloadFilesManager = null;
        /// <summary>
        /// A second, independent download queue for silent tasks; its handlers never touch
        /// mTaskInfoManager or the task database.
        /// </summary>
        private IDownloadFilesManager mSilentDownloadFilesManager = null;
        private IPushManager mPushManager = null;
        private IInstallerManager mInstallerManager = null;
        /// <summary>
        /// The three info managers are obtained from their GetInstance methods in the constructor
        /// and are shared by every handler below.
        /// </summary>
        private TaskInfoManager mTaskInfoManager = null;
        private TaskInfoDbManager mTaskInfoDbManager = null;
        private SilentTaskInfoManager mSilentTaskInfoManager = null;
        private static object sInstanceLock = new object();

        private string mHistoryTaskInfoFilePath;

        /// <summary>
        /// True only while SetMobile last received a Mobile instance; in Local mode a finished
        /// download is routed to push or install only while this is true.
        /// </summary>
        private bool mIsMobileConnected;

        /// <summary>
        /// Maps task ID to the MD5 the caller expects. CheckAppMD5 writes it, tryCheckAppMd5 reads
        /// it, and an entry is removed after its mismatched task is dropped; every access goes
        /// through mCheckAppMD5DicLock.
        /// </summary>
        private Dictionary<string, string> mCheckAppMD5Dic = new Dictionary<string, string>();
        private object mCheckAppMD5DicLock = new object();

        #endregion

        #region 构造方法
        /// <summary>
        /// Builds the inner managers and subscribes every handler exactly once; because only
        /// CreateTaskManager calls this, the subscriptions are not duplicated.
        /// </summary>
        private TaskManager()
        {
            mIsMobileConnected = false;
            this.InstallMode = InstallModeEnum.Auto;

            mDownloadFilesManager = new DownloadFilesManager();
            mSilentDownloadFilesManager = new DownloadFilesManager();
            // The push manager comes from the factory with a null argument, while the installer is
            // the factory's InstallerManager property rather than a new instance.
            mPushManager = DynamicFactory.CreatePushManager(null);
            mInstallerManager = DynamicFactory.InstallerManager;

            mTaskInfoManager = TaskInfoManager.GetInstance();
            mTaskInfoDbManager = TaskInfoDbManager.GetInstance();
            mSilentTaskInfoManager = SilentTaskInfoManager.GetInstance();


            #region 推送 安装器 正常任务 事件处理
            // A newly queued download is marked unfinished and written to the all-task table
            // before any status event arrives; this event is not re-raised outward.
            mDownloadFilesManager.DownloadAddedTask += (object sender, TaskArgs e) =>
            {
                mTaskInfoManager.AddUnfinishedTask(e.Task);

                mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(e.Task);
            };

            // Each download status handler forwards the event first and then persists the task's
            // latest state to the all-task table.
            mDownloadFilesManager.DownloadWaiting += (object sender, TaskArgs e) =>
            {
                if (DownloadWaiting != null)
                {
                    DownloadWaiting(this, e);
                }
                mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(e.Task);
            };

            // Downloading carries a batch of tasks, so each one in the batch is written to the
            // database separately.
            mDownloadFilesManager.Downloading += (object sender, TasksArgs e) =>
            {
                if (Downloading != null)
                {
                    Downloading(this, e);
                }

                foreach (NewTask task in e.Tasks)
                {
                    mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(task);
                }
            };

            mDownloadFilesManager.DownloadSucceeded += (object sender, TaskArgs e) =>
            {
                NewTask downloaded = e.Task;

                // The task leaves the unfinished list before anything else, passing false in the
                // same position where RemoveUnfinisedTask forwards its isDeleteFile flag, so the
                // downloaded file is kept.
                mTaskInfoManager.RemoveUnfinishedTask(e.Task.ID, false);

                if (DownloadSucceeded != null)
                {
                    DownloadSucceeded(this, e);
                }

                // The task is written to both the all-task table and the downloaded table, so it
                // survives as downloaded history for LoadHistoryTask.
                mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(e.Task);

                mTaskInfoDbManager.InsertOrUpdateTaskInfoForDownloaded(e.Task);

                // Only Tasking downloads go on to push or install; they are also added to the
                // downloaded and completed lists first.
                if (downloaded.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    mTaskInfoManager.AddDownloadedTask(downloaded);
                    mTaskInfoManager.AddCompletedTask(downloaded);

                    // In Auto mode, any PhoneType other than exactly "android" (null, empty,
                    // "iphone", or even "Android", since Equals is case-sensitive) goes straight
                    // to the installer. "android" goes to the push manager, whose PushSucceeded
                    // and PushFailed handlers later add it to the installer.
                    if (InstallMode == InstallModeEnum.Auto)
                    {
                        if (string.IsNullOrEmpty(downloaded.PhoneType) || !downloaded.PhoneType.Equals("android"))
                        {
                            mInstallerManager.AddTask(downloaded);
                        }
                        else
                        {
                            mPushManager.AddTask(downloaded);
                        }

                    }
                    else if (InstallMode == InstallModeEnum.Local && mIsMobileConnected)
                    {
                        if (string.IsNullOrEmpty(downloaded.PhoneType) || !downloaded.PhoneType.Equals("android"))
                        {
                            mInstallerManager.AddTask(downloaded);
                        }
                        else
                        {
                            mPushManager.AddTask(downloaded);
                        }
                    }
                    else
                    {
                        // Local mode without a connected device, or any other mode, just asks the
                        // installer to resume an existing task with this ID.
                        mInstallerManager.ResumeExistTask(downloaded.ID);
                    }

                }
                else if (downloaded.TaskType == NewTask.DownloadTaskType.GeneralInfoTask)
                {
                    mTaskInfoManager.AddDownloadedTask(downloaded);
                    mTaskInfoManager.AddCompletedTask(downloaded);
                }
                else if (downloaded.TaskType == NewTask.DownloadTaskType.InitTask)
                {
                    mTaskInfoManager.AddDownloadedTask(downloaded);
                    mTaskInfoManager.AddCompletedTask(downloaded);
                }
            };

            mDownloadFilesManager.DownloadFailed += (object sender, TaskArgs e) =>
            {
                if (DownloadFailed != null)
                {
                    DownloadFailed(this, e);
                }

                mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(e.Task);

                /*
                 * 通用信息任务下载失败时重新下载，累计失败4次后放弃
                 */
                if (e.Task.TaskType == NewTask.DownloadTaskType.GeneralBackInfoTask)
                {
                    e.Task.ErrorCount += 1;

                    if (e.Task.ErrorCount < 4)
                    {
                        mDownloadFilesManager.ResumeTask(e.Task.ID);
                    }
                }
            };

            mDownloadFilesManager.DownloadPaused += (object sender, TaskArgs e) =>
            {
                if (DownloadPaused != null)
                {
                    DownloadPaused(this, e);
                }

                mTaskInfoDbManager.InsertOrUpdateTaskInfoForAllTask(e.Task);
            };

            mDownloadFilesManager.DownloadCancel += (object sender, TaskArgs e) =>
            {
            };
            #endregion 推送 安装器 正常任务 事件处理

            #region 静默 正常任务 事件处理
            mSilentDownloadFilesManager.DownloadSucceeded += (object sender, TaskArgs e) =>
            {
                // Resetting ErrorCount on success gives a later failure of the same task a fresh
                // retry budget.
                e.Task.ErrorCount = 0;
                mSilentTaskInfoManager.AddTask(e.Task);

                // A silent task whose Silent is null, or marked IsOnlyDownload, is only stored and
                // never installed.
                if (e.Task.Silent != null && !e.Task.Silent.IsOnlyDownload)
                {
                    mInstallerManager.AddTask(e.Task);
                }
            };

            mSilentDownloadFilesManager.DownloadFailed += (object sender, TaskArgs e) =>
            {
                // Unlike normal downloads, every failed silent task is retried regardless of type,
                // with the same limit of three resumes.
                e.Task.ErrorCount += 1;

                if (e.Task.ErrorCount < 4)
                {
                    mSilentDownloadFilesManager.ResumeTask(e.Task.ID);
                }
            };
            #endregion 静默 正常任务 事件处理

            #region 推送 安装器 正常任务 事件处理
            mPushManager.PushWaiting += (s, e) =>
            {
                // The event is copied to a local before the null test, so a handler removed
                // between the test and the call cannot cause a null invocation.
                EventHandler<TaskArgs> temp = this.PushWaiting;
                if (temp != null)
                {
                    temp(this, e);
                }
            };
            mPushManager.Pushing += (s, e) =>
            {
                EventHandler<TaskArgs> temp = this.Pushing;
                if (temp != null)
                {
                    temp(this, e);
                }
            };

            mPushManager.PushSucceeded += (s, e) =>
            {
                EventHandler<TaskArgs> temp = this.PushSucceeded;
                if (temp != null)
                {
                    temp(this, e);
                }

                // A successful push hands the task to the installer to finish the install.
                mInstallerManager.AddTask(e.Task);
            };

            mPushManager.PushFailed += (s, e) =>
            {
                EventHandler<TaskArgs> temp = this.PushFailed;
                if (temp != null)
                {
                    temp(this, e);
                }

                // A failed push still queues the task for install, so an install is attempted
                // either way.
                mInstallerManager.AddTask(e.Task);
            };

            mInstallerManager.InstallSucceeded += (s, e) =>
            {
                // The task leaves the unfinished list before the event is raised, so subscribers
                // see it as finished.
                mTaskInfoManager.RemoveUnfinishedTask(e.Task.ID, false);
                if (InstallSucceeded != null)
                {
                    InstallSucceeded(this, e);
                }

                // After install, the task's MD5 is compared with any expected value registered
                // through CheckAppMD5.
                tryCheckAppMd5(e.Task);
            };

            mInstallerManager.InstallWaiting += (s, e) =>
            {
                // The task goes back onto the unfinished list, so a task removed there on download
                // success shows as unfinished again while it waits to install.
                mTaskInfoManager.AddUnfinishedTask(e.Task);

                if (InstallWaiting != null)
                {
                    InstallWaiting(this, e);
                }
            };

            mInstallerManager.Installing += (s, e) =>
            {
                if (Installing != null)
                {
                    Installing(this, e);
                }
            };

            mInstallerManager.InstallPaused += (s, e) =>
            {
                if (InstallPaused != null)
                {
                    InstallPaused(this, e);
                }
            };

            mInstallerManager.InstallFailed += (s, e) =>
            {
                if (InstallFailed != null)
                {
                    InstallFailed(this, e);
                }

                // A failed install also runs the MD5 check, so a mismatched file is dropped
                // instead of being retried.
                tryCheckAppMd5(e.Task);
            };

            mInstallerManager.InstallCancel += (s, e) =>
            {
                if (InstallCancel != null)
                {
                    InstallCancel(this, e);
                }
            };
            mInstallerManager.BeforeStop += (s, e) =>
            {
                if (this.BeforeStopInstaller != null)
                {
                    this.BeforeStopInstaller(this, EventArgs.Empty);
                }
            };

            mInstallerManager.GeneralIllegalTask += (s, e) =>
            {
                //下载时加了文件参数和和是否文件校验参数，文件大小不符合 或 不是MD5不对
                mDownloadFilesManager.RemoveTask(e.Task.ID, false);//移除下载任务
                e.Task.StaticUrl = "";  //静态改为空，以动态链接下载
                mDownloadFilesManager.AddTask(e.Task,true);
            };
            #endregion 推送 安装器 正常任务 事件处理
        }
        #endregion 构造方法

        #region 实现接口方法

        /// <summary>
        /// App Store tasks are checked against the cache returned by XYZSWebApi.GetAppleAppInfo for
        /// the package name. If the cached URL matches task.URL (case-insensitive) and the cached
        /// file exists, the task points at that file. Otherwise the cache entry is rewritten with
        /// this task's URL and path, and any stale file at task.FilePath is deleted, with delete
        /// errors ignored. Non-App Store Tasking tasks register their expected MD5 instead. Every
        /// task is then queued.
        /// </summary>
        public void AddTask(NewTask task,bool isCheckFileMd5=true)
        {
            if (task.IsAppStore)
            {
                #region 需要下载AppStore地址

                string requestUrlTemp = null;
                string cachePathTemp = null;

                XYZSWebApi.GetAppleAppInfo(task.PackageName, out requestUrlTemp, out cachePathTemp);
                if (!string.IsNullOrEmpty(requestUrlTemp)
                    && !string.IsNullOrEmpty(cachePathTemp)
                    && task.URL.Equals(requestUrlTemp, StringComparison.OrdinalIgnoreCase))
                {
                    // 本地已缓存了这个应用，且请求地址有效。
                    // 直接使用该缓存路径。
                    if (File.Exists(cachePathTemp))
                    {
                        task.FilePath = cachePathTemp;
                    }
                    else
                    {
                        // 应用缓存丢失或被删除。更新缓存数据。
                        XYZSWebApi.AddOrUpdateAppleAppInfo(task.PackageName, task.URL, task.FilePath);
                        // 先删除新任务下载路径上已存在的文件，防止历史文件造成干扰，后面用新的任务重新下载
                        if (File.Exists(task.FilePath))
                        {   // 新建下载任务的保存路径上已有文件。删除。
                            try
                            {
                                File.Delete(task.FilePath);
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else
                {
                    // 缓存中没有，需要更新缓存数据用于下载。而后再添加到任务管理队列中。
                    XYZSWebApi.AddOrUpdateAppleAppInfo(task.PackageName, task.URL, task.FilePath);

                    // 先删除新任务下载路径上已存在的文件，防止历史文件造成干扰，后面用新的任务重新下载
                    if (File.Exists(task.FilePath))
                    {   // 新建下载任务的保存路径上已有文件。删除。
                        try
                        {
                            File.Delete(task.FilePath);
                        }
                        catch (Exception) { }
                    }
                }


                #endregion
            }
            else
            {
                if (task.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    // Registration happens whatever isCheckFileMd5 says, unlike the list overload,
                    // which registers only when it is true; App Store tasks never register here.
                    CheckAppMD5(task.ID, task.MD5);
                }
            }

            mDownloadFilesManager.AddTask(task,isCheckFileMd5);
        }

        /// <summary>
        /// Resolves an App Store task and queues its icon before the app, both without file MD5
        /// checking. It returns false when resolution reported an error or produced no app task; in
        /// that case error carries the message.
        /// </summary>
        public bool AddXYAppTask(string taskId, string saveDirPath, string bunndleId, out string error)
        {
            error = null;

            NewTask appTask = null;
            NewTask iconTask = null;
            RequestXYAppInfoToNewTask(taskId, saveDirPath, bunndleId, out error, out appTask, out iconTask);
            if (error == null && appTask != null)
            {
                if (iconTask != null)
                {
                    // The icon task is queued first; it was given High priority in
                    // RequestXYAppInfoToNewTask.
                    AddTask(iconTask,false);
                }
                AddTask(appTask,false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds, but does not queue, an App Store app task and an optional icon task from the
        /// info returned for the bundle ID and UDID. A null result, a Status of "3" or any
        /// exception sets error and leaves appTask null; exceptions are also logged.
        /// </summary>
        public void RequestXYAppInfoToNewTask(string taskId, string saveDirPath, string bunndleId, out string error,
            out NewTask appTask, out NewTask iconTask,string iphoneUDID="")
        {
            error = null;
            appTask = null;
            iconTask = null;
            // 根据包名获取该应用的下载地址
            try
            {
                XYAppInfo appInfo = XYZSWebApi.GetAppDownloadInfo(bunndleId, null, iphoneUDID, null, true);
                if (appInfo == null)
                {
                    error = "解析异常";
                }
                else if (appInfo.Status == "3")
                {
                    error = "无法下载";
                }
                else
                {
                    string name = appInfo.Title;
                    // Every character that is invalid in a file name is replaced with '_'. For
                    // example, the title "My:Game" becomes "My_Game" on Windows.
                    foreach (char ic in Path.GetInvalidFileNameChars())
                    {
                        name = name.Replace(ic, '_');
                    }
                    // With saveDirPath "D:\save", title "My_Game" and bundle ID
                    // "com.example.game", the result is
                    // "D:\save\Apple\My_Game_com.example.game\My_Game.ipa".
                    string saveFullFilePath = Path.Combine(saveDirPath, @"Apple\" + name + "_" + appInfo.BundleId + @"\" + name + ".ipa");
                    NewTask appStoreTask = new NewTask(taskId, "", appInfo.ResUrl, saveFullFilePath,
                         false, NewTask.DownloadTaskType.Tasking);
                    appStoreTask.IsMatch = true;
                    appStoreTask.AppIdForAppStore = appInfo.ITunesId;
                    appStoreTask.AppIdForOrder = appInfo.ITunesId;
                    appStoreTask.PriorityType = NewTask.DownloadPriorityType.Normal;
                    appStoreTask.PackageName = appInfo.BundleId;
                    appStoreTask.Version = appInfo.Version;
                    appStoreTask.Name = appInfo.Title;
                    appStoreTask.PhoneType = "iphone";
                    // The type string becomes "game" when it contains "game" and "app" otherwise,
                    // including when it is null.
                    appStoreTask.ResourceType = appInfo.Type != null && appInfo.Type.Contains("game") ? "game" : "app";
                    appStoreTask.ExtraMessage = "";
                    appStoreTask.Size = appInfo.Size;
                    appStoreTask.IsAppStore = true;
                    appStoreTask.AppIdForAppStore = appInfo.ITunesId;

                    if (!string.IsNullOrEmpty(appInfo.Src))
                    {
                        // For app task ID "42", the icon task ID is "42-icon", saved as
                        // "<saveDirPath>\icon\42-icon.ico".
                        string iconTaskID2 = appStoreTask.ID + "-icon";
                        string iconFileName = iconTaskID2 + ".ico";
                        string iconSaveFullFilePath = Path.Combine(Path.Combine(saveDirPath, "icon"), iconFileName);
                        iconTask = new NewTask(iconTaskID2, "", appInfo.Src, iconSaveFullFilePath, true, NewTask.DownloadTaskType.Icon);
                        // The task is created as Icon and then retyped to GeneralBackInfoTask,
                        // which makes it eligible for the three retries in the DownloadFailed
                        // handler.
                        iconTask.TaskType = NewTask.DownloadTaskType.GeneralBackInfoTask;
                        iconTask.PriorityType = NewTask.DownloadPriorityType.High;
                        // The app task keeps the icon's temp position, paths and ID, so
                        // RemoveTaskByDownloadManager, RemoveUnfinisedTask and
                        // RemoveDownloadedTask can clean up the icon together with the app.
                        appStoreTask.IconTempFilePos = iconTask.TempFilePos;
                        appStoreTask.IconRelativePath = "icon" + "\\" + iconFileName;
                        appStoreTask.IconFilePath = iconSaveFullFilePath;
                        appStoreTask.IconTaskId = iconTaskID2;
                    }

                    appTask = appStoreTask;
                }
            }
            catch (Exception e)
            {
                error = "解析XY下载信息异常";
                Logger.Logger.GetLogger(this).Error("解析XY下载信息异常", e);
            }

        }

        /// <summary>
        /// The list overload skips the App Store cache handling entirely and registers expected MD5
        /// values for Tasking tasks only when isCheckFileMd5 is true.
        /// </summary>
        public void AddTask(List<NewTask> tasks, bool isCheckFileMd5=true)
        {
            if (isCheckFileMd5)
            {
                foreach (NewTask task in tasks)
                {
                    if (task.TaskType == NewTask.DownloadTaskType.Tasking)
                    {
                        CheckAppMD5(task.ID, task.MD5);
                    }
                }
            }

            mDownloadFilesManager.AddTask(tasks, isCheckFileMd5);
        }

        /// <summary>
        /// Only adds the task to the unfinished list; no download is queued and nothing is written
        /// to the database.
        /// </summary>
        public void AddInitTask(NewTask task)
        {
            mTaskInfoManager.AddUnfinishedTask(task);
        }

        public void AddInitTask(List<NewTask> tasks)
        {
            mTaskInfoManager.AddUnfinishedTask(tasks);
        }

        public void AddSilentTask(NewTask task)
        {
            List<NewTask> tasks = new List<NewTask>();
            tasks.Add(task);

            AddSilentTask(tasks);
        }

        /// <summary>
        /// Silent tasks are always queued with file MD5 checking and go only through the silent
        /// download manager.
        /// </summary>
        public void AddSilentTask(List<NewTask> tasks)
        {
            mSilentDownloadFilesManager.AddTask(tasks, true);
        }

        public void AddPackageId(string packageId)
        {
            mInstallerManager.AddPackageId(packageId);
        }

        public void AddDownloadedTask(NewTask task)
        {
            // A null task is ignored.
            if (task != null)
            {
                mTaskInfoManager.AddDownloadedTask(task);
            }
        }

        public void InsertDownloadedTaskByExternalApp(int index, NewTask task, out NewTask resultTask)
        {
            // resultTask stays null when task is null.
            resultTask = null;
            if (task != null)
            {
                mTaskInfoManager.InsertDownloadedTaskByExternalApp(index, task, out resultTask);
            }
        }

        public void AddWaitingInstallTaskByExternalApp(NewTask task, out NewTask resultTask)
        {
            // If a downloaded task with the same MD5 already exists, that record replaces the
            // argument, so the installer receives the existing task instead of the new object.
            NewTask t = mTaskInfoManager.GetDownloadedTaskByExternalApp(task.MD5);
            if (t != null)
            {
                task = t;
            }

            mTaskInfoManager.AddCompletedTask(task);
            mInstallerManager.AddTaskByExternalApp(task, out resultTask);
        }

        /// <summary>
        /// Clears the normal download queue, the in-memory task lists, the all-task table and the
        /// installer's general tasks; silent tasks are left alone and have their own
        /// ClearAllSilentTask.
        /// </summary>
        public void ClearAllTasking()
        {
            mDownloadFilesManager.ClearAllTaskList();
            mTaskInfoManager.ClearAllTasking(false);
            mTaskInfoDbManager.TryClearTaskInfoForForAllTask();
            mInstallerManager.ClearAllGeneralTask();
        }

        public void ClearAllSilentTask()
        {
            mSilentTaskInfoManager.ClearAllTask();
        }

        public void DelayCurAllTask(bool isDelay)
        {
            // SetMobile also calls this with false when the device disconnects.
            mTaskInfoManager.DelayCurAllTask(isDelay);
        }

        /// <summary>
        /// Restores tasks from the database that Init opened. A downloaded task in
        /// DownloadSucceeded status is restored only if its file still exists; the IDs of those
        /// whose file is gone are deleted from the downloaded table in one call. An unfinished
        /// Tasking task in Downloading, Wait, Failed or Pause status is listed as unfinished and
        /// queued through AddPauseTask, while status None is only listed. Other statuses and types
        /// stay in the database but are not loaded. An exception is logged and stops that loop,
        /// keeping the tasks loaded before it.
        /// </summary>
        public void LoadHistoryTask()
        {
            List<NewTask> generalHistoryTask = null;
            List<NewTask> downloadedHistoryTask = null;
            //历史任务现在都只在数据库中保存，所以在数据库中读取即可
            mTaskInfoDbManager.LoadHistoryTask(out generalHistoryTask, out downloadedHistoryTask);

            if (downloadedHistoryTask != null)
            {
                try
                {
                    List<string> deletes = new List<string>();
                    foreach (NewTask task in downloadedHistoryTask)
                    {
                        if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                        {
                            if (File.Exists(task.FilePath))
                            {
                                mTaskInfoManager.AddHistoryDownloadedTask(task);
                            }
                            else
                            {
                                deletes.Add(task.ID);
                            }
                        }
                    }

                    mTaskInfoDbManager.TryDeleteTaskInfoForDownloaded(deletes);
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error("加载固化历史异常。竟然还会有这样的问题？", e);
                }
            }

            if (generalHistoryTask != null)
            {
                try
                {
                    foreach (NewTask task in generalHistoryTask)
                    {
                        if (task.TaskType == NewTask.DownloadTaskType.Tasking)
                        {
                            // 需要继续下载的任务
                            if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Downloading) ||
                                task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Wait) ||
                                task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Failed) ||
                                task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Downloading) ||
                                task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Pause))
                            {
                                mTaskInfoManager.AddHistoryUnfinishedTask(task);
                                mDownloadFilesManager.AddPauseTask(task);
                            }
                            else if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.None))
                            {
                                mTaskInfoManager.AddHistoryUnfinishedTask(task);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error("加载固化历史异常。竟然还会有这样的问题？", e);
                }
            }
        }

        /// <summary>
        /// 只管理移除未完成任务的下载，不影响已下载应用，不影响待安装
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="isDeleteFile"></param>
        public void RemoveTaskByDownloadManager(string taskId, bool isDeleteFile = false)
        {
            List<string> deletes = new List<string>();
            deletes.Add(taskId);

            NewTask removeTask = mDownloadFilesManager.RemoveTask(taskId, isDeleteFile);
            if (removeTask != null)
            {
                if (removeTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    mDownloadFilesManager.RemoveTask(removeTask.IconTaskId, isDeleteFile);
                    deletes.Add(removeTask.IconTaskId);
                }
            }

            mTaskInfoDbManager.TryDeleteTaskInfoForForAllTask(deletes);
        }

        public void RemovePushTask(string taskId)
        {
            mPushManager.RemoveTask(taskId);
        }

        /// <summary>
        /// 不管删不删除文件，都会影响未完成状态（等待安装，安装暂停，的）
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="isDeleteFile"></param>
        public void RemoveUnfinisedTask(string taskId, bool isDeleteFile = false)
        {
            NewTask removeTask = mTaskInfoManager.RemoveUnfinishedTask(taskId, isDeleteFile);
            if (removeTask != null)
            {
                if (removeTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    if (isDeleteFile)
                    {
                        mInstallerManager.RemoveTask(taskId);
                        mPushManager.RemoveTask(taskId);

                        //移除图标资源
                        if (removeTask.IconTempFilePos != null)
                        {
                            deleteFile(removeTask.IconTempFilePos.TmpFileInfoPath);
                            deleteFile(removeTask.IconTempFilePos.TmpFilePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The task's row is always deleted from the downloaded table. Only when files are deleted
        /// and the task is Tasking does the icon row go too, along with the installer and push
        /// entries and the icon temp files.
        /// </summary>
        public void RemoveDownloadedTask(string taskId, bool isDeleteFile = false)
        {
            List<string> deletes = new List<string>();
            deletes.Add(taskId);

            NewTask removeTask = mTaskInfoManager.RemoveDownloadedTask(taskId, isDeleteFile);
            if (isDeleteFile)
            {
                if (removeTask != null && removeTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    deletes.Add(removeTask.IconTaskId);

                    mInstallerManager.RemoveTask(taskId);
                    mPushManager.RemoveTask(taskId);

                    //移除图标资源
                    if (removeTask.IconTempFilePos != null)
                    {
                        deleteFile(removeTask.IconTempFilePos.TmpFileInfoPath);
                        deleteFile(removeTask.IconTempFilePos.TmpFilePath);
                    }
                }
            }

            mTaskInfoDbManager.TryDeleteTaskInfoForDownloaded(deletes);
        }

        //安装器单独移，不影响下载任务，影响待安装状态
        public void RemoveInstallTask(string taskId)
        {
            mInstallerManager.RemoveTask(taskId);
        }

        /// <summary>
        /// 暂停下载任务
        /// </summary>
        /// <param name="taskId"></param>
        public bool PauseTask(string taskId)
        {
            NewTask doingTask = mTaskInfoManager.GetDownloadedTask(taskId);
            if (doingTask != null && doingTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
            {
                if (doingTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    //对于安卓，一旦推送后续无安装操作，任何情况都会暂停。
                    if (string.IsNullOrEmpty(doingTask.PhoneType) || !doingTask.PhoneType.Equals("android")
                        || doingTask.PushStatus == NewTask.PushTaskStatus.SUCCEEDED
                        || doingTask.InstallStatus == NewTask.InstallTaskStatus.WAITING)
                    {
                        mInstallerManager.PauseTask(taskId);
                    }
                }

                return true;
            }
            else
            {
               return mDownloadFilesManager.PauseTask(taskId);
            }
        }
        /// <summary>
        /// 恢复下载任务
        /// </summary>
        /// <param name="taskId"></param>
        public void ResumeTask(string taskId)
        {
            NewTask doingTask = mTaskInfoManager.GetDownloadedTask(taskId);
            if (doingTask != null)
            {
                if (doingTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    if (File.Exists(doingTask.FilePath))
                    {
                        if (string.IsNullOrEmpty(doingTask.PhoneType) || !doingTask.PhoneType.Equals("android")
                            || doingTask.PushStatus == NewTask.PushTaskStatus.SUCCEEDED
                            || doingTask.IsTargetInstallStatus(NewTask.InstallTaskStatus.WAITING)
                            || doingTask.IsTargetInstallStatus(NewTask.InstallTaskStatus.INFO_CHANGED))
                        {
                            resumeInstallTask(doingTask);
                        }
                        else
                        {
                            mPushManager.AddTask(doingTask);
                        }


                    }
                    else
                    {
                        mDownloadFilesManager.AddTask(doingTask, true);
                    }
                }
            }
            else
            {
                // Tasks not in the downloaded list are looked up by ID, ignoring case. The final
                // else belongs to the INSTALLFAILED test, so any task that has not failed to
                // install, or is not found, is resumed in the download manager.
                List<NewTask> tasks = mTaskInfoManager.GetAllTaskForTasking();
                NewTask task = tasks.Find((NewTask t) => {
                    return t.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase);
                });
                if (task != null && task.InstallStatus == NewTask.InstallTaskStatus.INSTALLFAILED)
                    // 安装任务失败，尝试重新安装
                    if (File.Exists(task.FilePath))
                    {   // 文件已存在
                        resumeInstallTask(task);
                    }
                    else
                    {   // 下载文件，然后重新安装
                        mDownloadFilesManager.ResumeTask(taskId);
                    }
                else
                    mDownloadFilesManager.ResumeTask(taskId);
            }
        }

        /// <summary>
        /// App Store tasks are resolved again under the same ID, because a long-running task's
        /// download link can change. On success, the old entry is removed from the downloaded list,
        /// the installer and the download queue, keeping files, before the new task is added, so
        /// two records never share one ID. On failure the old task is resumed as it is.
        /// </summary>
        private void resumeInstallTask(NewTask task)
        {
            if(task.IsAppStore)
            {
                // 有任务下载太久，下载链接可能发生变化，导致不能正常安装下载，需要重新解析下载地址。
                NewTask appTask = null;
                NewTask iconTask = null;
                string error = null;
                RequestXYAppInfoToNewTask(task.ID, SavePath, task.PackageName, out error, out appTask, out iconTask, "");
                //重新解析成功，移除已有的任务，且重新添加新任务下载并安装。
                if (error == null && appTask != null)
                {
                    RemoveDownloadedTask(task.ID, false);
                    RemoveInstallTask(task.ID);
                    RemoveTaskByDownloadManager(task.ID, false);
                    AddTask(appTask, true);
                    return;
                } 
                else  //否则直接恢复安装
                {
                    mInstallerManager.ResumeTask(task);
                }
            }
            else //非appstore，正常恢复安装。
            {
                mInstallerManager.ResumeTask(task);
            }
        }
        /// <summary>
        /// 重新按照优先级顺序下载
        /// </summary>
        /// <param name="taskId"></param>
        public void RestartTask(string taskId)
        {
            NewTask doingTask = mTaskInfoManager.GetDownloadedTask(taskId);
            if (doingTask != null)
            {
                if (doingTask.TaskType == NewTask.DownloadTaskType.Tasking)
                {

                    if (string.IsNullOrEmpty(doingTask.PhoneType) || !doingTask.PhoneType.Equals("android")
                        || doingTask.PushStatus == NewTask.PushTaskStatus.SUCCEEDED)
                    {
                        resumeInstallTask(doingTask);
                    }
                    else
                    {
                        mPushManager.AddTask(doingTask);
                    }
                }
            }
        }

        #region 检测旧应用

        public void CheckAppMD5(string taskId, string md5)
        {
            // A null or empty ID registers nothing.
            if (string.IsNullOrEmpty(taskId))
            {
                return;
            }

            lock (mCheckAppMD5DicLock)
            {
                // Remove before Add overwrites any earlier expected value, since Add throws on a
                // duplicate key. A null md5 is stored but later disables the check for that task.
                mCheckAppMD5Dic.Remove(taskId);
                mCheckAppMD5Dic.Add(taskId, md5);
            }

            // If the task is already downloaded, it is checked now; otherwise the check runs from
            // the InstallSucceeded or InstallFailed handlers.
            NewTask task = mTaskInfoManager.GetDownloadedTask(taskId);
            if (task != null)
            {
                tryCheckAppMd5(task);
            }
        }

        /// <summary>
        /// The expected MD5 is read under the lock, and the comparison runs after the lock is
        /// released; a task with no registered value, or a null one, is not checked.
        /// </summary>
        private void tryCheckAppMd5(NewTask task)
        {
            if (task != null)
            {
                string md5 = null;
                lock (mCheckAppMD5DicLock)
                {
                    mCheckAppMD5Dic.TryGetValue(task.ID, out md5);
                }

                if (md5 != null)
                {
                    tryCheckAppMd5(task, md5);
                }
            }
        }

        private void tryCheckAppMd5(NewTask task, string targetMD5)
        {
            // Nothing happens when the task's own MD5 is null. The comparison ignores case, so
            // "ABC" and "abc" count as equal and the task is kept.
            if (task.MD5 != null && !task.MD5.Equals(targetMD5, StringComparison.OrdinalIgnoreCase))
            {
                // 文件MD5值不同。说明下载、安装的应用不是目标应用，是旧应用。
                // 需要拒绝安装。
                if (task.PushStatus != NewTask.PushTaskStatus.PUSHING
                    && task.IsNotTargetInstallStatus(NewTask.InstallTaskStatus.INSTALLING))
                {
                    // 安装之前MD5不同。删除下载任务。
                    NewTask removeTask = mTaskInfoManager.RemoveDownloadedTask(task.ID, true);
                    // If the task is no longer in the downloaded list, nothing else is removed, no
                    // event fires and the expected MD5 stays registered.
                    if (removeTask != null)
                    {
                        mTaskInfoManager.RemoveUnfinishedTask(task.ID, false);
                        mDownloadFilesManager.RemoveTask(task.ID, false);

                        List<string> taskIdList = new List<string>();
                        taskIdList.Add(task.ID);
                        OnCheckOldAppResult(taskIdList);

                        lock (mCheckAppMD5DicLock)
                        {
                            mCheckAppMD5Dic.Remove(task.ID);
                        }
                    }
                }
            }
        }

        protected void OnCheckOldAppResult(List<string> taskIdList)
        {
            // The local copy keeps the null test and the call consistent if a subscriber detaches
            // in between.
            EventHandler<CheckOldAppResultEventArgs> temp = this.CheckOldAppResult;
            if (temp != null)
            {
                temp(this, new CheckOldAppResultEventArgs(taskIdList));
            }
        }
        #endregion

        /// <summary>
        /// Stops both download managers and the installer and push work before tearing down the
        /// database, which the event handlers write to.
        /// </summary>
        public void Destroy()
        {
            mDownloadFilesManager.Stop();
            mSilentDownloadFilesManager.Stop();
            StopInstaller();

            mTaskInfoDbManager.Destory();
        }
        #endregion 实现接口


        #region 管理类方法
        /// <summary>
        /// Double-checked locking: the outer test avoids taking the lock once the instance exists,
        /// and the inner test stops two racing callers from each creating one.
        /// </summary>
        public static ITaskManager CreateTaskManager()
        {
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new TaskManager();
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns the same list source as GetAllTaskForTasking.
        /// </summary>
        public List<NewTask> GetAllDownloadTaskList()
        {
            return mTaskInfoManager.GetAllTaskForTasking();
        }

        public List<NewTask> GetDownloadedTaskList()
        {
            return mTaskInfoManager.GetDownloadedTaskList();
        }

        public List<NewTask> GetAllTaskForTasking()
        {
            return mTaskInfoManager.GetAllTaskForTasking();
        }

        public List<NewTask> GetTaskCompletedList()
        {
            return mTaskInfoManager.GetTaskCompletedList();
        }

        /// <summary>
        /// Starts both download queues, initialises the installer with the client type and opens
        /// the task database at the given path; LoadHistoryTask and the event handlers depend on
        /// the database being set up here.
        /// </summary>
        public void Init(ClientTypeMode clientTypeMode, string historyTaskInfoFilePath)
        {
            mDownloadFilesManager.Start();
            mSilentDownloadFilesManager.Start();
            mInstallerManager.Init(clientTypeMode);
            mTaskInfoDbManager.Init(historyTaskInfoFilePath);

            mHistoryTaskInfoFilePath = historyTaskInfoFilePath;
        }

        public void SetMobile(IMobile mobile)
        {
            // Only a Mobile instance counts as connected; null or any other IMobile implementation
            // is treated as disconnected, and null is passed to both managers.
            Mobile mob = mobile as Mobile;
            if (mob == null)
            {
                this.mIsMobileConnected = false;
            }
            else
            {
                this.mIsMobileConnected = true;
            }

            mPushManager.SetMobile(mob);
            mInstallerManager.SetMobile(mob);
            // On disconnect, current tasks are told DelayCurAllTask(false) after the managers have
            // received the null device.
            if (mob == null)
            {
                DelayCurAllTask(false);
            }
        }


        public void SetInstalledString(string installedString)
        {
            mInstallerManager.SetInstalledString(installedString);
        }

        public void StartInstaller()
        {
            mInstallerManager.Start();

            // After the installer starts, stored silent tasks that are not download-only are
            // queued for install again.
            installSilentApp();
        }

        /// <summary>
        /// Stops the installer and pushing, then resets finished tasks in the info manager; Destroy
        /// also goes through here.
        /// </summary>
        public void StopInstaller()
        {
            Logger.Logger.GetLogger("remove").Info("TaskManger stop InstallManager");
            mInstallerManager.Stop();

            mPushManager.StopPush();

            Logger.Logger.GetLogger("remove").Info("TaskManger stop TaskInfoManager");
            mTaskInfoManager.ResetFinishedTask();
            Logger.Logger.GetLogger("remove").Info("TaskManger StopInstaaller");
        }

        public void SetReceiver(Dictionary<string, string> receiverDic)
        {
            mInstallerManager.SetReceiver(receiverDic);
        }
        #endregion Management


        #region 私有方法

        private void installSilentApp()
        {
            List<NewTask> tasks = mSilentTaskInfoManager.GetAllTaskList();
            if (tasks.Count != 0)
            {
                foreach (NewTask task in tasks)
                {
                    // A silent task with a null Silent is skipped, matching the silent
                    // DownloadSucceeded handler.
                    if (task.Silent != null && !task.Silent.IsOnlyDownload)
                    {
                        mInstallerManager.AddTask(task);
                    }
                }
            }
        }

        /// <summary>
        /// A missing file counts as success. Any exception is logged and yields false; callers in
        /// this class ignore the result.
        /// </summary>
        private bool deleteFile(string filePath)
        {
            bool isSuccess = false;
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                Logger.Logger.GetLogger(this).Error("删除文件时出错：" + filePath, e);
            }
            return isSuccess;
        }
        #endregion
    }
}
