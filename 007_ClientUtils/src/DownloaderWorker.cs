/*
 * Singleton that runs a fixed pool of download threads, two by default. Each thread polls
 * TaskWorker for Downloader tasks, starts each task, waits for it, then post-processes a success:
 * it decrypts ".lx" files, pushes the file to the mobile and adds to the size and time totals.
 * mDownloadTaskDic maps each thread id to its current task, so Stop can stop the tasks in flight.
 * Threads keep running only while they are in mDownloadThreadList, so threads from an earlier run
 * exit after a restart. Status and success events pass CloneInfo copies rather than the live
 * tasks.
 */
using AppLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace ClientUtils
{
    /// <summary>
    /// 下载工作者类
    /// </summary>
    class DownloaderWorker
    {
        private static DownloaderWorker sInstance;
        private static object sInstanceLock = new object();

        private volatile bool mIsWorking = false;

        /// <summary>
        /// Current thread pool. Start clears and refills it, so a thread from an earlier run no
        /// longer finds itself here and leaves its loop.
        /// </summary>
        private List<Thread> mDownloadThreadList = new List<Thread>();
        /// <summary>
        /// Number of threads to start. It can change only while stopped, through
        /// SetDownloadThreadMaxCount.
        /// </summary>
        private int mDownloadThreadMaxCount = 2;

        public event StatusChangedEventHandler StatusChanged = null;

        /// <summary>
        /// Keyed by ManagedThreadId. The value is null while that thread is idle, which lets Stop
        /// reach every running task.
        /// </summary>
        private Dictionary<int, AppTask> mDownloadTaskDic = new Dictionary<int, AppTask>();
        private object mDownloadTaskDicLock = new object();

        public event DownloadedSucceededEventHandler DownloadedSucceeded = null;

        /// <summary>
        /// Sum of the downloaded sizes of succeeded tasks. It is reset in Start and added to under
        /// its own lock.
        /// </summary>
        private long mReallySucceededSize;
        private object mReallySucceededSizeLock = new object();

        /// <summary>
        /// Sum of the download times of succeeded tasks, handled the same way as the size total.
        /// </summary>
        private long mReallySucceededTime;
        private object mReallySucceededTimeLock = new object();

        public long ReallySucceededSize
        {
            get
            {
                return mReallySucceededSize;
            }
            set
            {
                mReallySucceededSize = value;
            }
        }

        public long ReallySucceededTime
        {
            get
            {
                return mReallySucceededTime;
            }
            set
            {
                mReallySucceededTime = value;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        private DownloaderWorker()
        {
            
        }

        /// <summary>
        /// 获取下载工作者实例
        /// </summary>
        /// <returns>一个下载工作者实例</returns>
        public static DownloaderWorker GetInstance()
        {
            lock (sInstanceLock)
            {
                if (null == sInstance)
                {
                    sInstance = new DownloaderWorker();
                }
            }
            return sInstance;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            if (!mIsWorking)
            {
                // The totals are reset for the new run before the threads are created.
                mIsWorking = true;
                lock (mDownloadThreadList)
                {
                    mDownloadThreadList.Clear();
                    mReallySucceededSize = 0;
                    mReallySucceededTime = 0;
                    for (int i = 0; i < mDownloadThreadMaxCount; ++i)
                    {
                        Thread thread = new Thread(new ThreadStart(download));
                        mDownloadThreadList.Add(thread);
                        thread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            if (mIsWorking)
            {
                // Stop only clears the flag and stops the running tasks. Threads are not joined;
                // each one exits after its current step, at the next loop check.
                mIsWorking = false;
                lock (mDownloadTaskDicLock)
                {
                    foreach (KeyValuePair<int, AppTask> keyValue in mDownloadTaskDic)
                    {
                        AppTask task = keyValue.Value;
                        if (null != task)
                        {
                            task.Stop();
                        }
                    }
                }
            }
        }

        private bool isCurrentWorker()
        {
            lock (mDownloadThreadList)
            {
                // Returns true only for threads of the current run.
                return mDownloadThreadList.Contains(Thread.CurrentThread);
            }
        }

        /// <summary>
        /// 下载线程处理函数
        /// </summary>
        private void download()
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            lock (mDownloadTaskDicLock)
            {
                // The thread registers an idle slot so Stop can find it once it takes a task.
                if (!mDownloadTaskDic.ContainsKey(threadId))
                {
                    mDownloadTaskDic.Add(threadId, null);
                }
            }

            while (mIsWorking && isCurrentWorker())
            {
                // Waits 300 ms before each poll, so an idle thread checks for work about three
                // times a second.
                Thread.Sleep(300);
                AppTask appTask = TaskWorker.GetInstance().GetNextTask(TaskWorker.TaskType.Downloader);
                // mIsWorking is checked again so a task fetched just as Stop runs is not started.
                if (appTask != null && mIsWorking)
                {
                    lock (mDownloadTaskDicLock)
                    {
                        mDownloadTaskDic[threadId] = appTask;
                    }

                    try
                    {
                        string silentDir = Path.Combine(TaskWorker.GetInstance().SavePath, "Silent");
                        // The task path relative to SavePath is mapped under a "Silent" folder
                        // with ".silent" inserted before the extension. For example,
                        // D:\app\Apple\X\X.ipa maps to D:\app\Silent\Apple\X\X.silent.ipa.
                        string tboxPath = appTask.AppSavePath.Replace(TaskWorker.GetInstance().SavePath, "");
                        if (tboxPath.StartsWith("\\") || tboxPath.StartsWith("/"))
                        {
                            tboxPath = tboxPath.Substring(1, tboxPath.Length - 1);
                        }
                        string newSavePath = Path.Combine(silentDir, tboxPath);
                        string newSaveDir = Path.GetFileNameWithoutExtension(newSavePath);
                        string extension = Path.GetExtension(newSavePath);
                        var savePath = Path.GetDirectoryName(newSavePath);
                        newSavePath = Path.Combine(Path.GetDirectoryName(newSavePath), newSaveDir + ".silent" + extension);
                        // When that file exists, it is copied over the task's save path before the
                        // download starts. Any error here is only logged.
                        if (File.Exists(newSavePath))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(appTask.AppSavePath));
                            File.Copy(newSavePath, appTask.AppSavePath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("尝试查询静默目录异常", ex);
                    }

                    appTask.IsTasking = true;
                    // Progress is subscribed only for the duration of this task and removed after
                    // Start and Join return.
                    appTask.DownloadProgressChanged += task_DownloadProgressChanged;
                    appTask.Start();
                    OnStatusChanged(appTask, true);
                    // A task that is cancelled or still waiting right after Start is stopped
                    // instead of awaited.
                    if (appTask.TaskStatus == AppTask.TaskAllStatus.CancelDownload || appTask.TaskStatus == AppTask.TaskAllStatus.WaitingDownload)
                    {
                        appTask.Stop();
                    }
                    else
                    {
                        appTask.Join();
                    }
                    appTask.DownloadProgressChanged -= task_DownloadProgressChanged;

                    if (appTask.IsDownloadSucceed)
                    {
                        // A success counts only if the status is still Downloading.
                        if (appTask.TaskStatus == AppTask.TaskAllStatus.Downloading)
                        {
                            if (appTask.AppSavePath.EndsWith(".lx", StringComparison.OrdinalIgnoreCase))
                            {
                                string encrFilePath = appTask.AppSavePath;
                                // Dropping the last three characters removes the ".lx" suffix, so
                                // X.ipa.lx becomes X.ipa. The save path changes only when
                                // decryption reports success.
                                string decrFilePath = encrFilePath.Substring(0, encrFilePath.Length - 3);
                                if (EnciphermentUtils.EnciphermentUtils.DecryptData(encrFilePath, decrFilePath))
                                {
                                    appTask.AppSavePath = decrFilePath;
                                }
                            }
                            // The push to the mobile happens before the totals are added and the
                            // success event is raised.
                            TaskWorker.GetInstance().TryPushApkToMobile(appTask);

                            lock (mReallySucceededSizeLock)
                            {
                                mReallySucceededSize += appTask.ReallyDownloadedSize;
                            }

                            lock (mReallySucceededTimeLock)
                            {
                                mReallySucceededTime += appTask.ReallyDownloadedTime;
                            }

                            OnDownloadedSucceeded(appTask);
                            Thread.Sleep(100);
                        }
                    }
                    else
                    {
                        if (appTask.TaskStatus == AppTask.TaskAllStatus.Downloading)
                        {
                            // A failure changes the status only from Downloading, so a
                            // cancellation keeps its own status.
                            appTask.TaskStatus = AppTask.TaskAllStatus.DownloadFailed;
                        }
                    }

                    appTask.IsTasking = false;
                    lock (mDownloadTaskDicLock)
                    {
                        // The slot is marked idle before the final forced status event.
                        mDownloadTaskDic[threadId] = null;
                    }

                    OnStatusChanged(appTask, true);
                }
            }

            lock (mDownloadTaskDicLock)
            {
                // On exit the thread's slot is removed, so Stop no longer sees this thread.
                if (mDownloadTaskDic.ContainsKey(threadId))
                {
                    mDownloadTaskDic.Remove(threadId);
                }
            }

            Logger.Logger.GetLogger(this).Debug("下载“线程" + Thread.CurrentThread.ManagedThreadId.ToString() + "”已退出");
        }

        private void task_DownloadProgressChanged(object sender, EventArgs e)
        {
            // Progress events send the whole downloading and installing list as non-forced, so the
            // manager's throttle limits how often they are raised.
            List<AppTask> taskStatusList = TaskWorker.GetInstance().GetDownloadingOrInstallingTaskList();
            OnStatusChanged(taskStatusList, false);
        }


        public bool SetDownloadThreadMaxCount(int count)
        {
            if (!mIsWorking)
            {
                // Accepts 1 to 9 only, and only while stopped; any other case returns false.
                if (count > 0 && count < 10)
                {
                    this.mDownloadThreadMaxCount = count;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        protected void OnStatusChanged(AppTask task, bool isMustTrigger)
        {
            if (StatusChanged != null)
            {
                List<AppTask> taskStatusList = new List<AppTask>();
                // Wraps the CloneInfo result of the task in a one-item list for the shared handler
                // signature.
                taskStatusList.Add(task.CloneInfo());
                StatusChanged(this, taskStatusList, isMustTrigger);
            }
        }

        protected void OnStatusChanged(List<AppTask> taskStatusList, bool isMustTrigger)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, taskStatusList, isMustTrigger);
            }
        }


        protected void OnDownloadedSucceeded(AppTask task)
        {
            if (DownloadedSucceeded != null)
            {
                // Listeners receive the CloneInfo result, not the task that the thread keeps
                // using.
                AppTask newTask = task.CloneInfo();
                DownloadedSucceeded(this, newTask);
            }
        }

        public delegate void StatusChangedEventHandler(Object sender, List<AppTask> taskStatusList, bool isMustTrigger);

        public delegate void DownloadedSucceededEventHandler(Object sender, AppTask task);
    }
}
