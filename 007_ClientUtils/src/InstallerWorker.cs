/*
 * Runs a background loop that takes install tasks one at a time from TaskWorker, installs each
 * package on the current phone and publishes status through StatusChanged. SetMobile must be
 * called before Start, which throws when no phone is set. For Android phones SetMobile also starts
 * the install checker, whose success and failure events settle installs that timed out in the
 * loop; for iPhones it creates an order worker that the loop notifies after each success. While an
 * install runs, a timer raises estimated progress so listeners see movement before the real
 * result. Each Start stamps a new start time, and a loop whose stamp no longer matches stops
 * reporting and exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MobileBaseLib;
using ClientUtils;
using DynaimicInterface;
using OrderUtils;
using MobileUtil2;
using System.IO;
using System.Diagnostics;

namespace ClientUtils
{
    /// <summary>
    /// Singleton. The counters are reset by each Start and grow from the loop thread, while the
    /// checker event handlers also update tasks and InstallSucceededCount.
    /// </summary>
    class InstallerWorker
    {
        private Thread mInstallThread;
        /// <summary>
        /// Guards the += on ReallySucceededSize in the loop; the property setters themselves take
        /// no lock.
        /// </summary>
        private object mReallySucceededSizeLock = new object();
        private object mReallySucceededTimeLock = new object();

        private InstallType mInstallPos;

        /// <summary>
        /// Volatile so the loop and the progress timer see Stop's change without extra locking.
        /// </summary>
        private volatile bool mIsWorking;
        private static InstallerWorker sInstance;
        private static object sIntanceLock = new object();
        private MobileUtil2.IMobile mMobile;

        // The phone that the current install loop thread works on, taken from its local copy.
        [ThreadStatic]
        private static MobileUtil2.IMobile sInstallingMobile;

        private long mReallySucceededSize;
        private long mReallySucceededTime;

        private DateTime mThreadSatrtTime;       // 这是为了解决在安装过程中（安装是一直循环的）应用列表又被重新加载和构建未导致安装出错的问题而增加的

        private DynaimicInterface.IInstallChecker mInstallChecker;
        /// <summary>
        /// JSON text of installed apps supplied by SetInstalledString; it is read only to decide
        /// whether a timed-out install actually succeeded.
        /// </summary>
        private string mInstalledAppsStr;

        private OrderUtils.XYSdkOrderWorker mXYSdkOrderWorker;
        /// <summary>
        /// Install location passed to every install call; defaults to InternalOnly.
        /// </summary>
        private Tools.ApkInstallLocationMode mApkInstallLocation = Tools.ApkInstallLocationMode.InternalOnly;

        /// <summary>
        /// isMustTrigger is true for the start and end notifications of an install and false for
        /// timer progress ticks.
        /// </summary>
        public delegate void StatusChangedEventHandler(object sender, List<ClientUtils.AppTask> taskStatusList, bool isMustTrigger);

        /// <summary>
        /// 应用百分比改变通知事件
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Read on the loop thread for each install, so a change applies from the next task.
        /// </summary>
        public InstallType InstallPos
        {
            get
            {
                return mInstallPos;
            }
            set
            {
                mInstallPos = value;
            }
        }

        /// <summary>
        /// Refreshed from TaskWorker's count after each success rather than incremented, so it also
        /// reflects successes reported by the checker.
        /// </summary>
        public int InstallSucceededCount
        {
            get;
            set;
        }

        /// <summary>
        /// Sum of the declared AppSize of tasks counted as installed since the last Start.
        /// </summary>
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

        /// <summary>
        /// Sum of measured install milliseconds since the last Start; timed-out installs that the
        /// installed list confirms add their time too.
        /// </summary>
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
        /// Channel passed to the order worker. It is read only inside SetMobile, so for an iPhone
        /// it must be set before SetMobile.
        /// </summary>
        public string XY_OrderChannel
        {
            get;
            set;
        }

        public void SetApkInstallLocation(Tools.ApkInstallLocationMode apkInstallLocation)
        {
            mApkInstallLocation = apkInstallLocation;
        }

        /// <summary>
        /// Subscribes to the shared install checker; the private constructor runs only through
        /// GetInstance, so the handlers are added once.
        /// </summary>
        private InstallerWorker()
        {
            InstallPos = InstallType.Auto;

            mInstallChecker = DynaimicInterface.DynamicFactory.InstallChecker;
            mInstallChecker.InstallSucceeded += mInstallChecker_InstallSucceeded;
            mInstallChecker.InstallFailed += mInstallChecker_InstallFailed;
        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while the instance is still null.
        /// </summary>
        public static InstallerWorker GetInstance()
        {
            if (sInstance == null)
            {
                lock (sIntanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new InstallerWorker();
                    }
                }
            }

            return sInstance;
        }

        /// <summary>
        /// Does nothing when already running. It resets the counters and stamps a new start time
        /// before starting the thread, so a previous loop still finishing its current task sees a
        /// different stamp and exits without reporting.
        /// </summary>
        public void Start()
        {
            if (!mIsWorking)
            {
                if (null == mMobile)
                {
                    throw new ArgumentNullException("手机对象为空，请检查是否设置手机对象");
                }

                mThreadSatrtTime = DateTime.Now;

                mIsWorking = true;
                mReallySucceededSize = 0;
                mReallySucceededTime = 0;
                InstallSucceededCount = 0;
                mInstallThread = new Thread(install);
                mInstallThread.Start();
            }
        }

        /// <summary>
        /// Stops the checker and clears the running flag. The loop thread ends only after its
        /// current task finishes, and Stop does not wait for it.
        /// </summary>
        public void Stop()
        {
            mInstallChecker.Stop();
            mIsWorking = false;
        }

        #region install

        private void install()
        {
            // 因为有可能在installing中，手机插拔，会导致安装任务列表发生变化，使得设置task安装状态失败
            DateTime threadStartDatetime = mThreadSatrtTime;

            // Both tests are needed: Stop clears mIsWorking, but a Stop followed by a Start sets
            // it again, and then only the changed stamp stops the older loop.
            while (mIsWorking && threadStartDatetime == mThreadSatrtTime)
            {
                // Polls TaskWorker every 300 ms, including when no task is pending.
                Thread.Sleep(300);

                AppTask task = TaskWorker.GetInstance().GetNextTask(TaskWorker.TaskType.Installer);
                if (null != task)
                {
                    // errno holds either an Adb error value from the phone layer or a message
                    // string. Only AdbErrno.OK and TIMEOUT get special handling below; anything
                    // else is treated as a failure.
                    object errno = string.Empty;
                    double appSize = 0;
                    double speed = 0;
                    long spendTime = 0;      // 毫秒

                    Stopwatch stopwatch = null;

                    // A local copy, so a SetMobile during the install does not switch phones
                    // halfway; the thread-static copy lets the install helpers see the same phone.
                    MobileUtil2.IMobile mobile = mMobile;
                    sInstallingMobile = mobile;

                    if (System.IO.File.Exists(task.AppSavePath))
                    {
                        task.InstallProgress = 0;

                        try
                        {
                            FileInfo fileInfo = new FileInfo(task.AppSavePath);
                            // The real file length is preferred; the task's declared AppSize is
                            // the fallback when the file cannot be read.
                            appSize = fileInfo.Length;
                        }
                        catch (Exception)
                        {
                            appSize = (double)task.AppSize;
                        }

                        try
                        {
                            // The progress step per one-second tick is speed*100/appSize. Example:
                            // appSize 10,000,000 and speed 1,000,000 give a step of 10, so about
                            // ten ticks to reach the cap.
                            speed = mobile.getInstallSpeed(appSize);
                            long currentProgress = 0;
                            long step = (long)(speed * 100 / appSize);
                            OnStatusChanged(task, true);
                            // 更新任务状态为安装中
                            Thread.Sleep(100);

                            System.Random r = new Random();
                            // Progress cap between 70 and 79 inclusive. The timer may then creep
                            // past it one point per tick up to 99, never showing 100 before the
                            // real result.
                            long max = r.Next(70, 80);

                            // The timer fires immediately and then every second; disposing it at
                            // the end of the using block stops the estimated progress once the
                            // install call returns.
                            using (Timer timer = new Timer(
                                         (object state) =>
                                         {
                                             if (mIsWorking && threadStartDatetime == mThreadSatrtTime)
                                             {
                                                 long tempStep = step;
                                                 // Random jitter of -2 to +1 (the upper bound is
                                                 // exclusive), then clamped to 2..25. Example: with
                                                 // step 10 and cap 75, progress runs roughly 10, 19,
                                                 // 30… until it hits 75, then moves 76, 77 and so on,
                                                 // one per tick, up to 99.
                                                 tempStep += (long)r.Next(-2, 2);

                                                 if (tempStep < 2)
                                                 {
                                                     tempStep = 2;
                                                 }
                                                 else if (tempStep > 25)
                                                 {
                                                     tempStep = 25;
                                                 }

                                                 currentProgress += tempStep;
                                                 if (currentProgress >= max)
                                                 {
                                                     currentProgress = max;
                                                     if (max < 99)
                                                     {
                                                         max++;
                                                     }
                                                 }
                                                 task.InstallProgress = (int)currentProgress;
                                                 OnStatusChanged(task, false);
                                             }
                                         }
                                     , null, 0, 1000))
                            {
                                stopwatch = Stopwatch.StartNew();
                                IAndroidMobile androidMobile = mobile as IAndroidMobile;
                                if (null != androidMobile)
                                {
                                    // 先监测是否推送成功
                                    if (task.PushStatus == AppTask.PushAppStatus.PushSucceeded)
                                    {
                                        // A pushed package sits under /data/local/tmp on the phone
                                        // with the local file's name; installing from there avoids
                                        // a second upload.
                                        string appPathInMobile = "/data/local/tmp/" + System.IO.Path.GetFileName(task.AppSavePath);
                                        errno = installInMobile(appPathInMobile, (long)appSize, InstallPos, task.PackageName);

                                        // 安装apk成功，需要删除手机上推送过去的更新文件
                                        if (errno.Equals(Adb.AdbErrno.OK))
                                        {
                                            IAndroidFunction function = androidMobile.getFunction();
                                            if (null != function && function.remove(appPathInMobile))
                                            {
                                                // PushStatus returns to Init only when the remote
                                                // copy was removed, so a later retry pushes the file
                                                // again instead of using a missing path.
                                                task.PushStatus = AppTask.PushAppStatus.Init;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        errno = install(task.AppSavePath, InstallPos, task.PackageName);
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(task.AppSavePath))
                                    {
                                        // ipa验证修改
                                        lock (mobile)
                                        {
                                            // Locking on mobile serialises this install with any
                                            // other code that locks the same phone object.
                                            errno = install(task.AppSavePath, InstallPos, task.PackageName);
                                        }
                                    }
                                    else
                                    {
                                        errno = "安装苹果商店应用失败（S）";
                                    }
                                }

                                // Elapsed time covers only the install call, not the size lookup
                                // or the 100 ms pause.
                                stopwatch.Stop();
                                spendTime = stopwatch.ElapsedMilliseconds;
                            }
                        }
                        catch (Exception e)
                        {
                            errno = "未知错误";
                            Logger.Logger.GetLogger(this).Error("安装过程中出错", e);
                        }
                    }
                    else
                    {
                        errno = "安装文件不存在";
                        Logger.Logger.GetLogger(this).Error("安装文件不存在:" + task.AppSavePath);
                    }

                    // On success the speed is recomputed from the measured time, for example
                    // 10,000,000 bytes in 5,000 ms gives 2,000,000 per second, and is passed to
                    // the phone through updateInstallSpeed. Shortcut or speed errors are logged
                    // but do not undo the success.
                    if (errno.Equals(Adb.AdbErrno.OK))
                    {
                        double spendTime2 = spendTime / 1000.0;
                        speed = appSize / spendTime2;
                        try
                        {
                            mobile.CreateShortCut(task.PackageName);

                            mobile.updateInstallSpeed(appSize, speed);
                        }
                        catch (Exception e)
                        {
                            Logger.Logger.GetLogger(this).Error(task.AppName + ",错误", e);
                        }

                        lock (mReallySucceededSizeLock)
                        {
                            // Adds the declared task size, which can differ from the file length
                            // used for the speed.
                            ReallySucceededSize += task.AppSize;
                        }

                        lock (mReallySucceededTimeLock)
                        {
                            ReallySucceededTime += spendTime;
                        }

                        task.InstallProgress = 100;
                        task.TaskStatus = AppTask.TaskAllStatus.InstallSucceeded;
                        task.ErrorInfo = errno.ToString();
                        InstallSucceededCount = TaskWorker.GetInstance().GetInstallSucceededCount();
                        Logger.Logger.GetLogger(this).Debug(task.AppName + " 安装成功");

                        // The order worker is set only for iPhones; a failed report is logged and
                        // does not change the task's success.
                        if (mXYSdkOrderWorker != null && !mXYSdkOrderWorker.WriteAppInstallPostPlist(task.PackageName, task.AppName, task.AppVersion, task.AppIdForAppStore))
                        {
                            Logger.Logger.GetLogger(this).Error("提交苹果应用安装统计失败");
                        }
                    }
                    else if (errno.Equals(Adb.AdbErrno.TIMEOUT))
                    {
                        // 20150815 添加，处理安装超时的问题――判定是否已经安装成功了
                        string tmpInstalledStr = mInstalledAppsStr;
                        // Matches the exact JSON fragment with the key spelled PakcageName, so the
                        // check depends on that spelling and on the list supplied by
                        // SetInstalledString. When the fragment is found, the install is taken as
                        // done and counted like a success.
                        if (!string.IsNullOrEmpty(tmpInstalledStr) && tmpInstalledStr.Contains("\"PakcageName\":\"" + task.PackageName + "\""))
                        {
                            try
                            {
                                mobile.CreateShortCut(task.PackageName);
                            }
                            catch (Exception)
                            {
                            }

                            lock (mReallySucceededSizeLock)
                            {
                                ReallySucceededSize += task.AppSize;
                            }

                            lock (mReallySucceededTimeLock)
                            {
                                ReallySucceededTime += spendTime;
                            }

                            task.InstallProgress = 100;
                            task.TaskStatus = AppTask.TaskAllStatus.InstallSucceeded;
                            task.ErrorInfo = "";
                            InstallSucceededCount = TaskWorker.GetInstance().GetInstallSucceededCount();
                            Logger.Logger.GetLogger(this).Debug(task.AppName + " 安装超时，但判定为安装成功");
                        }
                        else
                        {
                            // When the fragment is not found, the package is handed to the install
                            // checker, whose InstallSucceeded or InstallFailed event later settles
                            // the task; until then its status is left unchanged.
                            mInstallChecker.AddPackageName(task.PackageName);
                        }
                    }
                    else
                    {
                        // task有可能又被列表更新替换为新的task，从而使得当前task失效，但是还是要进行处理，反正没有引用地址被再引用了，会自动地被回收的，并且更新任务列表的时候也能同步状态的
                        task.InstallProgress = 0;
                        task.TaskStatus = AppTask.TaskAllStatus.InstallFailed;
                        task.ErrorInfo = errno.ToString();
                        Logger.Logger.GetLogger(this).Debug(task.AppName + " 安装失败");
                    }

                    // A loop replaced by a newer Start skips the final notification, since the
                    // task list may have been rebuilt.
                    if (threadStartDatetime == mThreadSatrtTime)
                    {
                        OnStatusChanged(task, true);
                    }
                }
            }
            mInstallThread = null;
            Logger.Logger.GetLogger(this).Debug("安装“线程" + Thread.CurrentThread.ManagedThreadId.ToString() + "”已退出");
        }

        /// <summary>
        /// Installs a package that is already on the phone. On
        /// INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES the old package is uninstalled and the
        /// install retried; if that retry could not run, the original errno is kept. Exceptions
        /// become a message string. It must run on the loop thread, because the phone comes from
        /// the thread-static field.
        /// </summary>
        private object installInMobile(string appPathInMobile, long appSize, InstallType installPos, string packageName = null)
        {
            object errno = null;
            try
            {
                errno = (sInstallingMobile as IAndroidMobile).installApkInMobile(appPathInMobile, appSize, mApkInstallLocation, true);
                if (errno.Equals(Adb.InstallErrno.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES))
                {
                    object errnoTmp = uninstallAndInstallInMobile(appPathInMobile, appSize, packageName);
                    errno = null == errnoTmp ? errno : errnoTmp;
                }
            }
            catch (Exception e)
            {
                errno = "未知安装异常";
                Logger.Logger.GetLogger(this).Error("未知安装异常", e);
            }
            return errno;
        }

        /// <summary>
        /// Returns null when there is no package name, the phone is not Android, or the uninstall
        /// fails, which tells the caller to keep its first error.
        /// </summary>
        private object uninstallAndInstallInMobile(string appPathInMobile, long appSize, string packageName)
        {
            object res = null;
            if (!string.IsNullOrEmpty(packageName))
            {
                IAndroidMobile mobile = sInstallingMobile as IAndroidMobile;
                if (null != mobile)
                {
                    if (mobile.uninstall(packageName))
                    {
                        res = mobile.installApkInMobile(appPathInMobile, appSize, mApkInstallLocation, true);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Same retry-after-uninstall rule as installInMobile, but it installs from a local file
        /// path through the general phone interface.
        /// </summary>
        private object install(string appPath, InstallType installPos, string packageName = null)
        {
            object errno = null;
            try
            {
                errno = sInstallingMobile.install(appPath, mApkInstallLocation, true);
                if (errno.Equals(Adb.InstallErrno.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES))
                {
                    object errnoTmp = uninstallAndInstall(appPath, packageName);
                    errno = null == errnoTmp ? errno : errnoTmp;
                }
            }
            catch (Exception e)
            {
                errno = "未知安装异常";
                Logger.Logger.GetLogger(this).Error("未知安装异常", e);
            }
            return errno;
        }

        /// <summary>
        /// The uninstall needs an Android phone even though the reinstall uses the general
        /// interface; for other phones it returns null and the first error stands.
        /// </summary>
        private object uninstallAndInstall(string appPath, string packageName)
        {
            object res = null;
            if (!string.IsNullOrEmpty(packageName))
            {
                IAndroidMobile mobile = sInstallingMobile as IAndroidMobile;
                if (null != mobile)
                {
                    if (mobile.uninstall(packageName))
                    {
                        res = sInstallingMobile.install(appPath, mApkInstallLocation, true);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Sends a clone of the task, so listeners get a snapshot that later changes by the loop or
        /// the timer do not alter.
        /// </summary>
        protected void OnStatusChanged(AppTask task, bool isMustTrigger)
        {
            if (StatusChanged != null)
            {
                List<AppTask> taskList = new List<AppTask>();
                taskList.Add(task.CloneInfo());
                StatusChanged(this, taskList, isMustTrigger);
            }
        }

        /// <summary>
        /// Passes the caller's list as it is, without cloning.
        /// </summary>
        protected void OnStatusChanged(List<AppTask> taskStatusList, bool isMustTrigger)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, taskStatusList, isMustTrigger);
            }
        }

        #endregion

        /// <summary>
        /// Called by the checker for a package it saw installed. It creates the shortcut on the
        /// phone current at that moment, then marks the first task from GetCurStatusNoCache whose
        /// package name is exactly equal as installed and sends a cloned notification. No matching
        /// task means no notification.
        /// </summary>
        private void mInstallChecker_InstallSucceeded(object sender, SucceededEventArgs e)
        {
            MobileUtil2.IMobile mobile = mMobile;

            try
            {
                mobile.CreateShortCut(e.PackageName);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("创建图标出错", ex);
            }

            List<AppTask> taskList = TaskWorker.GetInstance().GetCurStatusNoCache();
            AppTask taskUsed = null;
            foreach (AppTask task in taskList)
            {
                if (null != task && null != task.PackageName
                    && null != e.PackageName && task.PackageName.Equals(e.PackageName))
                {
                    task.InstallProgress = 100;
                    task.TaskStatus = AppTask.TaskAllStatus.InstallSucceeded;
                    task.ErrorInfo = "";
                    taskUsed = task;
                    break;
                }
            }
            if (null != taskUsed)
            {
                InstallSucceededCount = TaskWorker.GetInstance().GetInstallSucceededCount();
                OnStatusChanged(taskUsed, true);
            }
        }

        /// <summary>
        /// For each reported name, marks the first task whose package name matches ignoring case as
        /// failed with the checker's error text, then sends one notification for the whole batch.
        /// Null names and names with no matching task are skipped.
        /// </summary>
        private void mInstallChecker_InstallFailed(object sender, FailedEventArgs e)
        {
            List<string> packageNameList = e.PackageNameList;
            if (null != packageNameList)
            {
                List<AppTask> tslUpdated = new List<AppTask>();
                List<AppTask> taskList = TaskWorker.GetInstance().GetCurStatusNoCache();
                foreach (string packageName in packageNameList)
                {
                    if (null != packageName)
                    {
                        AppTask task = null;
                        try
                        {
                            task = taskList.Find((AppTask tmpTask) =>
                            {
                                return (null != tmpTask.PackageName) && packageName.Equals(tmpTask.PackageName, StringComparison.OrdinalIgnoreCase);
                            });
                        }
                        catch (Exception ex)
                        {
                            task = null;
                            Logger.Logger.GetLogger(this).Error("查询应用信息时出错", ex);
                        }

                        if (null != task)
                        {
                            task.InstallProgress = 0;
                            task.TaskStatus = AppTask.TaskAllStatus.InstallFailed;
                            task.ErrorInfo = e.Error;
                            tslUpdated.Add(task);
                            Logger.Logger.GetLogger(this).Error("InstallChecker反馈应用安装失败，AppName=" + task.AppName);
                        }
                    }
                }

                if (tslUpdated.Count > 0)
                {
                    OnStatusChanged(tslUpdated, true);
                }
            }
        }

        /// <summary>
        /// Stores the installed-apps JSON used by the timeout check in the loop; the field is
        /// replaced whole, so the loop reads one consistent string.
        /// </summary>
        public void SetInstalledString(string str)
        {
            mInstalledAppsStr = str;
        }

        /// <summary>
        /// Switches the phone for later tasks, while a running install keeps its own copy. The
        /// order worker is cleared first in every case. For an Android phone it starts the install
        /// checker; for an iPhone it creates an order worker with XY_OrderChannel; for other phones
        /// it does neither.
        /// </summary>
        public void SetMobile(MobileUtil2.IMobile mobile)
        {
            mXYSdkOrderWorker = null;

            mMobile = mobile;

            MobileUtil2.IAndroidMobile androidMobile = mobile as MobileUtil2.IAndroidMobile;
            if (androidMobile != null)
            {
                mInstallChecker.Start(androidMobile);
            }
            else if (mobile is MobileUtil2.IIphoneMobile)
            {
                mXYSdkOrderWorker = XYSdkOrderWorker.CreateOrder((MobileUtil2.IIphoneMobile)mobile, XY_OrderChannel);
            }
        }
    }
}
