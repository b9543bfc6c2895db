/*
 * Declares the contract for a download manager: callers add, pause, resume or remove tasks and
 * query task lists, and receive notice of each task's state through events. Start and Stop are
 * declared for controlling the manager as a whole.
 */
using Tools;
using System;
using System.Collections.Generic;

namespace TaskManagerUtils
{
    public interface IDownloadFilesManager
    {
        event EventHandler<TaskArgs> DownloadAddedTask;
        event EventHandler<TaskArgs> DownloadWaiting;
        /// <summary>
        /// Downloading is the only event whose handlers receive TasksArgs rather than TaskArgs.
        /// </summary>
        event EventHandler<TasksArgs> Downloading;
        event EventHandler<TaskArgs> DownloadFailed;
        event EventHandler<TaskArgs> DownloadSucceeded;
        event EventHandler<TaskArgs> DownloadPaused;
        event EventHandler<TaskArgs> DownloadCancel;

        NewTask GetSucceededTask(string taskId);
        List<NewTask> GetDownloadingList();
        List<NewTask> GetDownloadSucceededTaskList();
        List<NewTask> GetAllTaskList();

        /// <summary>
        /// isCheckFileMd5 defaults to true, so skipping the MD5 check needs an explicit false.
        /// </summary>
        void AddTask(NewTask task, bool isCheckFileMd5 = true);
        void AddTask(List<NewTask> tasks, bool isCheckFileMd5 = true);
        /// <summary>
        /// The callback is optional and defaults to null.
        /// </summary>
        void AddTaskForCacheResources(string id, string dynamicUrl, string staticUrl, string eTag,string lastModified,string filePath,Action<NewTask> callback =null);

        void ClearAllTaskList();
        /// <summary>
        /// isDeleteFile defaults to false.
        /// </summary>
        NewTask RemoveTask(string taskId, bool isDeleteFile = false);
        bool PauseTask(string taskId);
        void ResumeTask(string taskId);

        void AddPauseTask(NewTask task);
        void AddPauseTask(List<NewTask> tasks);

        void Start();
        void Stop();
    }
}
