using System;
using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace InstallerManagerUtils {
    /// <summary>
    /// Installs downloaded apps on the phone in hand.
    /// </summary>
    public interface IInstallerManager {
        event EventHandler BeforeStop;
        event EventHandler<TaskArgs> InstallWaiting;
        event EventHandler<TaskArgs> Installing;
        event EventHandler<TaskArgs> InstallSucceeded;
        event EventHandler<TaskArgs> InstallFailed;
        event EventHandler<TaskArgs> InstallPaused;
        event EventHandler<TaskArgs> InstallCancel;
        /// <summary>
        /// 下载的文件未通过校验（MD5不符），需重新下载
        /// </summary>
        event EventHandler<TaskArgs> GeneralIllegalTask;

        string CustomPhoneNumber { get; set; }

        string XY_OrderChannel { get; set; }

        void Init(ClientTypeMode clientTypeMode);

        void SetApkInstallLocation(ApkInstallLocationMode apkInstallLocation);

        void SetMobile(IMobile mobile);

        void SetInstalledString(string installedString);

        void SetReceiver(Dictionary<string, string> receiverDic);

        void AddPackageId(string packageId);

        void AddTask(NewTask task);

        void AddTaskByExternalApp(NewTask task, out NewTask resultTask);

        void ResumeTask(NewTask task);

        void ResumeExistTask(string taskId);

        void PauseTask(string taskId);

        void RemoveTask(string taskId);

        void ClearAllGeneralTask();

        void Start();

        void Stop();
    }

    /// <summary>
    /// Pushes apps to the phone before they are installed.
    /// </summary>
    public interface IPushManager {
        event EventHandler<TaskArgs> PushWaiting;
        /// <summary>
        /// 即将开始推送（已通过是否可推送的检查）
        /// </summary>
        event EventHandler<TaskArgs> WillPush;
        event EventHandler<TaskArgs> Pushing;
        event EventHandler<TaskArgs> PushSucceeded;
        event EventHandler<TaskArgs> PushFailed;

        void SetMobile(IMobile mobile);

        void AddTask(NewTask task);

        void RemoveTask(string taskId);

        void ClearAllTask();

        void StopPush();
    }
}
