/*
 * Turns the task manager's download, install and move states into lists of string dictionaries and
 * passes them through BuildResultJson to the embedded page with GoCefView. PushTaskStatusUpdates
 * sends rows for unfinished and post-download tasks to the fixed "download" callback. The Get
 * methods answer a named callback with downloaded tasks, completed tasks or two lists of task IDs.
 * Each public entry point gets a gate from SingleInstanceGate, keyed by its argument, and either
 * runs its worker on the caller's thread or queues it on the thread pool. Silent tasks are skipped
 * in every list. JSON sent from the page becomes new tasks, and a flag sets the task manager's
 * install mode.
 */
using DynaimicInterface;
using DynaimicInterface.SolidTaskUtils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Logger;
using System.Threading;
using UserLogin;
using Tools;
using SilentTaskUtils;
using Synchronization;

namespace VELRINIX.BLL
{
    public abstract partial class VelrinixMainBLL
    {
        #region 通知页面下载任务状态
        /// <summary>
        /// 刷新所有下载任务的状态数据
        /// </summary>
        private void PushTaskStatusUpdates()
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            // Takes every task known for download, whatever its state; the branches below split
            // them into unfinished downloads and finished ones, each reporting a different kind of
            // status.
            List<NewTask> templist = taskManager.GetAllDownloadTaskList();
            foreach (NewTask item in templist)
            {
                if (item.IsSilent)
                {
                    continue;
                }
                // Common fields go in first. Each branch below then adds statusName, loadingSpeed
                // and loadingProgress exactly once, because Dictionary.Add throws
                // ArgumentException on a duplicate key.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("taskId", item.ID);
                dic.Add("errorInfo", item.ErrorInfo);
                dic.Add("templateId", item.TemplateId);
                dic.Add("phoneType", item.PhoneType);
                dic.Add("iconAddress", item.IconUrl);
                dic.Add("resourceType", item.ResourceType);
                dic.Add("resourceName", item.Name);
                dic.Add("version", item.Version);
                dic.Add("packageSize", item.Size);
                dic.Add("url", item.FilePath);
                // Tasks that have not reached DownloadSucceeded report their download state.
                // Finished ones fall through to install state or move state, depending on task
                // type.
                if (item.IsNotTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                {
                    // A download status outside these four cases adds nothing to the list, so the
                    // page gets no row for that task on this push.
                    switch (item.DownloadStatus)
                    {
                        case NewTask.DownloadTaskStatus.Failed:
                            dic.Add("statusName", "downloadError");
                            dic.Add("loadingSpeed", "");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        // Downloading also covers connecting and the file check after the
                        // download (one status for them in NewTask).
                        case NewTask.DownloadTaskStatus.Downloading:
                            dic.Add("statusName", "downloading");
                            // Speed and progress are sent as bare numbers with units appended. For
                            // example, a speed of 512 and progress of 37 become "512KB/S" and
                            // "37%".
                            dic.Add("loadingSpeed", item.DownloadSpeed.ToString() + "KB/S");
                            dic.Add("loadingProgress", item.DownloadProgres + "%");
                            list.Add(dic);
                            break;
                        case NewTask.DownloadTaskStatus.Wait:
                            dic.Add("statusName", "preparing");
                            dic.Add("loadingSpeed", "");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        case NewTask.DownloadTaskStatus.None:
                            // For None the status name is the task's ExtraMessage instead of a
                            // fixed name, so whatever text was stored there reaches the page as
                            // the status.
                            dic.Add("statusName", item.ExtraMessage);
                            dic.Add("loadingSpeed", "");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                    }
                    // Skips the install and move branches, which apply only to finished downloads.
                    continue;
                }

                // A finished download has no speed, so loadingSpeed is set once here for both
                // branches below; adding it again in a branch would throw.
                dic.Add("loadingSpeed", "");
                if (item.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    switch (item.InstallStatus)
                    {
                        case NewTask.InstallTaskStatus.SUCCEEDED:
                            dic.Add("statusName", "installComplete");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        case NewTask.InstallTaskStatus.INSTALLING:
                            dic.Add("statusName", "installing");
                            // Install progress is formatted like download progress; for example,
                            // InstallProgress 60 gives "60%".
                            dic.Add("loadingProgress", item.InstallProgress + "%");
                            list.Add(dic);
                            break;
                        case NewTask.InstallTaskStatus.INSTALLFAILED:
                        // A failed install and one never started produce the same row,
                        // "waitingInstall" with "0%", so the two cannot be told apart from these
                        // fields.
                        case NewTask.InstallTaskStatus.NONE_INSTALL:
                            dic.Add("statusName", "waitingInstall");
                            dic.Add("loadingProgress", "0%");
                            list.Add(dic);
                            break;
                        case NewTask.InstallTaskStatus.WAITING:
                            dic.Add("statusName", "installWaiting");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                    }
                    continue;
                }
                // Completed downloads that are neither Tasking nor PackageDownload, such as
                // DebugApk, get no status name and are never added to the list.
                if (item.TaskType == NewTask.DownloadTaskType.PackageDownload)
                {
                    // Finished package downloads report the state of their move step instead of an
                    // install state; every move status gets an empty progress.
                    switch (item.MoveStatus)
                    {
                        case NewTask.MoveAllStatus.Complete:
                            dic.Add("statusName", "retrieveComplete");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        case NewTask.MoveAllStatus.Downloading:
                            dic.Add("statusName", "retrieving");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        case NewTask.MoveAllStatus.Error:
                            dic.Add("statusName", "retrieveError");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                        case NewTask.MoveAllStatus.NotStart:
                            dic.Add("statusName", "retrieveWaiting");
                            dic.Add("loadingProgress", "");
                            list.Add(dic);
                            break;
                    }
                }
            }

            // An empty list is never pushed to the "download" callback, unlike the Get methods,
            // which always answer their callback.
            if (list.Count > 0)
            {
                string responseString = BuildResultJson(true, list);
                GoCefView("download", new object[] { responseString });
            }
        }
        #endregion

