using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Adb;
using AssistantDataProvider;
using MobileUtil2;
using OrderUtils;
using Tools;

namespace InstallerManagerUtils
{
    /// <summary>
    /// 安装器：把下载完成（安卓应用先经推送）的应用逐个安装到当前手机上。
    /// 任务按加入顺序等待（WAITING），Start 之后且有手机时由安装线程逐个安装，装完（成功或失败）即出列；
    /// 暂停的任务留在列表中，恢复后重新等待。Stop 之后列表保留，换一部手机后继续。
    /// </summary>
    public class InstallerManager : IInstallerManager
    {
        private static readonly object sInstanceLock = new object();
        private static InstallerManager sInstance;

        private readonly object mLock = new object();
        private readonly List<NewTask> mTaskList = new List<NewTask>();
        private readonly List<string> mPackageIdList = new List<string>();
        private readonly AutoResetEvent mSignal = new AutoResetEvent(false);
        private volatile IMobile mMobile;
        private volatile bool mIsStarted;
        private Thread mInstallThread;
        private ApkInstallLocationMode mApkInstallLocation = ApkInstallLocationMode.Auto;
        private string mInstalledString;
        private Dictionary<string, string> mReceiverDic;
        private ClientTypeMode mClientTypeMode;
        private XYSdkOrderWorker mXYSdkOrderWorker;

        public event EventHandler BeforeStop;
        public event EventHandler<TaskArgs> InstallWaiting;
        public event EventHandler<TaskArgs> Installing;
        public event EventHandler<TaskArgs> InstallSucceeded;
        public event EventHandler<TaskArgs> InstallFailed;
        public event EventHandler<TaskArgs> InstallPaused;
        public event EventHandler<TaskArgs> InstallCancel;
        public event EventHandler<TaskArgs> GeneralIllegalTask;

        /// <summary>
        /// 向服务器传递的手机号码附加参数
        /// </summary>
        public string CustomPhoneNumber { get; set; }

        /// <summary>
        /// 订单的渠道号
        /// </summary>
        public string XY_OrderChannel { get; set; }

