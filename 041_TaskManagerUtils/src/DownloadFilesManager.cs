/*
 * Runs a queued file downloader with at most two worker threads. AddTask works on a thread-pool
 * thread: it merges incoming tasks by case-insensitive ID into mAllTaskList, the registry of every
 * known task. It reports files that are already present as succeeded and puts the rest in
 * mIdleTaskList. Worker threads started by startDownloadThread repeatedly take the best eligible
 * idle task through getNextTask. Each worker wraps the task in a DownloadTask, records the pair in
 * mDownloadTaskDic while it runs, and turns that DownloadTask's events back into status changes
 * and manager events. mAllTaskListLock guards the registry, while mTaskLock guards both the idle
 * list and the running dictionary. Start must be called first, because AddTask ignores tasks while
 * the manager is not working.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;
using Tools;
using System.Runtime.CompilerServices;
using System.Timers;
using Logger;

namespace TaskManagerUtils
{
    /// <summary>
    /// 下载文件管理器
    /// </summary>
    public class DownloadFilesManager:IDownloadFilesManager
    {
        #region 属性

        /// <summary>
        /// Each worker copies this value into a DownloadTask when it builds one, so a change only
        /// affects downloads started afterwards.
        /// </summary>
        public WebProxy Proxy { get; set; }

        #endregion

        #region 字段

        /// <summary>
        /// 所有的下载任务列表
        /// </summary>
        List<NewTask> mAllTaskList = new List<NewTask>();
        /// <summary>
        /// 所有的下载任务列表锁
        /// </summary>
        ReaderWriterObjectLocker mAllTaskListLock = new ReaderWriterObjectLocker();

        /// <summary>
        /// 空闲的任务列表
        /// </summary>
        List<NewTask> mIdleTaskList = new List<NewTask>();
        /// <summary>
        /// 下载中的任务
        /// </summary>
        Dictionary<NewTask, DownloadTask> mDownloadTaskDic = new Dictionary<NewTask, DownloadTask>();
        /// <summary>
        /// 任务列表相关锁
        /// </summary>
        ReaderWriterObjectLocker mTaskLock = new ReaderWriterObjectLocker();

        /// <summary>
        /// 下载线程列表
        /// </summary>
        List<Thread> mDownloadThreadList = new List<Thread>();
        /// <summary>
        /// 下载线程列表操作相关锁
        /// </summary>
        ReaderWriterObjectLocker mDownloadThreadLock = new ReaderWriterObjectLocker();
        /// <summary>
        /// 当前下载线程数量
        /// </summary>
        int mCurDownloadThreadCount = 0;
        /// <summary>
        /// 下载线程数量
        /// </summary>
        private const int MAX_DOWNLOAD_THREAD_COUNT = 2;

        /// <summary>
        /// 状态转变的定时器
        /// </summary>
        System.Timers.Timer mStatusChangedTimer;
        /// <summary>
        /// 状态转变的时间间隔
        /// </summary>
        private const int STATUS_CHANGED_INERVAL_TIME = 1000;


        /// <summary>
        /// Guards only the check-and-set of mIsWorking in Start and Stop, so two concurrent Start
        /// calls cannot both get past the check; other code reads the volatile flag without this
        /// lock.
        /// </summary>
        ReaderWriterObjectLocker mIsWorkingLock = new ReaderWriterObjectLocker();
        /// <summary>
        /// Set to true by Start and by the timer every STATUS_CHANGED_INERVAL_TIME milliseconds.
        /// The first progress callback that sees it true raises one batched Downloading event and
        /// clears it, so all workers together raise that event at most about once per interval.
        /// </summary>
        volatile bool mIsCanTriggerStatusChanged = false;
        /// <summary>
        /// 是否正在工作
        /// </summary>
        volatile bool mIsWorking = false;

        /// <summary>
        /// 下载的最大的速度
        /// </summary>
        long mMaxDownloadSpeed = -1;
        #endregion

        #region 方法

        /// <summary>
        /// 添加任务接口
        /// </summary>
        /// <param name="task">下载任务</param>
        /// <param name="isCheckFileMd5">是否检查问价md5</param>
        public void AddTask(NewTask task, bool isCheckFileMd5 = true)
        {
            // A null task is ignored; a single task is wrapped in a list so it goes through the
            // batch path with the same MD5 flag.
            if (task != null)
            {
                List<NewTask> tasks = new List<NewTask>();
                tasks.Add(task);
                AddTask(tasks, isCheckFileMd5);
            }
        }

        /// <summary>
        /// 添加任务接口
        /// </summary>
        /// <param name="tasks"></param>
        /// <param name="isCheckFileMd5">是否检查md5</param>
        public void AddTask(List<NewTask> tasks, bool isCheckFileMd5 = true)
        {
            // Tasks added before Start or after Stop are dropped without notice. All further work
            // runs on a thread-pool thread, so this call returns at once and the resulting events
            // are raised from that pool thread.
            if (mIsWorking == false || tasks == null || tasks.Count == 0)
                return;

            ThreadPool.QueueUserWorkItem(new WaitCallback((state) =>
            {
                int count = 0;
                // The first element's priority stands for the whole batch when
                // delayDownloadingTask later decides which running downloads to preempt.
                NewTask.DownloadPriorityType curPriorityType = tasks[0].PriorityType;
                foreach (NewTask newTask in tasks)
                {
                    if (newTask == null)
                        continue;
                    // Becomes true only when the registry entry with the same ID is swapped for
                    // newTask because the MD5 changed.
                    bool isChangedTask = false;
                    NewTask oldTask = null;

                    // Every incoming task is reset to Wait before matching, so replaceTask and the
                    // later checks treat it as a waiting task.
                    newTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Wait);

                    //加入列表操作
                    using (mAllTaskListLock.WriteLock())
                    {
                        // IDs match case-insensitively, so "Abc" and "abc" are the same task; only
                        // the first match is used.
                        oldTask = mAllTaskList.Find((tmpTask) => { return tmpTask.ID.Equals(newTask.ID, StringComparison.OrdinalIgnoreCase); });
                        //为空，添加新任务
                        if (oldTask == null)
                        {
                            mAllTaskList.Add(newTask);
                        }
                        //更新任务
                        else
                        {
                            //md5不一致,更新资源
                            if (string.IsNullOrEmpty(newTask.MD5) == false)
                            {
                                // The old entry is replaced only when the new task carries a
                                // non-empty MD5 and the old one has none or a different one. If
                                // the MD5 is equal or the new one is empty, the old entry stays
                                // and newTask is never registered.
                                if (oldTask.MD5 == null || oldTask.MD5.Equals(newTask.MD5, StringComparison.OrdinalIgnoreCase) == false)
                                {
                                    mAllTaskList.Remove(oldTask);
                                    mAllTaskList.Add(newTask);
                                    isChangedTask = true;
                                }
                            }

                        }
                    }

                    // With the MD5 check, the file must exist and hash to newTask.MD5;
                    // checkFileMD5 returns false for an empty MD5, so such a task counts as
                    // missing and is downloaded. Without the check, mere existence counts.
                    bool isExists = isCheckFileMd5 ? checkFileMD5(newTask.FilePath, newTask.MD5) : File.Exists(newTask.FilePath);
                    //新任务
                    if (oldTask == null)
                    {
                        // A brand-new ID is announced first, then either reported as succeeded at
                        // once or queued. count tallies only the tasks that enter the idle list,
                        // and delayDownloadingTask uses it as the number of downloads it may
                        // preempt.
                        OnDownloadAddedTask(newTask);
                        //已存在资源成功
                        if (isExists == true)
                        {
                            newTask.SetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded);
                            OnDownloadSucceeded(newTask);
                        }
                        else
                        {
                            using (mTaskLock.WriteLock())
                            {
                                mIdleTaskList.Add(newTask);
                            }
                            OnDownloadWaiting(newTask);
                            count++;
                        }
                    }
                    //下载已经存在
                    else
                    {
                        //已存在资源已下载成功
                        if (isExists == true)
                        {
                            NewTask tmpTask = null;
                            // The new task takes the old task's place as succeeded if the entry
                            // was swapped, the old task is still in None, or the old task's file
                            // is gone. Otherwise the old task object is reported again as
                            // succeeded and newTask is discarded.
                            if (isChangedTask == true || oldTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.None) || File.Exists(oldTask.FilePath) == false)
                            {
                                // Marked as succeeded before replaceTask, so replaceTask does not
                                // put it in the idle list, which it does only for tasks in Wait.
                                newTask.SetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded);
                                //判断是否替换任务，资源没头！
                                replaceTask(oldTask, newTask);

                                //赋值删除旧资源
                                tmpTask = newTask;

                            }
                            else
                            {
                                // The old task's status is not changed here; only the events are
                                // raised with it.
                                tmpTask = oldTask;
                            }
                            //数据赋值资源成功
                            OnDownloadAddedTask(tmpTask);
                            OnDownloadSucceeded(tmpTask);
                        }
                        else
                        {
                            //资源不匹配，需要重下替换资源
                            if (isChangedTask == true || oldTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.None))
                            {
                                // newTask is still in Wait from the reset above, so replaceTask
                                // puts it in the idle list and deletes or stops the old task.
                                replaceTask(oldTask, newTask);
                                OnDownloadAddedTask(newTask);
                                OnDownloadWaiting(newTask);
                                count++;
                            }
                            //资源未下载，正在恢复中可以不管
                            else
                            {
                                // The registry still holds oldTask under this ID, so this moves
                                // oldTask from Pause, Failed or DownloadSucceeded back to Wait. A
                                // task already waiting or downloading is left alone, yet count
                                // still grows by one.
                                resumeTask(oldTask.ID);
                                count++;
                            }
                        }
                    }

                    // Spaces the tasks of a batch 50 ms apart; for example, a batch of 20 tasks
                    // takes at least one second before any preemption or thread start.
                    Thread.Sleep(50);
                }

                // Preemption comes before the thread top-up, so freed slots are already in the
                // idle list when workers look for work.
                delayDownloadingTask(curPriorityType, count);

                startDownloadThread();
            }));
        }

        /// <summary>
        /// 添加静态资源的任务
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dynamicUrl"></param>
        /// <param name="staticUrl"></param>
        /// <param name="eTag"></param>
        /// <param name="lastModified"></param>
        /// <param name="filePath"></param>
        public void AddTaskForCacheResources(string id, string dynamicUrl, string staticUrl, string eTag, string lastModified, string filePath,
            Action<NewTask> callback = null)
        {
            // Tasks built here have a dynamic or static URL, so a worker uses the URL-pair
            // DownloadTask constructor for them.
            NewTask task = new NewTask(id, dynamicUrl, staticUrl, eTag, lastModified, filePath);
            DownloadTask.RedirectUrlHandler handle = (string oldUrl, string newUrl, out bool isContinueDownload) =>
                {
                    isContinueDownload = true;
                    if (string.IsNullOrEmpty(oldUrl) == false &&  string.IsNullOrEmpty(newUrl)==false)
                    {
                        if (oldUrl.StartsWith("http://") == false)
                            oldUrl = "http://" + oldUrl;
                        if (newUrl.StartsWith("http://") == false)
                            newUrl = "http://" + newUrl;
                        Uri oldUri = new Uri(oldUrl);
                        Uri newUri = new Uri(newUrl);
                        if (oldUri.Host != newUri.Host && newUri.Host.Contains("cdnhost.example") == false)
                            isContinueDownload = false;
                    }
                };
            task.RedirectUrlHandle = handle;
            task.CallBackTask = callback;
            List<NewTask> tmpTasks = new List<NewTask>();
            tmpTasks.Add(task);
            // The MD5 check is turned off, so an existing file at filePath alone makes the task
            // count as already downloaded.
            AddTask(tmpTasks, false);

        }

        /// <summary>
        /// 添加只暂停任务
        /// </summary>
        /// <param name="task"></param>
        public void AddPauseTask(NewTask task)
        {
            // A null task is ignored; a single task is wrapped so it goes through the list
            // overload.
            if (task != null)
            {
                List<NewTask> tasks = new List<NewTask>();
                tasks.Add(task);
                AddPauseTask(tasks);
            }
        }

        /// <summary>
        /// 添加只暂停任务
        /// </summary>
        /// <param name="tasks"></param>
        public void AddPauseTask(List<NewTask> tasks)
        {
            // Unlike AddTask, this does not check mIsWorking and runs on a thread-pool thread.
            if (tasks == null || tasks.Count == 0)
                return;

            ThreadPool.QueueUserWorkItem(new WaitCallback((state) =>
            {
                // The tasks are registered in Pause but never put in the idle list, so no worker
                // picks them up until ResumeTask moves them to Wait. If the ID already exists, the
                // registered task is kept, but the passed task still has its status set to Pause.
                foreach (NewTask newTask in tasks)
                {
                    if (newTask == null)
                        continue;
                    //加入更改状态，
                    newTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Pause);

                    using (mAllTaskListLock.WriteLock())
                    {
                        if (mAllTaskList.Find((tmpTask) => { return tmpTask.ID.Equals(newTask.ID, StringComparison.OrdinalIgnoreCase); }) == null)
                        {
                            mAllTaskList.Add(newTask);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// 清除所有任务
        /// </summary>
        public void ClearAllTaskList()
        {
            // Waiting tasks are dropped and running ones are marked Pause before they are stopped.
            // The paused handler re-queues only Wait tasks and cancels only Delete tasks, so it
            // does neither for these. Each worker removes its own dictionary entry after its Join
            // returns.
            using (mTaskLock.WriteLock())
            {
                //清除空闲列表
                mIdleTaskList.Clear();

                //停止下载中的任务
                foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                {
                    NewTask task = keyValuePairs.Key;
                    DownloadTask dTask = keyValuePairs.Value;
                    task.SetDownloadStatus(NewTask.DownloadTaskStatus.Pause);
                    dTask.Stop();
                }
            }

            // The registry is cleared last, under its own lock, so the two locks are never held
            // together here.
            using (mAllTaskListLock.WriteLock())
            {
                mAllTaskList.Clear();
            }

        }

        /// <summary>
        /// 移除某个任务
        /// </summary>
        /// <param name="taskId"></param>
        public NewTask RemoveTask(string taskId, bool isDeleteFile = false)
        {
            // The lookup and the removal take the registry lock separately, so another thread may
            // act on the task in between.
            NewTask rTask = null;
            using (mAllTaskListLock.ReadLock())
            {
                rTask = mAllTaskList.Find((tmpTask) => { return tmpTask.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase); });
            }

            //判断任务删除，
            if (rTask != null)
            {
                // OnDownloadCancel reads this flag later to decide whether to delete the target
                // file and both temp files.
                rTask.IsDeleteFile = isDeleteFile;
                //删除总的列表
                using (mAllTaskListLock.WriteLock())
                {
                    mAllTaskList.Remove(rTask);
                }

                // Delete is set before the DownloadTask is stopped, so the worker's success,
                // failure and paused handlers see Delete and raise DownloadCancel. A task that was
                // only waiting has no DownloadTask, so it leaves without a DownloadCancel event.
                using (mTaskLock.WriteLock())
                {
                    //更改状态为删除，不发送事件
                    rTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Delete);

                    //删除空闲队列
                    mIdleTaskList.Remove(rTask);

                    //停止下载中的任务
                    foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                    {
                        NewTask task = keyValuePairs.Key;
                        DownloadTask dTask = keyValuePairs.Value;
                        // The dictionary is keyed by task object, so the running entry is found by
                        // comparing IDs case-insensitively.
                        if (taskId.Equals(task.ID, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            dTask.Stop();
                            break;
                        }
                    }
                }
            }

            //返回任务
            return rTask;
        }

        /// <summary>
        /// 暂停某个任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool PauseTask(string taskId)
        {
            // Returns true only when this call paused the task, either from Wait or from
            // Downloading with a running DownloadTask found.
            bool isExcuted = false;
            NewTask curTask = null;
            using (mAllTaskListLock.ReadLock())
            {
                //查找该任务
                curTask = mAllTaskList.Find((tmpTask) => { return tmpTask.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase); });
            }

            if (curTask != null)
            {
                // A waiting task stays in the idle list, but getNextTask skips tasks that are not
                // in Wait, so it is not started.
                bool isOk = curTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Wait, NewTask.DownloadTaskStatus.Pause);
                if (isOk == true)
                {
                    isExcuted = true;
                    //触发状态改变事件
                    OnDownloadPaused(curTask);
                }
                else
                {
                    // The task is in Pause before Stop, so the worker's paused handler neither
                    // re-queues nor cancels it. DownloadPaused is raised only if a running entry
                    // with this ID was found.
                    isOk = curTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading, NewTask.DownloadTaskStatus.Pause);
                    if (isOk == true)
                    {
                        //查找该任务
                        using (mTaskLock.WriteLock())
                        foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                        {
                            NewTask task = keyValuePairs.Key;
                            DownloadTask dTask = keyValuePairs.Value;
                            if (taskId.Equals(task.ID, StringComparison.OrdinalIgnoreCase) == true)
                            {
                                dTask.Stop();
                                isExcuted = true;
                                break;
                            }
                        }
                        if (isExcuted == true)
                        {
                            //触发状态改变事件
                            OnDownloadPaused(curTask);
                        }
                    }
                }
            }

            return isExcuted;
        }
        /// <summary>
        /// 恢复某个任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public void ResumeTask(string taskId)
        {
            // Workers may have exited after idling, so threads are topped up after the task is put
            // back in the idle list.
            resumeTask(taskId);
            startDownloadThread();

        }

        /// <summary>
        /// 获取完成任务列表
        /// </summary>
        /// <param name="taskId"></param>
        public NewTask GetSucceededTask(string taskId)
        {
            // Returns null for an empty ID, an unknown ID, or a task that is known but not in
            // DownloadSucceeded.
            if (string.IsNullOrEmpty(taskId) == false)
            {
                using (mAllTaskListLock.ReadLock())
                {
                    foreach (NewTask tmpTask in mAllTaskList)
                    {
                        if (tmpTask.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase)
                            && tmpTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                        {
                            return tmpTask;

                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有的任务列表
        /// </summary>
        /// <returns></returns>
        public List<NewTask> GetAllTaskList()
        {
            // Returns a new list, so callers can iterate without holding the lock; the NewTask
            // objects in it are the same ones the manager keeps updating.
            using (mAllTaskListLock.ReadLock())
            {
                List<NewTask> taskList = new List<NewTask>();
                foreach (var task in mAllTaskList)
                {
                    taskList.Add(task);
                }
                return taskList;
            }
        }

        /// <summary>
        /// 获取正在下载中的任务列表
        /// </summary>
        public List<NewTask> GetDownloadingList()
        {
            // Lists every task that has a DownloadTask entry, which may include tasks already
            // switched to Pause, Wait or Delete whose worker has not removed the entry yet.
            List<NewTask> taskList = new List<NewTask>();
            using (mTaskLock.ReadLock())
            {
                foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                {
                    NewTask task = keyValuePairs.Key;
                    taskList.Add(task);
                }
            }
            return taskList;
        }

        /// <summary>
        /// 获取下载完成的任务列表
        /// </summary>
        /// <returns></returns>
        public List<NewTask> GetDownloadSucceededTaskList()
        {
            // Filters the registry by status alone; waiting, running and failed tasks are left
            // out.
            List<NewTask> taskList = new List<NewTask>();
            using (mAllTaskListLock.ReadLock())
            {
                foreach (NewTask task in mAllTaskList)
                {
                    if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded))
                        taskList.Add(task);
                }
            }

            return taskList;
        }

        /// <summary>
        /// 设置最大的下载速度
        /// </summary>
        /// <param name="speed"></param>
        public void SetMaxDownloadSpeed(long speed)
        {
            // Values below 50 become 0, so 30 gives 0 and 50 stays 50. The field starts at -1
            // until the first call, and new DownloadTasks copy it when a worker builds them.
            long tmpSpeed = speed >= 50 ? speed : 0;
            mMaxDownloadSpeed = tmpSpeed;
            //判断所有的速度是否速度改变了，改变了立刻通知开启的线程，控制最大下载速度
            using (mTaskLock.WriteLock())
            {
                foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                {
                    NewTask task = keyValuePairs.Key;
                    DownloadTask dTask = keyValuePairs.Value;
                    // Running downloads get the new limit at once instead of waiting for their
                    // next start.
                    dTask.MaxDownloadSpeed = tmpSpeed;
                }
            }
        }

        /// <summary>
        /// 挂起当前所有下载中的任务，目的为了优先完成当前线程
        /// </summary>
        /// <param name="curPriorityType"></param>
        /// <param name="count"></param>
        void delayDownloadingTask(NewTask.DownloadPriorityType curPriorityType, int count)
        {
            //如果item的优先级不是低就需要挂起自己
            if (curPriorityType != NewTask.DownloadPriorityType.Low)
            {
                //暂停当前下载列表，目的为了当前项先下载完
                using (mTaskLock.WriteLock())
                {
                    // Low priority never preempts anything. Otherwise running tasks with a lower
                    // priority, judged by the enum's numeric order, are moved to Wait and stopped,
                    // in dictionary order, until count is used up. The worker's paused handler
                    // then returns them to the idle list.
                    foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                    {
                        // A count of zero or less stops nothing. For example, with count 1 and two
                        // lower-priority downloads running, only the first one reached is
                        // preempted.
                        if (count <= 0)
                            return;
                        NewTask task = keyValuePairs.Key;
                        DownloadTask dTask = keyValuePairs.Value;
                        //如果当前优先级越高，挂起之前的任务，重新加入等待队列
                        if (curPriorityType > task.PriorityType)
                        {
                            task.SetDownloadStatus(NewTask.DownloadTaskStatus.Wait);
                            dTask.Stop();
                            count--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得下一个任务
        /// </summary>
        /// <returns></returns>
        NewTask getNextTask()
        {
            // A write lock is used because the chosen task is removed from the idle list inside
            // the same lock, so two workers can never take the same task.
            NewTask nextTask = null;
            using (mTaskLock.WriteLock())
            {
                //选择下一个要执行的Item，要求：要最高的优先级高，其次是添加顺序
                foreach (NewTask task in mIdleTaskList)
                {
                    // A task is eligible only if it is in Wait, not held by a worker, and has
                    // either no dependent task or one that has left None and Wait.
                    if (task == null)
                        continue;
                    if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Wait) && task.IsDownloadingLock == false)
                    {
                        if (task.DependentTask == null || (task.DependentTask.DownloadStatus != NewTask.DownloadTaskStatus.None
                                                            && task.DependentTask.DownloadStatus != NewTask.DownloadTaskStatus.Wait))
                        {
                            // The first eligible High task wins at once. Each later eligible
                            // Normal task overwrites the choice, and a Low task is taken only if
                            // nothing was chosen yet. For example, with [Low A, Normal B, Normal
                            // C] the result is C.
                            if (task.PriorityType == NewTask.DownloadPriorityType.High)
                            {
                                nextTask = task;
                                break;
                            }
                            else if (task.PriorityType == NewTask.DownloadPriorityType.Normal)
                            {
                                nextTask = task;
                            }
                            else if (nextTask == null)
                            {
                                nextTask = task;
                            }
                        }
                    }
                }

                // Returns null when nothing is eligible, and the worker counts that as an empty
                // poll.
                if (nextTask != null)
                    mIdleTaskList.Remove(nextTask);
            }
            return nextTask;
        }

        /// <summary>
        /// 替换新任务
        /// </summary>
        /// <param name="sourceTask"></param>
        /// <param name="targetTask"></param>
        bool replaceTask(NewTask sourceTask, NewTask targetTask)
        {
            //判断新资源是否已经下载
            if (targetTask.DownloadStatus == NewTask.DownloadTaskStatus.Downloading)
                return false;

            //强制更新旧资源
            bool isOk = false;
            // Nothing changes if the target is already downloading; the callers in AddTask ignore
            // the returned value. Otherwise the source is swapped out of the registry, and the
            // target is added only if the same object is not already there.
            using (mAllTaskListLock.WriteLock())
            {
                mAllTaskList.Remove(sourceTask);
                if (mAllTaskList.Contains(targetTask) == false)
                    mAllTaskList.Add(targetTask);
            }

            using (mTaskLock.WriteLock())
            {
                // A waiting source moves to Delete and leaves the idle list. A downloading source
                // moves to Delete and its DownloadTask is stopped, so its worker's handlers raise
                // DownloadCancel.
                bool isRightNow = sourceTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Wait, NewTask.DownloadTaskStatus.Delete);
                if (isRightNow == true)
                {
                    mIdleTaskList.Remove(sourceTask);
                }
                else
                {
                    isRightNow = sourceTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading, NewTask.DownloadTaskStatus.Delete);
                    if (isRightNow == true)
                    {
                        //查找该任务
                        foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                        {
                            NewTask task = keyValuePairs.Key;
                            DownloadTask dTask = keyValuePairs.Value;
                            if (sourceTask.ID.Equals(task.ID, StringComparison.OrdinalIgnoreCase) == true)
                            {
                                dTask.Stop();
                                break;
                            }
                        }
                    }
                }


                //判断新资源进行等待
                if (targetTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Wait))
                {
                    // The target is queued only if it is in Wait; a target already marked
                    // succeeded is only registered.
                    mIdleTaskList.Add(targetTask);
                }

                isOk = true;

            }

            return isOk;
        }

        /// <summary>
        /// 恢复任务
        /// </summary>
        /// <param name="id"></param>
        void resumeTask(string id)
        {

            // Uses the same case-insensitive ID lookup as the public methods, without starting
            // threads; the callers do that afterwards.
            NewTask curTask = null;
            using (mAllTaskListLock.ReadLock())
            {
                //查找该任务
                curTask = mAllTaskList.Find((tmpTask) => { return tmpTask.ID.Equals(id, StringComparison.OrdinalIgnoreCase); });
            }

            // The transitions are tried in the order Pause, Failed, DownloadSucceeded, and the
            // first one accepted wins. A task in Wait, Downloading, Delete or None is not
            // re-queued and raises no event.
            if (curTask != null)
            {
                //暂停和失败的判断是否能恢复成功
                if (curTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Pause, NewTask.DownloadTaskStatus.Wait) == true
                    || curTask.SetDownloadStatus(NewTask.DownloadTaskStatus.Failed, NewTask.DownloadTaskStatus.Wait) == true
                    || curTask.SetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded, NewTask.DownloadTaskStatus.Wait) == true)
                {
                    using (mTaskLock.WriteLock())
                    {
                        mIdleTaskList.Add(curTask);
                    }

                    // A resumed task may preempt at most one running download of lower priority.
                    delayDownloadingTask(curTask.PriorityType, 1);
                    OnDownloadWaiting(curTask);
                }
            }
        }

        /// <summary>
        /// 恢复任务
        /// </summary>
        /// <param name="task"></param>
        void resumeTask(NewTask task)
        {
            //防止重复添加Item
            if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Downloading) == false)
            {
                // Any status other than Downloading is forced to Wait, and the task is queued and
                // announced the same way as in the ID overload.
                task.SetDownloadStatus(NewTask.DownloadTaskStatus.Wait);

                using (mTaskLock.WriteLock())
                {
                    mIdleTaskList.Add(task);
                }
                delayDownloadingTask(task.PriorityType, 1);
                OnDownloadWaiting(task);
            }
        }

        /// <summary>
        /// 开启下载线程
        /// </summary>
        void startDownloadThread()
        {
            // No threads are created while stopped, so tasks resumed after Stop stay in the idle
            // list.
            if (mIsWorking == false)
                return;
            using (mDownloadThreadLock.WriteLock())
            {
                // Tops the pool up to MAX_DOWNLOAD_THREAD_COUNT; for example, with one worker
                // alive exactly one thread is added. The counter grows under the lock before each
                // thread starts, so concurrent callers cannot exceed the limit.
                while (mCurDownloadThreadCount < MAX_DOWNLOAD_THREAD_COUNT)
                {
                    mCurDownloadThreadCount++;
                    Thread downloadThread = new Thread(new ThreadStart(() => { download(); }));
                    mDownloadThreadList.Add(downloadThread);
                    downloadThread.Start();
                }
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        void download()
        {
            // The worker uses its managed thread ID at exit to find and remove its own entry from
            // mDownloadThreadList.
            int curThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            // After 20 empty polls in a row, 300 ms apart or about six seconds, the worker exits;
            // the counter resets whenever a task is found.
            int maxEmptyCount = 20;
            int curEmptyCount = 0;
            // True means the thread count was already lowered inside the loop, so the exit block
            // does not lower it a second time.
            bool isContinueDownload = false;

            while (mIsWorking == true)
            {
                NewTask task = null;
                //获取下一个任务，同时删除空闲任务列表项
                task = getNextTask();
                if (task == null)
                {
                    curEmptyCount++;
                    if (curEmptyCount >= maxEmptyCount)
                    {
                        // The count is lowered before the thread ends, so a startDownloadThread
                        // call after this point can already start a replacement.
                        using (mDownloadThreadLock.WriteLock())
                        {
                            mCurDownloadThreadCount--;
                        }
                        isContinueDownload = true;
                        break;
                    }

                    Thread.Sleep(300);
                    continue;
                }

                // Held until the download ends, so getNextTask skips this task even if a
                // preemption puts it back in the idle list while this worker still has it.
                task.IsDownloadingLock = true;
                task.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading);
                OnDownloading(new List<NewTask>() { task });

                DownloadTask dTask = null;
                // A task with a dynamic or static URL uses the cache-style constructor with ETag
                // and Last-Modified. Otherwise the URL, size and temp file paths are used; a Size
                // that does not parse as a number gives 0.
                if (string.IsNullOrEmpty(task.DynamicUrl) == false || string.IsNullOrEmpty(task.StaticUrl) == false)
                {
                    dTask = new DownloadTask(task.DynamicUrl, task.StaticUrl, task.ETag, task.LastModified,
                        task.FilePath, task.MD5);
                }
                else
                {
                    long size = 0;
                    long.TryParse(task.Size, out size);
                    dTask = new DownloadTask(task.MD5, task.URL, task.FilePath, task.TempFilePos.TmpFilePath, task.TempFilePos.TmpFileInfoPath, size);
                }

                // Proxy, speed limit, redirect rule and breakpoint setting are copied once, before
                // the download starts.
                dTask.RedirectUrlHandle = task.RedirectUrlHandle;
                dTask.Proxy = this.Proxy;
                dTask.MaxDownloadSpeed = mMaxDownloadSpeed;
                dTask.IsUsedBreakpoint = task.IsUsedBreakpoint;

                curEmptyCount = 0;

                using (mTaskLock.WriteLock())
                {
                    // The indexer overwrites any earlier entry for the same task object instead of
                    // throwing.
                    mDownloadTaskDic[task] = dTask;
                }


                // All handlers close over this loop's task variable, so each DownloadTask updates
                // only its own NewTask.
                dTask.DownloadSpeed += new DownloadTask.DownloadSpeedEventHandler(delegate(double speed)
                {
                    if (task != null)
                        task.DownloadSpeed = speed;
                });

                dTask.ProgressChanged += new DownloadTask.ProgressChangedEventHandler(delegate(long already, long total)
                {
                    if (task != null)
                    {
                        //监视当前下载流量
                        task.AlreadyDownloadedSize = already;
                        // Integer percentage; for example, 512 of 2048 gives 25. A total of 0
                        // leaves the previous progress unchanged.
                        if (total != 0)
                            task.DownloadProgres = (int)((already * 100) / total);

                        // Builds the batch from every running entry still in Downloading, not just
                        // this task, so one event reports all active downloads.
                        if (mIsCanTriggerStatusChanged == true)
                        {
                            List<NewTask> tasks = new List<NewTask>();
                            using (mTaskLock.ReadLock())
                            {
                                foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                                {
                                    NewTask tempTask = keyValuePairs.Key;
                                    if (tempTask.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Downloading))
                                    {
                                        tasks.Add(tempTask);
                                    }
                                }
                            }
                            OnDownloading(tasks);
                            mIsCanTriggerStatusChanged = false;
                        }
                    }
                });
                // The URL, ETag and Last-Modified values returned by the download are written back
                // to the task before its status changes, so handlers of DownloadSucceeded see
                // them.
                dTask.DownloadSucceeded += new EventHandler<DownloadSucceededEventArgs>(delegate(object sender, DownloadSucceededEventArgs e)
                {
                    task.LastModified = e.LastModified;
                    task.DynamicUrl = e.DynamicUrl;
                    task.StaticUrl = e.StaticUrl;
                    task.ETag = e.ETag;
                    task.IsNoNeedDownload = e.IsNoNeedDownload;
                    // Success is reported only if the task was still Downloading. If RemoveTask or
                    // replaceTask has set Delete in the meantime, the finished download is
                    // reported as a cancel instead.
                    if (task.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading, NewTask.DownloadTaskStatus.DownloadSucceeded) == true)
                    {
                        OnDownloadSucceeded(task);
                    }
                    else
                    {
                        if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Delete))
                        {
                            //删除临时文件
                            OnDownloadCancel(task);
                        }
                    }
                });

                // A stop caused by delayDownloadingTask leaves the task in Wait, so it is
                // re-queued here. Delete leads to a cancel, while Pause, or any status left by
                // Stop, gets no further action.
                dTask.DownloadPaused += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Wait))
                    {
                        using (mTaskLock.WriteLock())
                        {
                            mIdleTaskList.Add(task);
                        }
                        OnDownloadWaiting(task);
                    }
                    else
                    {
                        if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Delete))
                        {
                            //删除临时文件
                            OnDownloadCancel(task);
                        }
                    }
                });

                dTask.DownloadFailed += new DownloadTask.DownloadFailedEventHandler(delegate(string error)
                {
                    // Failure is recorded only if the task was still Downloading; ResumeTask can
                    // later move Failed back to Wait.
                    if (task.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading, NewTask.DownloadTaskStatus.Failed) == true)
                    {
                        task.ErrorInfo = error;
                        OnDownloadFailed(task);
                    }
                    else
                    {
                        if (task.IsTargetDownloadStatus(NewTask.DownloadTaskStatus.Delete))
                        {
                            //删除临时文件
                            OnDownloadCancel(task);

                        }
                    }
                });

                // If Stop ran after the task was taken, it is not started, but its entry is still
                // removed below.
                if (mIsWorking == true)
                {
                    // The task can reach Pause between getNextTask and this point, for example
                    // through PauseTask; it is then reported as paused instead of being started.
                    if (task.IsNotTargetDownloadStatus(NewTask.DownloadTaskStatus.Pause))
                    {
                        //需要设置状态，防止下载线程未启动前被删除，不需要下载
                        task.SetDownloadStatus(NewTask.DownloadTaskStatus.Downloading);
                        // Join blocks this worker until the DownloadTask ends, so each worker runs
                        // one download at a time and at most two run at once.
                        dTask.Start();
                        dTask.Join();
                    }
                    //暂停状态处理
                    else
                    {
                        //设置状态为暂停状态
                        task.SetDownloadStatus(NewTask.DownloadTaskStatus.Pause);
                        OnDownloadPaused(task);
                    }
                }

                // The entry is removed only after the download has ended, so Stop, PauseTask and
                // RemoveTask can find the running DownloadTask until then.
                using (mTaskLock.WriteLock())
                {
                    if (mDownloadTaskDic.ContainsKey(task) == true)
                    {
                        mDownloadTaskDic.Remove(task);
                    }
                }
                // Cleared only after the entry is gone, so a re-queued copy of this task becomes
                // eligible again only at this point.
                task.IsDownloadingLock = false;
                dTask = null;
                // A short pause before polling the idle list again.
                Thread.Sleep(100);
            }

            // This block is reached when the worker leaves the loop, either because mIsWorking was
            // cleared or because it reached the empty-poll limit.
            using (mDownloadThreadLock.WriteLock())
            {
                if (isContinueDownload == false)
                {
                    mCurDownloadThreadCount--;
                }
                // Searches backwards and removes only the first entry with this thread's ID.
                for (int index = mDownloadThreadList.Count - 1; index >= 0; index--)
                {
                    if (mDownloadThreadList[index].ManagedThreadId == curThreadId)
                    {
                        mDownloadThreadList.RemoveAt(index);
                        break;
                    }
                }
            }
        }

        #endregion

        #region IDownloadFilesManager 成员

        /// <summary>
        /// 开始下载服务
        /// </summary>
        public void Start()
        {
            // The check and the set happen together under the lock, so a second Start while
            // running returns without doing anything.
            using (mIsWorkingLock.WriteLock())
            {
                if (mIsWorking == true)
                    return;
                mIsWorking = true;
            }

            // Restarting clears the registry and the idle list, but not the running dictionary. No
            // worker threads start here; AddTask and ResumeTask start them.
            mIsCanTriggerStatusChanged = true;
            mAllTaskList.Clear();
            mIdleTaskList.Clear();

            // The timer is created only when missing; Stop disposes it and sets the field to null,
            // so the next Start creates a fresh one.
            if (mStatusChangedTimer == null)
            {
                mStatusChangedTimer = new System.Timers.Timer();
                mStatusChangedTimer.Elapsed += mStatusChangedTimer_Elapsed;
                mStatusChangedTimer.Interval = STATUS_CHANGED_INERVAL_TIME;
                mStatusChangedTimer.Start();
            }
        }
        /// <summary>
        /// Raised for each new ID in AddTask, and also for replaced or re-reported tasks, so one ID
        /// can be announced more than once.
        /// </summary>
        public event EventHandler<TaskArgs> DownloadAddedTask;


        /// <summary>
        /// 添加下载任务后的需要等待事件
        /// </summary>
        public event EventHandler<TaskArgs> DownloadWaiting;

        /// <summary>
        /// 线程下载中事件
        /// </summary>
        public event EventHandler<TasksArgs> Downloading;
        /// <summary>
        /// 下载失败事件，如果调用ResumeTask方法可继续执行任务
        /// </summary>
        public event EventHandler<TaskArgs> DownloadFailed;

        /// <summary>
        /// 下载成功事件
        /// </summary>
        public event EventHandler<TaskArgs> DownloadSucceeded;

        /// <summary>
        /// 暂停事件
        /// </summary>
        public event EventHandler<TaskArgs> DownloadPaused;
        /// <summary>
        /// 下载取消事件
        /// </summary>
        public event EventHandler<TaskArgs> DownloadCancel;
        /// <summary>
        /// 下载服务暂停下载事件
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// 停止下载服务
        /// </summary>
        public void Stop()
        {
            // Clearing mIsWorking first makes each worker leave its loop after its current
            // download ends. Any exception here is caught and ignored, so Stop does not throw.
            try
            {
                using (mIsWorkingLock.WriteLock())
                {
                    if (mIsWorking == false)
                        return;
                    mIsWorking = false;
                }


                if (mStatusChangedTimer != null)
                {

                    mStatusChangedTimer.Elapsed -= mStatusChangedTimer_Elapsed;
                    mStatusChangedTimer.Dispose();
                    mStatusChangedTimer = null;
                }

                // Running DownloadTasks are stopped without changing task statuses, so the paused
                // handlers neither re-queue nor cancel these tasks.
                using (mTaskLock.ReadLock())
                {
                    //停止下载中的任务
                    foreach (KeyValuePair<NewTask, DownloadTask> keyValuePairs in mDownloadTaskDic)
                    {
                        keyValuePairs.Value.Stop();
                    }

                }
                // Stopped is raised right after the stop requests, possibly before the workers
                // have actually ended.
                OnStopped(new EventArgs());
            }
            catch (Exception)
            { }
        }

        #endregion

        #region OnEvent

        /// <summary>
        /// These raisers skip null tasks and run the handlers on whatever thread called them, which
        /// may be a worker, a thread-pool thread or the caller of a public method.
        /// </summary>
        protected void OnDownloadSucceeded(NewTask task)
        {
            if (DownloadSucceeded != null && task != null)
                DownloadSucceeded(this, new TaskArgs(task));
        }
        protected void OnDownloadFailed(NewTask task)
        {
            if (DownloadFailed != null && task != null)
                DownloadFailed(this, new TaskArgs(task));
        }
        protected void OnDownloadWaiting(NewTask task)
        {
            if (DownloadWaiting != null && task != null)
                DownloadWaiting(this, new TaskArgs(task));
        }

        protected void OnDownloading(List<NewTask> tasks)
        {
            if (Downloading != null && tasks != null)
                Downloading(this, new TasksArgs(tasks));
        }
        protected void OnDownloadPaused(NewTask task)
        {
            if (DownloadPaused != null && task != null)
                DownloadPaused(this, new TaskArgs(task));
        }
        /// <summary>
        /// Raised for a task in Delete whose download ended. When IsDeleteFile is set, the target
        /// file and both temp files are deleted on a thread-pool thread, so DownloadCancel may fire
        /// before the files are gone.
        /// </summary>
        protected void OnDownloadCancel(NewTask task)
        {
            if (task != null)
            {
                if (task.IsDeleteFile == true)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                    {
                        deleteFile(task.FilePath);
                        deleteFile(task.TempFilePos.TmpFileInfoPath);
                        deleteFile(task.TempFilePos.TmpFilePath);
                    }));
                }

                if (DownloadCancel != null)
                {
                    DownloadCancel(this, new TaskArgs(task));
                }
            }

        }

        /// <summary>
        /// Called only from Stop, after the stop requests to running downloads have been made.
        /// </summary>
        protected void OnStopped(EventArgs e)
        {
            if (Stopped != null)
            {
                Stopped(this, e);
            }
        }

        /// <summary>
        /// Skips a null task, like the other raisers, and is used only by AddTask.
        /// </summary>
        protected void OnDownloadAddedTask(NewTask task)
        {
            if (DownloadAddedTask != null && task != null)
            {
                DownloadAddedTask(this, new TaskArgs(task));
            }
        }

        #endregion

        #region 定时器事件

        /// <summary>
        /// 定时器时间处理，时间控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mStatusChangedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Re-arms the throttle for the batched Downloading event; the event is raised from a
            // timer thread.
            mIsCanTriggerStatusChanged = true;
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 检测文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="md5"></param>
        /// <returns></returns>
        bool checkFileMD5(string filePath, string md5)
        {
            // An empty path or an empty expected hash counts as no match, without reading the
            // file.
            if (string.IsNullOrEmpty(filePath) == true || string.IsNullOrEmpty(md5) == true)
                return false;
            string fileMd5 = MD5Helper.GetMd5OfFile(filePath);
            // A file whose hash comes back empty counts as missing; otherwise the hashes are
            // compared ignoring case.
            return string.IsNullOrEmpty(fileMd5) == false && fileMd5.Equals(md5, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        bool deleteFile(string filePath)
        {
            // A missing file counts as success. An exception is logged and gives false, but
            // OnDownloadCancel does not read the result.
            bool isSucceeded = false;
            try
            {
                if (File.Exists(filePath) == true)
                {
                    File.Delete(filePath);
                }
                isSucceeded = true;
            }
            catch (Exception ex)
            {
                isSucceeded = false;
                Logger.Logger.GetLogger(this).Error(@"删除文件时出错：" + filePath, ex);
            }
            return isSucceeded;
        }

        #endregion
    }
}
