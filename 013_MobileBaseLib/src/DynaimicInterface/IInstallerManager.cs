using System;
using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace InstallerManagerUtils {
    /// <summary>
    /// Installs downloaded apps on the phone in hand. Adding and resuming tasks joins it with
    /// NewTask and TaskArgs.
    /// </summary>
    public interface IInstallerManager {
        event EventHandler BeforeStop;

        string CustomPhoneNumber { get; set; }

        string XY_OrderChannel { get; set; }

        void Init(ClientTypeMode clientTypeMode);

        void SetApkInstallLocation(ApkInstallLocationMode apkInstallLocation);

        void SetMobile(IMobile mobile);

        void SetInstalledString(string installedString);

        void SetReceiver(Dictionary<string, string> receiverDic);

        void AddPackageId(string packageId);

        void ResumeExistTask(string taskId);

        void PauseTask(string taskId);

        void RemoveTask(string taskId);

        void ClearAllGeneralTask();

        void Start();

        void Stop();
    }

    /// <summary>
    /// Pushes apps to the phone before they are installed. Adding tasks and its events join it
    /// with NewTask and TaskArgs.
    /// </summary>
    public interface IPushManager {
        void SetMobile(IMobile mobile);

        void RemoveTask(string taskId);

        void ClearAllTask();

        void StopPush();
    }
}
