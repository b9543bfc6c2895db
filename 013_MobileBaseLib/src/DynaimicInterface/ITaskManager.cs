using System;
using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace DynaimicInterface.SolidTaskUtils {
    /// <summary>
    /// 下载完成后的安装方式：Auto 下载完立即推送、安装；Local 仅在手机已连接时推送、安装
    /// </summary>
    public enum InstallModeEnum {
        Auto,
        Local
    }

    /// <summary>
    /// The task manager as 014, 015 and the silent manager use it.
    /// </summary>
    public interface ITaskManager {
        event EventHandler<TaskArgs> DownloadWaiting;
        event EventHandler<TasksArgs> Downloading;
        event EventHandler<TaskArgs> DownloadFailed;
        event EventHandler<TaskArgs> DownloadSucceeded;
        event EventHandler<TaskArgs> DownloadPaused;
        event EventHandler<TaskArgs> PushWaiting;
        event EventHandler<TaskArgs> PushSucceeded;
        event EventHandler<TaskArgs> PushFailed;
        event EventHandler<TaskArgs> Pushing;
        event EventHandler<TaskArgs> InstallWaiting;
        event EventHandler<TaskArgs> Installing;
        event EventHandler<TaskArgs> InstallFailed;
        event EventHandler<TaskArgs> InstallSucceeded;
        event EventHandler<TaskArgs> InstallPaused;
        event EventHandler BeforeStopInstaller;
        event EventHandler<CheckOldAppResultEventArgs> CheckOldAppResult;

        string SavePath { get; set; }

        InstallModeEnum InstallMode { get; set; }

        string CustomPhoneNumber { get; set; }

        string XY_OrderChannel { get; set; }

        void Init(ClientTypeMode clientTypeMode, string historyTaskInfoFilePath);

        void LoadHistoryTask();

        void AddTask(NewTask task, bool isCheckFileMd5 = true);

        void AddTask(List<NewTask> tasks, bool isCheckFileMd5 = true);

        void AddInitTask(NewTask task);

        void InsertDownloadedTaskByExternalApp(int index, NewTask task, out NewTask resultTask);

        void AddWaitingInstallTaskByExternalApp(NewTask task, out NewTask resultTask);

        void AddSilentTask(List<NewTask> tasks);

        void ClearAllSilentTask();

        void RequestXYAppInfoToNewTask(string taskId, string saveDirPath, string bunndleId, out string error,
            out NewTask appTask, out NewTask iconTask, string iphoneUDID = "");

        List<NewTask> GetAllDownloadTaskList();

        List<NewTask> GetDownloadedTaskList();

        List<NewTask> GetTaskCompletedList();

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