        #region 通知页面已下载列表
        /// <summary>
        /// 请求已下载包列表
        /// </summary>
        /// <param name="callback"></param>
        public void GetDownloadedList(string callback)
        {
            // The gate is keyed by the callback name. If it is not done, the list is built and
            // sent on a thread-pool thread and this call returns at once; otherwise the work runs
            // on the caller's thread before returning.
            var invoker = SingleInstanceGate.Get(callback);
            if (!invoker.IsDone())
            {
                System.Threading.ThreadPool.QueueUserWorkItem(o => { SendDownloadedTasks(callback); });
            }
            else
            {
                SendDownloadedTasks(callback);
            }
        }

        /// <summary>
        /// 请求已下载包列表
        /// </summary>
        /// <param name="callback"></param>
        private void SendDownloadedTasks(string callback)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            // Only DownloadSucceeded tasks from this list are kept, so an entry with any other
            // download status is dropped.
            List<NewTask> templist = taskManager.GetDownloadedTaskList();
            foreach (NewTask item in templist)
            {
                if (item.IsSilent)
                {
                    continue;
                }
                if (item.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("taskId", item.ID);
                    dic.Add("errorInfo", item.ErrorInfo);
                    dic.Add("templateId", item.TemplateId);
                    dic.Add("phoneType", item.PhoneType);
                    dic.Add("iconAddress", item.IconUrl);
                    dic.Add("resourceType", item.ResourceType);
                    dic.Add("resourceName", item.Name);
                    dic.Add("version", item.Version);
                    dic.Add("packageSize", item.Size);

                    // Every row gets the same fixed status and 100% progress, regardless of the
                    // task's install or move state.
                    dic.Add("statusName", "transferComplete");
                    dic.Add("loadingSpeed", "");
                    dic.Add("loadingProgress", "100%");
                    dic.Add("url", item.FilePath);

                    list.Add(dic);
                }
            }
            // Sent even when the list is empty, so the callback always gets an answer.
            string responseString = BuildResultJson(true, list);
            GoCefView(callback, new object[] { responseString });
        }

        #endregion

        #region 通知页面已安装列表