        public static InstallerManager GetInstance()
        {
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new InstallerManager();
                    }
                }
            }
            return sInstance;
        }

        private InstallerManager()
        {
        }

        public void Init(ClientTypeMode clientTypeMode)
        {
            Logger.Logger.GetLogger(this).Info("安装器初始化：" + clientTypeMode);
            mClientTypeMode = clientTypeMode;
        }

        public void SetApkInstallLocation(ApkInstallLocationMode apkInstallLocation)
        {
            mApkInstallLocation = apkInstallLocation;
        }

        /// <summary>
        /// iPhone 时以订单渠道号创建安装上报（XY_OrderChannel 须先设好）
        /// </summary>
        public void SetMobile(IMobile mobile)
        {
            mXYSdkOrderWorker = mobile is IIphoneMobile ? XYSdkOrderWorker.CreateOrder((IIphoneMobile)mobile, XY_OrderChannel) : null;
            mMobile = mobile;
            mSignal.Set();
        }

        /// <summary>
        /// 手机上已安装应用的列表（JSON 文本）：安装超时时据此判定是否已装上
        /// </summary>
        public void SetInstalledString(string installedString)
        {
            mInstalledString = installedString;
        }

        public void SetReceiver(Dictionary<string, string> receiverDic)
        {
            mReceiverDic = receiverDic;
        }

        public void AddPackageId(string packageId)
        {
            lock (mLock)
            {
                mPackageIdList.Add(packageId);
            }
        }

        /// <summary>
        /// 加入安装队列；带 MD5 的任务先校验文件，不符时报 GeneralIllegalTask（由任务管理器重新下载）
        /// </summary>
        public void AddTask(NewTask task)
        {
            if (!string.IsNullOrEmpty(task.MD5) && File.Exists(task.FilePath)
                && !task.MD5.Equals(MD5Helper.GetMd5OfFile(task.FilePath), StringComparison.OrdinalIgnoreCase))
            {
                Logger.Logger.GetLogger(this).Info("文件校验不符，重新下载：" + task.FilePath);
                OnEvent(GeneralIllegalTask, task);
                return;
            }
            lock (mLock)
            {
                mTaskList.RemoveAll(t => t.ID.Equals(task.ID, StringComparison.OrdinalIgnoreCase));
                mTaskList.Add(task);
                task.SetInstallStatus(NewTask.InstallTaskStatus.WAITING);
            }
            OnEvent(InstallWaiting, task);
            mSignal.Set();
        }

        /// <summary>
        /// 外部应用导入：列表中已有同一ID或同一MD5的任务时用已有的，否则加入队列
        /// </summary>
        public void AddTaskByExternalApp(NewTask task, out NewTask resultTask)
        {
            lock (mLock)
            {
                resultTask = mTaskList.Find(t => t.ID.Equals(task.ID, StringComparison.OrdinalIgnoreCase)
                    || (!string.IsNullOrEmpty(t.MD5) && t.MD5.Equals(task.MD5, StringComparison.OrdinalIgnoreCase)));
            }
            if (resultTask == null)
            {
                resultTask = task;
                AddTask(task);
            }
        }

        public void ResumeTask(NewTask task)
        {
            AddTask(task);
        }

        /// <summary>
        /// 列表中已有的（暂停的）任务重新等待安装
        /// </summary>
        public void ResumeExistTask(string taskId)
        {
            NewTask task = find(taskId);
            if (task != null && task.IsNotTargetInstallStatus(NewTask.InstallTaskStatus.INSTALLING))
            {
                AddTask(task);
            }
        }

        public void PauseTask(string taskId)
        {
            NewTask task = null;
            lock (mLock)
            {
                task = mTaskList.Find(t => t.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase));
                if (task == null || !task.IsTargetInstallStatus(NewTask.InstallTaskStatus.WAITING))
                {
                    return;
                }
                task.SetInstallStatus(NewTask.InstallTaskStatus.NONE_INSTALL);
            }
            OnEvent(InstallPaused, task);
        }

        public void RemoveTask(string taskId)
        {
            NewTask task = null;
            lock (mLock)
            {
                task = mTaskList.Find(t => t.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase));
                if (task == null)
                {
                    return;
                }
                mTaskList.Remove(task);
            }
            OnEvent(InstallCancel, task);
        }

        /// <summary>
        /// 清除普通任务（静默任务保留）
        /// </summary>
        public void ClearAllGeneralTask()
        {
            lock (mLock)
            {
                mTaskList.RemoveAll(t => t.Silent == null);
            }
        }

        public void Start()
        {
            lock (mLock)
            {
                if (mIsStarted)
                {
                    return;
                }
                mIsStarted = true;
                mInstallThread = new Thread(install);
                mInstallThread.IsBackground = true;
                mInstallThread.Start();
            }
        }

        public void Stop()
        {
            OnBeforeStop();
            Thread thread;
            lock (mLock)
            {
                mIsStarted = false;
                thread = mInstallThread;
                mInstallThread = null;
            }
            mSignal.Set();
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(5000);
            }

            // 手机的工作结束：以包ID和手机号码生成订单，交给 OrderOutbox 保存和上报
            try
            {
                string packageIds;
                lock (mLock)
                {
                    packageIds = string.Join(":", mPackageIdList);
                    mPackageIdList.Clear();
                }
                var localOrder = string.IsNullOrEmpty(packageIds) ? null : OrderWorker.CreateOrder(mMobile, mClientTypeMode, (int)OrderType.ActiveCloseProcess);
                if (localOrder != null)
                {
                    localOrder.DOWNLOAD_APPRPS = packageIds;
                    if (string.IsNullOrEmpty(localOrder.MOBILE_NUM))
                    {
                        localOrder.MOBILE_NUM = CustomPhoneNumber ?? string.Empty;
                    }
                    OrderOutbox.GetInstance().Add(localOrder);
                }
                CustomPhoneNumber = string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        private NewTask find(string taskId)
        {
            lock (mLock)
            {
                return mTaskList.Find(t => t.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// 安装线程：有手机时取第一个等待中的任务安装
        /// </summary>
        private void install()
        {
            while (mIsStarted)
            {
                IMobile mobile = mMobile;
                NewTask task = null;
                if (mobile != null)
                {
                    lock (mLock)
                    {
                        task = mTaskList.Find(t => t.IsTargetInstallStatus(NewTask.InstallTaskStatus.WAITING) && !t.IsDelayTask);
                        if (task != null)
                        {
                            task.SetInstallStatus(NewTask.InstallTaskStatus.INSTALLING);
                        }
                    }
                }
                if (task == null)
                {
                    mSignal.WaitOne(1000);
                    continue;
                }

                task.InstallProgress = 0;
                OnEvent(Installing, task);
                object errno = install(mobile, task);
                bool isSucceeded = AdbErrno.OK.Equals(errno)
                    || (AdbErrno.TIMEOUT.Equals(errno) && isInstalled(task.PackageName));
                lock (mLock)
                {
                    mTaskList.Remove(task);
                }
                if (isSucceeded)
                {
                    task.InstallProgress = 100;
                    task.ErrorInfo = "";
                    task.SetInstallStatus(NewTask.InstallTaskStatus.SUCCEEDED);
                    Logger.Logger.GetLogger(this).Info(task.Name + " 安装成功");
                    if (mXYSdkOrderWorker != null && !mXYSdkOrderWorker.WriteAppInstallPostPlist(task.PackageName, task.Name, task.Version, task.AppIdForAppStore))
                    {
                        Logger.Logger.GetLogger(this).Error("提交苹果应用安装统计失败");
                    }
                    OnEvent(InstallSucceeded, task);
                }
                else
                {
                    task.InstallProgress = 0;
                    task.ErrorInfo = errno == null ? "" : errno.ToString();
                    task.SetInstallStatus(NewTask.InstallTaskStatus.INSTALLFAILED);
                    Logger.Logger.GetLogger(this).Info(task.Name + " 安装失败：" + task.ErrorInfo);
                    OnEvent(InstallFailed, task);
                }
            }
        }

        /// <summary>
        /// 已推送到手机的安卓应用从手机上的文件安装（装好后删去），其余从电脑上的文件安装
        /// </summary>
        private object install(IMobile mobile, NewTask task)
        {
            try
            {
                if (!File.Exists(task.FilePath))
                {
                    return "安装文件不存在";
                }
                IAndroidMobile android = mobile as IAndroidMobile;
                if (android != null && task.PushStatus == NewTask.PushTaskStatus.SUCCEEDED)
                {
                    string pathInMobile = PushManager.GetPathInMobile(task.FilePath);
                    object errno = android.installApkInMobile(pathInMobile, new FileInfo(task.FilePath).Length, mApkInstallLocation, true);
                    if (AdbErrno.OK.Equals(errno) && android.getFunction() != null && android.getFunction().remove(pathInMobile))
                    {
                        task.PushStatus = NewTask.PushTaskStatus.NONE_PUSH;
                    }
                    return errno;
                }
                return mobile.install(task.FilePath, mApkInstallLocation, true);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("安装过程中出错：" + task.FilePath, e);
                return e.Message;
            }
        }

        private bool isInstalled(string packageName)
        {
            string installed = mInstalledString;
            return !string.IsNullOrEmpty(installed) && !string.IsNullOrEmpty(packageName)
                && installed.Contains("\"PakcageName\":\"" + packageName + "\"");
        }

        private void OnBeforeStop()
        {
            EventHandler temp = BeforeStop;
            if (temp != null)
            {
                temp(this, EventArgs.Empty);
            }
        }

        private void OnEvent(EventHandler<TaskArgs> handler, NewTask task)
        {
            if (handler != null)
            {
                handler(this, new TaskArgs(task));
            }
        }
    }
}
