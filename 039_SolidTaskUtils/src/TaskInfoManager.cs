/*
 * Tracks three in-memory task lists (unfinished, downloaded and completed) through one lazily
 * created instance, each list behind its own reader-writer lock. Adds replace an existing task
 * with the same ID, compared ordinally ignoring case. Removals find a task by ID and can queue
 * deletion of its files on the thread pool, and getters hand back list copies.
 * InsertDownloadedTaskByExternalApp takes the completed-list lock while holding the
 * downloaded-list lock, so any path taking both should take them in that order. ResetFinishedTask
 * rewrites the install and push states of downloaded tasks and forwards some of them to
 * InstallerManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using InstallerManagerUtils;
using Logger;
using Tools;
using System.Threading;

namespace SolidTaskUtils
{
    class TaskInfoManager
    {

        static object sInstanceLock = new object();
        #region cache tasks

        TaskInfoManager()
        {
        }

        public void AddDownloadedTask(NewTask task)
        {
            this.AddHistoryDownloadedTask(task);
        }

        #region Completed task
        public void AddCompletedTask(NewTask task)
        {
            using (mTaskCompletedListLock.WriteLock())
            {
                // Replace-or-append by ID removes the old entry and puts the new one at the end,
                // so with [A, B, C] adding a fresh B gives [A, C, B].
                NewTask newTask = mTaskCompletedList.Find(delegate (NewTask tmpTask) { return task.ID.Equals(tmpTask.ID, StringComparison.OrdinalIgnoreCase); });
                if (newTask != null)
                {
                    mTaskCompletedList.Remove(newTask);
                    mTaskCompletedList.Add(task);
                }
                else
                {
                    mTaskCompletedList.Add(task);
                }
            }
            
        }
        #endregion

        #region downloaded task
        public void InsertDownloadedTaskByExternalApp(int index, NewTask task, out NewTask resultTask)
        {
            using (mDownloadedTaskListLock.WriteLock())
            {
                // Deduplicates by MD5 among tasks with no AppIdForOrder; a match leaves the list
                // untouched and hands the existing task back through resultTask.
                NewTask oldTask = mDownloadedTaskList.Find(delegate (NewTask tmpTask) { return task.MD5.Equals(tmpTask.MD5, StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(tmpTask.AppIdForOrder); });
                if (oldTask == null)
                {
                    resultTask = task;
                    // Also records the task in the completed list, taking that list's lock while
                    // the downloaded-list write lock is still held.
                    AddCompletedTask(task);
                    // index must be from 0 through the list's count: with 3 tasks, index 3 appends
                    // and index 4 throws ArgumentOutOfRangeException, after the completed list has
                    // already taken the task.
                    mDownloadedTaskList.Insert(index, task);
                }
                else
                {
                    resultTask = oldTask;
                }
            }
        }
        #endregion

        public void AddUnfinishedTask(NewTask task)
        {
            List<NewTask> list = new List<NewTask>();
            list.Add(task);
            AddUnfinishedTask(list);
        }

        /// <summary>
        /// Each task goes through AddHistoryUnfinishedTask on its own, taking and releasing the
        /// unfinished-list lock each time, so the batch is not added as one step.
        /// </summary>
        public void AddUnfinishedTask(List<NewTask> taskList)
        {
            foreach (NewTask task in taskList)
            {
                this.AddHistoryUnfinishedTask(task);
            }
        }

        public void AddHistoryDownloadedTask(NewTask task)
        {
            using (mDownloadedTaskListLock.WriteLock())
            {
                // Unlike SilentTaskInfoManager.AddTask, a matching ID here replaces the old task
                // and moves it to the end instead of being ignored.
                NewTask oldTask = mDownloadedTaskList.Find(delegate (NewTask tmpTask) { return task.ID.Equals(tmpTask.ID, StringComparison.OrdinalIgnoreCase); });
                if (oldTask != null)
                {
                    mDownloadedTaskList.Remove(oldTask);
                    mDownloadedTaskList.Add(task);
                }
                else
                {
                    mDownloadedTaskList.Add(task);
                }
            }
            
        }

        public NewTask RemoveCompletedTask(string taskId)
        {
            NewTask task = null;
            using (mTaskCompletedListLock.WriteLock())
            {
                // Returns the removed task, or null when no ID matches, so callers can tell
                // whether anything was removed.
                task = mTaskCompletedList.Find(delegate (NewTask tmpTask) { return taskId.Equals(tmpTask.ID, StringComparison.InvariantCultureIgnoreCase); });
                if (task != null)
                {
                    mTaskCompletedList.Remove(task);
                }
            }
            return task;
        }

        public void AddHistoryUnfinishedTask(NewTask task)
        {
            using (mAllTaskListLock.WriteLock()) {
                // Same replace-or-append rule as the other lists, applied to the unfinished list
                // under its own lock.
                NewTask oldTask = mAllTaskList.Find(delegate (NewTask tmpTask) { return task.ID.Equals(tmpTask.ID, StringComparison.OrdinalIgnoreCase); });
                if (oldTask != null)
                {
                    mAllTaskList.Remove(oldTask);
                    mAllTaskList.Add(task);
                }
                else
                {
                    mAllTaskList.Add(task);
                }
            }
        }

        public NewTask RemoveDownloadedTask(string taskId, bool isDeleteFile = false)
        {
            NewTask task = null;
            using (mDownloadedTaskListLock.WriteLock())
            {
                task = mDownloadedTaskList.Find(delegate (NewTask tmpTask) { return taskId.Equals(tmpTask.ID, StringComparison.InvariantCultureIgnoreCase); });
                if (task != null)
                {
                    mDownloadedTaskList.Remove(task);
                    // File deletion is only queued here, so the task is already out of the list
                    // and returned before its files are gone.
                    if (isDeleteFile)
                    {
                        deleteTaskFile(task);
                    }
                }
            }
            return task;
        }

        public NewTask RemoveUnfinishedTask(string taskId, bool isDeleteFile = false)
        {
            NewTask task = null;
            using (mAllTaskListLock.WriteLock()) {
                task = mAllTaskList.Find(delegate (NewTask tmpTask) { return taskId.Equals(tmpTask.ID, StringComparison.InvariantCultureIgnoreCase); });
                if (task != null)
                {
                    mAllTaskList.Remove(task);
                    if (isDeleteFile)
                    {
                        deleteTaskFile(task);
                    }
                }
            }
            return task;
        }

        public void ClearAllTask(bool isDeleteFile = false)
        {
            // Clears the unfinished list, then the downloaded list, each under its own lock; the
            // completed list is left as it is.
            ClearAllTasking(isDeleteFile);
            ClearDownloadedTask(isDeleteFile);
        }
        public void ClearAllTasking(bool isDeleteFile = false)
        {
            using (mAllTaskListLock.WriteLock()) {
                // Deletion is queued for every task before the clear, since the task objects are
                // only reachable through the list until Clear runs.
                if (isDeleteFile)
                {
                    foreach (NewTask task in mAllTaskList)
                    {
                        deleteTaskFile(task);
                    }
                }
                mAllTaskList.Clear();
            }
        }
        public void ClearDownloadedTask(bool isDeleteFile = false)
        {
            using (mDownloadedTaskListLock.WriteLock())
            {
                if (isDeleteFile)
                {
                    foreach (NewTask task in mDownloadedTaskList)
                    {
                        deleteTaskFile(task);
                    }
                }
                mDownloadedTaskList.Clear();
            }
        }

        public void DelayCurAllTask(bool isDelay)
        {
            // Read locks suffice because only a flag on each task changes, not which tasks the
            // lists hold; the two lists are updated one after the other, not together.
            using (mAllTaskListLock.ReadLock())
            {
                foreach (NewTask task in mAllTaskList)
                {
                    task.IsDelayTask = isDelay;
                }
            }
            using (mDownloadedTaskListLock.ReadLock())
            {
                foreach (NewTask task in mDownloadedTaskList)
                {
                    task.IsDelayTask = isDelay;
                }
            }
        }

        public NewTask GetDownloadedTask(string taskId)
        {
            NewTask resultTask = null;
            using (mDownloadedTaskListLock.ReadLock())
            {
                foreach (NewTask task in mDownloadedTaskList)
                {
                    if (task.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase))
                    {
                        resultTask = task;
                        break;
                    }
                }
            }
            return resultTask;
        }

        public NewTask GetDownloadedTaskByExternalApp(string md5)
        {
            NewTask resultTask = null;
            using (mDownloadedTaskListLock.ReadLock())
            {
                foreach (NewTask task in mDownloadedTaskList)
                {
                    // Same matching rule as InsertDownloadedTaskByExternalApp, so an MD5 found
                    // here is one that method would treat as a duplicate.
                    if (task.MD5.Equals(md5, StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(task.AppIdForOrder))
                    {
                        resultTask = task;
                        break;
                    }
                }
            }
            return resultTask;
        }
        public List<NewTask> GetDownloadedTaskList()
        {
            using (mDownloadedTaskListLock.ReadLock())
            {
                // The copy is taken under the read lock and can be iterated without it, but its
                // NewTask objects are the ones this manager holds, so changes to them show up here
                // too.
                return new List<NewTask>(mDownloadedTaskList);
            }
        }
        public List<NewTask> GetAllTaskForTasking()
        {
            using (mAllTaskListLock.ReadLock()) {
                return new List<NewTask>(mAllTaskList);
            }
        }
        public List<NewTask> GetTaskCompletedList()
        {
            using (mTaskCompletedListLock.ReadLock())
            {
                return new List<NewTask>(mTaskCompletedList);
            }
        }
        #endregion


        static TaskInfoManager sInstance;
        /// <summary>
        /// Unfinished tasks, filled by AddUnfinishedTask and AddHistoryUnfinishedTask.
        /// </summary>
        List<NewTask> mAllTaskList = new List<NewTask>();
        ReaderWriterObjectLocker mAllTaskListLock = new ReaderWriterObjectLocker();
        /// <summary>
        /// Completed tasks, filled by AddCompletedTask and by InsertDownloadedTaskByExternalApp.
        /// </summary>
        List<NewTask> mTaskCompletedList = new List<NewTask>();
        ReaderWriterObjectLocker mTaskCompletedListLock = new ReaderWriterObjectLocker();
        /// <summary>
        /// Downloaded tasks; ResetFinishedTask, DelayCurAllTask and the MD5 lookups all work on
        /// this list.
        /// </summary>
        List<NewTask> mDownloadedTaskList = new List<NewTask>();
        ReaderWriterObjectLocker mDownloadedTaskListLock = new ReaderWriterObjectLocker();

        public static TaskInfoManager GetInstance()
        {
            // Double-checked lazy creation: the outer test avoids the lock after the first call,
            // and the inner one keeps two racing callers from building two instances.
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new TaskInfoManager();
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// After a restart, app downloads (Tasking) with any install state go back to waiting for install.
        /// Tasks that were mid-push are instead cleared to no-install and handed to
        /// InstallerManager. Every app download ends with its push state cleared.
        /// </summary>
        public void ResetFinishedTask()
        {
            using (mDownloadedTaskListLock.WriteLock()) {
                // The write lock is held across the whole pass, including the
                // InstallerManager.AddTask calls.
                foreach (NewTask task in mDownloadedTaskList)
                {
                    // Only Tasking tasks are touched; other task types keep their install and push
                    // states.
                    if (task.TaskType == NewTask.DownloadTaskType.Tasking)
                    {
                        if (task.InstallStatus != NewTask.InstallTaskStatus.NONE_INSTALL)
                        {
                            task.SetInstallStatus(NewTask.InstallTaskStatus.WAITING);
                        }
                        if (task.PushStatus == NewTask.PushTaskStatus.PUSHING)
                        {
                            // Overrides the WAITING set just above for pushing tasks,
                            // before InstallerManager receives them.
                            task.InstallStatus = NewTask.InstallTaskStatus.NONE_INSTALL;
                            InstallerManager.GetInstance().AddTask(task);
                        }
                        // This is cleared after the PUSHING test, so that test has to come first.
                        task.PushStatus = NewTask.PushTaskStatus.NONE_PUSH;
                    }
                }
            }
        }
        /**
         * 删除任务和相关文件包括.tmp和.req
         */
        void deleteTaskFile(NewTask task)
        {
            // Runs on a thread pool thread, so callers return before the files are gone; the three
            // deletes are independent, and a failure in one does not stop the others.
            ThreadPool.QueueUserWorkItem(o =>
            {
                deleteFile(task.FilePath);
                deleteFile(task.TempFilePos.TmpFileInfoPath);
                deleteFile(task.TempFilePos.TmpFilePath);
            });
        }

        /**
         * 删除文件
         */
        bool deleteFile(string filePath)
        {
            bool result = false;
            try
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                // A path with no file counts as success; only an exception while deleting gives
                // false, after the path is logged.
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                Logger.Logger.GetLogger(this).Error("删除文件时出错：" + filePath);
            }
            return result;
        }
    }
}