        /// <summary>
        /// 请求已完成列表
        /// </summary>
        /// <param name="callback"></param>
        public void GetCompleteList(string callback)
        {
            // Same gating as GetDownloadedList: keyed by callback, and run on the thread pool only
            // while the gate is not done.
            var invoker = SingleInstanceGate.Get(callback);
            if (!invoker.IsDone())
            {
                System.Threading.ThreadPool.QueueUserWorkItem(o => { SendCompletedTasks(callback); });
            }
            else
            {
                SendCompletedTasks(callback);
            }
        }

        /// <summary>
        /// Answers with tasks whose whole job is finished: Tasking tasks with a successful install
        /// and PackageDownload tasks with a complete move. DebugApk tasks never appear.
        /// </summary>
        private void SendCompletedTasks(string callback)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            List<NewTask> templist = taskManager.GetTaskCompletedList();
            foreach (NewTask item in templist)
            {
                if (item.IsSilent)
                {
                    continue;
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("taskId", item.ID);
                dic.Add("errorInfo", item.ErrorInfo);
                dic.Add("templateId", item.TemplateId);
                dic.Add("phoneType", item.PhoneType);
                dic.Add("iconAddress", item.IconUrl);
                dic.Add("resourceType", item.ResourceType);
                dic.Add("resourceName", item.Name);
                dic.Add("version", item.Version);
                dic.Add("packageSize", item.Size);
                // Install path and install time are always sent as empty strings.
                dic.Add("installPath", "");
                dic.Add("installTime", "");
                dic.Add("url", item.FilePath);

                // The dictionary is built for every non-silent task but is added only when the
                // type-specific check passes; any other type is discarded.
                switch (item.TaskType)
                {
                    case NewTask.DownloadTaskType.Tasking:
                        if (item.IsTargetInstallStatus(NewTask.InstallTaskStatus.SUCCEEDED))
                        {
                            dic.Add("statusName", "installComplete");
                            list.Add(dic);
                        }
                        break;
                    case NewTask.DownloadTaskType.PackageDownload:
                        if (item.IsTargetMoveStatus(NewTask.MoveAllStatus.Complete))
                        {
                            dic.Add("statusName", "retrieveComplete");
                            list.Add(dic);
                        }
                        break;
                }
            }
            string responseString = BuildResultJson(true, list);
            // As with the downloaded list, the answer goes out even when no task qualifies.
            GoCefView(callback, new object[] { responseString });
        }
        #endregion

        #region 通知页面当前所有groupId
        /// <summary>
        /// 请求groupId列表
        /// </summary>
        /// <param name="callback"></param>
        public void GetTaskIdArray(string callback)
        {
            var invoker = SingleInstanceGate.Get(callback);
            if (!invoker.IsDone())
            {
                System.Threading.ThreadPool.QueueUserWorkItem(o => { SendTaskIdArrays(callback); });
            }
            else
            {
                SendTaskIdArrays(callback);
            }
        }

