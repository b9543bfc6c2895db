using System;
using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace DynaimicInterface.SolidTaskUtils {
    /// <summary>
    /// The task manager as 014 and 015 use it. Its members that carry tasks (NewTask, TaskArgs,
    /// InstallModeEnum, CheckOldAppResultEventArgs) join it with those classes.
    /// </summary>
    public interface ITaskManager {
        event EventHandler BeforeStopInstaller;

        string SavePath { get; set; }

        string CustomPhoneNumber { get; set; }

        string XY_OrderChannel { get; set; }

        void Init(ClientTypeMode clientTypeMode, string historyTaskInfoFilePath);

        void LoadHistoryTask();

        void AddPackageId(string packageId);

        void DelayCurAllTask(bool isDelay);

        void CheckAppMD5(string taskId, string md5);

        bool PauseTask(string taskId);

        void ResumeTask(string taskId);

        void RestartTask(string taskId);

        void RemoveTaskByDownloadManager(string taskId, bool isDeleteFile = false);

        void RemovePushTask(string taskId);

        void RemoveUnfinisedTask(string taskId, bool isDeleteFile = false);

        void RemoveDownloadedTask(string taskId, bool isDeleteFile = false);

        void RemoveInstallTask(string taskId);

        void SetReceiver(Dictionary<string, string> receiverDic);

        void SetMobile(IMobile mobile);

        void SetInstalledString(string installedString);

        void StartInstaller();

        void StopInstaller();

        void Destroy();
    }
}
