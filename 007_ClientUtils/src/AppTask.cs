/*
 * Tracks one app download-and-install job. Start builds a DownloadTask from AppURL, AppMD5 and
 * AppSavePath and subscribes to its events. The handlers copy progress, speed, byte counts and the
 * outcome into lock-guarded fields, which other threads read through properties. For a personal
 * Apple app, a second DownloadTask built from PListUrl and PersionalAppleAppDiffFilePath runs
 * alongside; once it has succeeded it is not started again. Stop halts both downloaders, Join
 * blocks until they end, and Init replaces the job data only while no download is running. When
 * the download task reports that it stopped, its handlers are detached and the byte and time
 * totals are carried over, so a resumed run keeps counting from them.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using MobileUtil2;
using Tools;

namespace ClientUtils
{
    /// <summary>
    /// 应用任务(不包括充值，升级工单)
    /// </summary>
    public class AppTask
    {
        /// <summary>
        /// Overall lifecycle state of the task. Within this class only init assigns it, setting
        /// Init; other values come from callers through the internal setter.
        /// </summary>
        public enum TaskAllStatus
        {
            Init,
            WaitingDownload,
            Downloading,
            DownloadFailed,
            WaitingInstall,
            Installing,
            InstallSucceeded,
            InstallFailed,
            CancelDownload,
            CancelInstall, 
            ReAddTask,
            InvalidTask,
            NetworkError,
            NoMatch,
            Push
        }
        public enum BuyAppleAppStatus
        {
            Init,
            BuyWaiting,
            Buying,
            BuySucceeded,
            BuyFailed
        }

        public enum PushAppStatus
        {
            Init,
            PushWaiting,
            Pushing,
            PushSucceeded,
            PushFailed
         
            
        }

        private DownloadTask downloadTask;           
        /// <summary>
        /// True from Start until Stop or Join clears it. It is volatile so a change made on one
        /// thread is seen by the others without a lock.
        /// </summary>
        private volatile bool mIsWorking;

        /// <summary>
        /// Used only for personal Apple apps. It is created together with downloadTask and kept
        /// across restarts.
        /// </summary>
        private DownloadTask mAppleAppDiffFileDownloader;
        /// <summary>
        /// Set by the diff downloader's success event; while it is true, Start does not restart
        /// that downloader.
        /// </summary>
        private bool mAppleAppDiffFileDownloadSucceeded;

        /// <summary>
        /// Each value has its own lock, so a reader of one value never waits on a writer of
        /// another. The long fields need the lock as well, because 64-bit reads and writes are not
        /// guaranteed atomic on every platform.
        /// </summary>
        private object mAlreadyDownloadedSizeLock = new object();
        private object mReallyDownloadedSizeLock = new object();
        private object mReallyDownloadedTimeLock = new object();
        private object mDownloadProgresLock = new object();
        private object mInstallProgressLock = new object();
        private object mDownloadSpeedLock = new object();

        private long mAlreadyDownloadedSize;
        private long mReallyDownloadedSize;
        private long mReallyDownloadedTime;
        /// <summary>
        /// Bytes counted by earlier runs, saved when the download task stops and added to each new
        /// ReallyDownloadedChanged value. Example: a first run stops after 300 bytes, so this
        /// becomes 300, and a second run reporting 200 gives a ReallyDownloadedSize of 500.
        /// </summary>
        private long mOriginalReallyDownloadSize;

        private int mDownloadProgres;
        private int mInstallProgress;
        private double mDownloadSpeed;

        public System.Net.WebProxy Proxy { get; set; }
        public string PackageName { get; internal set; }
        public string AppName { get; internal set; }
        public string AppVersion { get; internal set; }
        public string TemplateId { get; internal set; }
        internal string AppIdForOrder { get; set; }
        public string AppIdForAppStore { get; set; }       
        public bool IsAppStore { get; set; }
        public bool IsPersionalAppleApp { get; set; }
        public string PersionalAppleAppDiffFilePath { get; set; }
        internal PersionalAppleAppTool ReinstallAppleTool { get; set; }
        public long AppSize { get; internal set; }
        internal string AppMD5 { get; set; }
        internal string AppURL { get; set; }
        public string AppSavePath { get; internal set; }
        public TaskAllStatus TaskStatus { get; internal set; }
        public string ErrorInfo { get; internal set; }
        internal bool IsDownloadSucceed { get; private set; }
        internal bool IsTasking { get; set; }
        internal string ExtraMessage { get; set; }       
         /// <summary>
        /// 实际下载的大小
        /// </summary>
        public long AlreadyDownloadedSize
        {
            get
            {
                lock (mAlreadyDownloadedSizeLock)
                {
                    return mAlreadyDownloadedSize;
                }
            }
            internal set
            {
                lock (mAlreadyDownloadedSizeLock)
                {
                    mAlreadyDownloadedSize = value;
                }
            }
        }
        /// <summary>
        /// 实际上已下载了的大小（含断点下载成功的那部分）
        /// </summary>
        internal long ReallyDownloadedSize
        {
            get
            {
                lock (mReallyDownloadedSizeLock)
                {
                    return mReallyDownloadedSize;
                }
            }
            private set
            {
                lock (mReallyDownloadedSizeLock)
                {
                    mReallyDownloadedSize = value;
                }
            }
        }
        /// <summary>
        /// 真正下载所花的时间
        /// </summary>
        internal long ReallyDownloadedTime
        {
            get
            {
                lock (mReallyDownloadedTimeLock)
                {
                    return mReallyDownloadedTime;
                }
            }
            private set
            {
                lock (mReallyDownloadedTimeLock)
                {
                    mReallyDownloadedTime = value;
                }
            }
        }

        public int DownloadProgres
        {
            get
            {
                lock (mDownloadProgresLock)
                {
                    return mDownloadProgres;
                }
            }
            // Values outside 0..100 are ignored and the previous percentage stays, so setting 150
            // leaves, for example, 40 unchanged.
            set
            {
                lock (mDownloadProgresLock)
                {
                    if (value >= 0 && value <= 100)
                    {
                        mDownloadProgres = value;
                    }
                }
            }
        }
        /// <summary>
        /// 下载速度（单位：B/S）
        /// </summary>
        public double DownloadSpeed
        {
            get
            {
                lock (mDownloadSpeedLock)
                {
                    return mDownloadSpeed;
                }
            }
            internal set
            {
                lock (mDownloadSpeedLock)
                {
                    mDownloadSpeed = value;
                }
            }
        }
        public int InstallProgress
        {
            get
            {
                lock (mInstallProgressLock)
                {
                    return mInstallProgress;
                }
            }
            internal set
            {
                lock (mInstallProgressLock)
                {
                    mInstallProgress = value;
                }
            }
        }
        public BuyAppleAppStatus BuyStatus { get; set; }

        public PushAppStatus PushStatus { get; set; }

        public string PushProgress { get; set; }

        public string PListUrl { get; set; }

        /// <summary>
        /// Raised from the download task's progress callback after AlreadyDownloadedSize and the
        /// percentage are updated, so handlers run on the thread that reports the progress.
        /// </summary>
        internal event EventHandler DownloadProgressChanged;

        /// <summary>
        /// init sets the core text fields to empty strings and the status to Init; PackageName and
        /// the Apple-app settings are left untouched.
        /// </summary>
        internal AppTask()
        {
            init();
        }

        /// <summary>
        /// 克隆任务对象
        /// </summary>
        /// <returns></returns>
        internal AppTask CloneInfo()
        {
            // The object initializer runs after the constructor's init and overwrites its
            // defaults. The copy gets no downloader and no event subscribers, and DownloadProgres
            // passes through its 0..100 setter check.
            return new AppTask()
            {
                AlreadyDownloadedSize = this.AlreadyDownloadedSize,
                AppIdForOrder = this.AppIdForOrder,
                AppMD5 = this.AppMD5,
                AppName = this.AppName,
                AppSavePath = this.AppSavePath,
                AppSize = this.AppSize,
                AppURL = this.AppURL,
                AppVersion = this.AppVersion,
                DownloadProgres = this.DownloadProgres,
                DownloadSpeed = this.DownloadSpeed,
                downloadTask = null,
                ErrorInfo = this.ErrorInfo,
                ExtraMessage = this.ExtraMessage,
                InstallProgress = this.InstallProgress,
                IsDownloadSucceed = this.IsDownloadSucceed,
                IsTasking = this.IsTasking,
                PackageName = this.PackageName,
                ReallyDownloadedSize = this.ReallyDownloadedSize,
                ReallyDownloadedTime = this.ReallyDownloadedTime,
                TaskStatus = this.TaskStatus,
                TemplateId = this.TemplateId,
                AppIdForAppStore = this.AppIdForAppStore,
                IsAppStore = this.IsAppStore,
                PushStatus = this.PushStatus,
                BuyStatus = this.BuyStatus,
                PushProgress = this.PushProgress
            };
        }

        /// <summary>
        /// Resets the job data and flags, but not the carried byte and time totals, the diff
        /// downloader or the Apple-app settings.
        /// </summary>
        private void init()
        {
            AppName = string.Empty;
            AppVersion = string.Empty;
            TemplateId = string.Empty;
            AppIdForOrder = string.Empty;
            TaskStatus = TaskAllStatus.Init;
            AppSize = 0;
            AppMD5 = string.Empty;
            AppURL = string.Empty;
            AppSavePath = string.Empty;
            ErrorInfo = string.Empty;
            IsDownloadSucceed = false;
            mIsWorking = false;
            // Dropping the downloader makes the next Start build a new one from the fields set in
            // Init.
            downloadTask = null;
            mDownloadProgres = 0;
            IsTasking = false;
        }

        internal void Init(string appName, string templateId, string appIdForOrder, string packageName, string appVersion, string appMD5, string appURL, string appSavePath, long appSize)
        {
            // The call is ignored while a download runs, so Init never replaces job data that a
            // running downloader is using.
            if (!mIsWorking)
            {
                init();

                AppName = appName;
                TemplateId = templateId;            
                AppIdForOrder = appIdForOrder;
                PackageName = packageName;
                AppVersion = appVersion;
                AppMD5 = appMD5;
                AppURL = appURL;
                AppSavePath = appSavePath;
                AppSize = appSize;
            }
        }

        /// <summary>
        /// Waits first for the main downloader and then for the diff downloader. Exceptions from
        /// joining the diff downloader are swallowed so that mIsWorking is still cleared. Join
        /// returns at once if Start was never called or Stop has already cleared the flag.
        /// </summary>
        internal void Join()
        {
            if (!mIsWorking)
            {
                return;
            }

            if (downloadTask != null)
            {
                downloadTask.Join();
            }

            if (mAppleAppDiffFileDownloader != null)
            {
                try
                {
                    mAppleAppDiffFileDownloader.Join();
                }
                catch (Exception)
                { }
            }
            
            mIsWorking = false;
        }

        /// <summary>
        /// A second Start while the task is running is ignored.
        /// </summary>
        internal void Start()
        {
            if (mIsWorking)
            {
                return;
            }

            mIsWorking = true;
            ErrorInfo = string.Empty;
            IsDownloadSucceed = false;

            // The downloaders are built only on the first Start after init; a restart after Stop
            // reuses them.
            if (downloadTask == null)
            {
                // AppSavePath is split into the file name and folder that DownloadTask takes, e.g.
                // C:\apps\game.apk gives game.apk and C:\apps.
                String fileName = Path.GetFileName(AppSavePath);
                String directory = Path.GetDirectoryName(AppSavePath);

                downloadTask = new DownloadTask(fileName, AppMD5, AppURL, directory);
                downloadTask.Proxy = this.Proxy;

                if (IsPersionalAppleApp)
                {
                    mAppleAppDiffFileDownloadSucceeded = false;
                    mAppleAppDiffFileDownloader = new DownloadTask(null, PListUrl, PersionalAppleAppDiffFilePath);
                    mAppleAppDiffFileDownloader.DownloadSucceeded += new EventHandler<DownloadSucceededEventArgs>(mAppleAppDiffFileDownloader_DownloadSucceeded);
                }
            }

            // Handlers are attached on every Start and detached in
            // downloadTask_DownloadTaskStopped. Each run therefore holds one set of subscriptions,
            // provided the previous run reported that it stopped.
            downloadTask.ProgressChanged += new DownloadTask.ProgressChangedEventHandler(downloadTask_ProgressChangeEvent);
            downloadTask.DownloadSucceeded += new EventHandler<DownloadSucceededEventArgs>(downloadTask_DownloadSuccessed);
            downloadTask.DownloadFailed += new DownloadTask.DownloadFailedEventHandler(downloadTask_DownloadFailed);
            downloadTask.DownloadSpeed += new DownloadTask.DownloadSpeedEventHandler(downloadTask_DownloadSpeed);
            downloadTask.ReallyDownloadedChanged += new DownloadTask.ReallyDownloadedChangedEventHandler(downloadTask_ReallyDownloadedChanged);
            downloadTask.CleanUpBreakpoint += new EventHandler(downloadTask_CleanUpBreakpoint); 
            downloadTask.DownloadTaskStopped += new EventHandler(downloadTask_DownloadTaskStopped);
            downloadTask.Start();

            // Skipped once the diff file has downloaded, so a restart resumes only the main
            // download.
            if (mAppleAppDiffFileDownloader != null && !mAppleAppDiffFileDownloadSucceeded)
            {
                mAppleAppDiffFileDownloader.Start();
            }
        }

        void mAppleAppDiffFileDownloader_DownloadSucceeded(object sender, DownloadSucceededEventArgs e)
        {
            mAppleAppDiffFileDownloadSucceeded = true;
        }

        /// <summary>
        /// Stop does not wait for the downloaders. Because it clears mIsWorking first, a later Join
        /// returns immediately instead of blocking.
        /// </summary>
        internal void Stop()
        {
            if (!mIsWorking)
            {
                return;
            }

            mIsWorking = false;

            if (downloadTask != null)
            {
                downloadTask.Stop();
            }

            if (mAppleAppDiffFileDownloader != null)
            {
                mAppleAppDiffFileDownloader.Stop();
            }
        }

        protected void OnDownloadProgressChanged(EventArgs e)
        {
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Keeps the downloader's message in ErrorInfo; Start clears it on the next run.
        /// </summary>
        private void downloadTask_DownloadFailed(string errorMsg)
        {
            ErrorInfo = errorMsg;
            IsDownloadSucceed = false;
        }

        private void downloadTask_DownloadSuccessed(object sender, DownloadSucceededEventArgs e)
        {
            IsDownloadSucceed = true;
        }

        /// <summary>
        /// Multiplying before dividing keeps integer precision: 512 of 2048 bytes gives 51200 /
        /// 2048 = 25 percent. A zero total resets the size and percentage to 0 instead of dividing
        /// by zero.
        /// </summary>
        private void downloadTask_ProgressChangeEvent(long already, long total)
        {
            if (total != 0)
            {
                lock (mAlreadyDownloadedSizeLock)
                {
                    AlreadyDownloadedSize = already;
                }

                lock (mDownloadProgresLock)
                {
                    mDownloadProgres = (int)(already * 100 / total);
                }
            }
            else
            {
                lock (mAlreadyDownloadedSizeLock)
                {
                    AlreadyDownloadedSize = 0;
                }

                mDownloadProgres = 0;
            }
            
            OnDownloadProgressChanged(new EventArgs());
        }
        
        private void downloadTask_DownloadSpeed(double speed)
        {
            lock (mDownloadSpeedLock)
            {
                mDownloadSpeed = speed;
            }
        }

        /// <summary>
        /// Adds this run's count to the total carried from earlier runs, which is held in
        /// mOriginalReallyDownloadSize.
        /// </summary>
        private void downloadTask_ReallyDownloadedChanged(long reallyDownloadedLength)
        {
            lock (mReallyDownloadedSizeLock)
            {
                mReallyDownloadedSize = mOriginalReallyDownloadSize + reallyDownloadedLength;
            }
        }

        /// <summary>
        /// When the breakpoint is discarded the download restarts from zero, so every carried byte
        /// and time total is cleared too.
        /// </summary>
        private void downloadTask_CleanUpBreakpoint(object sender, EventArgs e)
        {
            mOriginalReallyDownloadSize = 0;
            mReallyDownloadedSize = 0;
            mReallyDownloadedTime = 0;
        }

        /// <summary>
        /// Saves the byte total as the base for the next run and detaches the handlers added in
        /// Start. It also adds this run's download time to the running total.
        /// </summary>
        private void downloadTask_DownloadTaskStopped(object sender, EventArgs e)
        {
            mOriginalReallyDownloadSize = mReallyDownloadedSize;

            if (downloadTask != null)
            {
                downloadTask.ProgressChanged -= downloadTask_ProgressChangeEvent;
                downloadTask.DownloadSucceeded -= downloadTask_DownloadSuccessed;
                downloadTask.DownloadFailed -= downloadTask_DownloadFailed;
                downloadTask.DownloadSpeed -= downloadTask_DownloadSpeed;
                downloadTask.ReallyDownloadedChanged -= downloadTask_ReallyDownloadedChanged;
                downloadTask.CleanUpBreakpoint -= downloadTask_CleanUpBreakpoint;
                downloadTask.DownloadTaskStopped -= downloadTask_DownloadTaskStopped;

                // Download time accumulates across runs; CleanUpBreakpoint is the only handler
                // here that resets it.
                ReallyDownloadedTime += downloadTask.ReallyDownloadedTime;
            }
        }
    }
}