        /// <summary>
        /// 请求groupId列表
        /// </summary>
        /// <param name="callback"></param>
        private void SendTaskIdArrays(string callback)
        {
            // The answer is a one-element list holding a single dictionary whose two keys map to
            // the ID lists, for example doingTaskList ["a"] and doneTaskList ["b", "c"].
            List<Dictionary<string, List<string>>> resultList = new List<Dictionary<string, List<string>>>();
            Dictionary<string, List<string>> groupIDLists = new Dictionary<string, List<string>>();

            List<string> doingTaskList = new List<string>();
            List<string> doneTaskList = new List<string>();


            //下载中和待下载的任务ID
            List<NewTask> templist = taskManager.GetAllDownloadTaskList();
            foreach (NewTask item in templist)
            {
                if (item.IsSilent)
                {
                    continue;
                }
                // Only these three task types are counted, so a task of any other type is in
                // neither list.
                if (item.TaskType == NewTask.DownloadTaskType.Tasking || item.TaskType == NewTask.DownloadTaskType.DebugApk || item.TaskType == NewTask.DownloadTaskType.PackageDownload)
                {
                    // Unfinished tasks are picked here by download status. The done list below
                    // takes every matching task from GetDownloadedTaskList without checking its
                    // status.
                    if (item.IsNotTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                    {
                        doingTaskList.Add(item.ID);
                    }
                }
            }
            //已下载的任务ID
            List<NewTask> doneList = taskManager.GetDownloadedTaskList();
            foreach (NewTask item in doneList)
            {
                if (item.IsSilent)
                {
                    continue;
                }
                if (item.TaskType == NewTask.DownloadTaskType.Tasking || item.TaskType == NewTask.DownloadTaskType.DebugApk || item.TaskType == NewTask.DownloadTaskType.PackageDownload)
                {
                    doneTaskList.Add(item.ID);
                }
            }

            groupIDLists.Add("doingTaskList", doingTaskList);
            groupIDLists.Add("doneTaskList", doneTaskList);
            resultList.Add(groupIDLists);
            // Unlike the other answers, the payload is a list of string-to-list dictionaries
            // rather than string-to-string rows.
            string responseString = BuildResultJson(true, resultList);
            GoCefView(callback, new object[] { responseString });
        }
        #endregion

        #region 应用请求下载包
        public void SetAppRequestResult(string json)
        {
            // Keyed by the whole JSON text, the way the other entry points are keyed by their
            // callback name.
            var invoker = SingleInstanceGate.Get(json);
            if (!invoker.IsDone())
            {
                System.Threading.ThreadPool.QueueUserWorkItem(o => { AddTasksFromJson(json); });
            }
            else
            {
                AddTasksFromJson(json);
            }
        }

        /// <summary>
        /// 应用请求下载包
        /// </summary>
        /// <param name="json"></param>
        private void AddTasksFromJson(string json)
        {
            try
            {
                // Expects a JSON array of objects with string values. Any other shape makes
                // JsonConvert throw, and the call ends in the catch below.
                var obj = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);
                // The text "null" deserializes to null, so Count throws and the error is logged
                // below instead of being treated as an empty list.
                if (obj.Count > 0)
                {
                    foreach (Dictionary<string, string> taskDataInfo in obj)
                    {
                        NewTask task = null;
                        NewTask debugTask = null;
                        // Each entry can yield a normal task, a debug task, both or neither; a
                        // null output is skipped.
                        BuildDownloadTasks(taskDataInfo, out task, out debugTask);

                        if (task != null)
                        {
                            // Normal tasks and debug tasks reach the task manager through
                            // different calls: AddInitTask here and AddTask with true below.
                            taskManager.AddInitTask(task);
                        }

                        if (debugTask != null)
                        {
                            taskManager.AddTask(debugTask, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing entry stops the loop, and tasks added from earlier entries stay in
                // the task manager. The full JSON is logged with the exception.
                Logger.Logger.GetLogger(this).Warn("下载模块：执行dynamic中setAppRequestResult方法出错！JSON：" + json + ";errorInfo:", ex);
            }
        }
        #endregion

        /// <summary>
        /// 下载完后是否立即安装
        /// </summary>
        /// <param name="isAutoInstall"></param>
        public void SetAutoInstall(bool isAutoInstall)
        {
            // The gate key is the text "True" or "False", so the two settings use separate gates.
            var invoker = SingleInstanceGate.Get(isAutoInstall.ToString());
            if (!invoker.IsDone())
            {
                // While the gate is not done, the mode is set later on a thread-pool thread, so a
                // read right after this call can still see the old mode.
                System.Threading.ThreadPool.QueueUserWorkItem(o => { SetAutoInstallAction(isAutoInstall); });
            }
            else
            {
                SetAutoInstallAction(isAutoInstall);
            }
        }

        /// <summary>
        /// 下载完后是否立即安装
        /// </summary>
        /// <param name="isAutoInstall"></param>
        private void SetAutoInstallAction(bool isAutoInstall)
        {
            // True selects installing right after download; false selects Local (installed only if a phone is connected when the download ends).
            taskManager.InstallMode = isAutoInstall ? InstallModeEnum.Auto : InstallModeEnum.Local;
        }
    }
}
