/*
 * Queues upload tasks by id and runs them one at a time on a single thread-pool loop, which polls
 * every second for a task waiting to start, retry, resume or resolve a conflict. The public
 * methods only change a task's status under mLock. The loop reads those statuses and calls the
 * matching task method, and that call runs the upload synchronously on the loop's thread. Starting
 * a task wires a fresh FileUploadExecutor whose events update the task's status and forward to
 * task.CallBack. A 500 ms timer re-arms a flag so progress is forwarded at most once per tick.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FileManager
{
    public class FileUploadManager
    {
        /// <summary>
        /// Written by the timer thread and read and cleared by the upload thread, hence volatile.
        /// </summary>
        private volatile bool mIsCanTriggerProgress;//是否能触发进度
        private Dictionary<string, FileUploadTask> mFileUploadTaskDict;
        protected System.Threading.Timer mProgressTimer;//进度定时器
        private volatile bool mIsWorking;//是否在工作
        /// <summary>
        /// The generation lets Start follow Stop safely: an old loop that wakes after a new Start
        /// sees a newer generation and exits, so only one loop keeps polling.
        /// </summary>
        private volatile int mWorkerGeneration;//工作线程代数

        /// <summary>
        /// 链接状态
        /// </summary>
        public bool IsConnected { get; set; }

        private object mLock = new object();

        /// <summary>
        /// 构造器
        /// </summary>
        public FileUploadManager()
        {
            // The single-argument Timer never fires until Start gives it a schedule through
            // Change.
            mProgressTimer = new Timer(ProgressTimerCallback);
            mFileUploadTaskDict = new Dictionary<string, FileUploadTask>();
        }

        /// <summary>
        /// 对文件进行排队，用线程启动文件上传
        /// </summary>
        public void Start()
        {
            // A second Start while the loop is running returns without doing anything.
            if(mIsWorking)
            {
                return;
            }
            mIsWorking = true;
            int generation = ++mWorkerGeneration;
            // Progress may be forwarded immediately; the timer then fires at once and every 500 ms
            // to allow it again.
            mIsCanTriggerProgress = true;
            //进度定时器
            mProgressTimer.Change(0, 500);

            ThreadPool.QueueUserWorkItem((o) =>
            {
                while(mIsWorking && generation == mWorkerGeneration)
                {
                    FileUploadTask task = null;
                    // Only the lookup holds the lock; the task method runs outside it, so Add,
                    // Remove, Retry and the others can proceed during an upload.
                    lock(mLock)
                    {
                        //从任务列表中优先读取第一个启动的任务，（Init、Retry、Resume）
                        task = mFileUploadTaskDict.Values.Where((s) => {
                            return (s.TaskStatusMode == FileUploadTask.TaskStatus.Init || s.TaskStatusMode == FileUploadTask.TaskStatus.Retry || s.TaskStatusMode == FileUploadTask.TaskStatus.Resume
                                || s.TaskStatusMode == FileUploadTask.TaskStatus.SolveFileConflict);
                        }).FirstOrDefault();
                    }
                    // The task call blocks until its upload pass ends, which is what limits
                    // uploading to one task at a time; a one-second sleep follows each poll.
                    if (task != null)//如果任务存在
                    {
                        if(task.TaskStatusMode == FileUploadTask.TaskStatus.Resume)//继续任务
                        {
                            task.Resume();
                        }
                        else if(task.TaskStatusMode == FileUploadTask.TaskStatus.Retry)
                        {
                            task.Retry();
                        }
                        else if(task.TaskStatusMode == FileUploadTask.TaskStatus.SolveFileConflict)
                        {
                            task.SolveFileConflict();
                        }
                        else//开始下一个任务
                        {
                            // An Init task gets a new executor here; Retry, Resume and
                            // SolveFileConflict reuse the executor from its first start.
                            MoveNext(task);
                        }
                    }
                    Thread.Sleep(1000);
                }
            });
        }

        /// <summary>
        /// 任务排队的方法
        /// </summary>
        /// <param name="task"></param>
        private void MoveNext(FileUploadTask task)
        {
            //对导入事件进行回调
            FileUploadExecutor executor = new FileUploadExecutor();
            //导入进度回调
            executor.FileUploadProgress += (s, e) => {
                // Progress reaches CallBack only while the flag is set, and forwarding clears it.
                // With 8 KB chunks, many events fall between timer ticks, but at most one per tick
                // is forwarded.
                if(mIsCanTriggerProgress)
                {
                    task.TaskStatusMode = FileUploadTask.TaskStatus.Uploading;
                    task.CallBack(task.TaskStatusMode, e);
                    mIsCanTriggerProgress = false;
                }
            };
            //导入成功回调
            executor.FileUploadSucceeded += (s, e) => 
            {
                // Executor events are per file, so the task's status reflects the latest file
                // event until the finished event replaces it with UploadFinished.
                task.TaskStatusMode = FileUploadTask.TaskStatus.Succeeded;
                task.CallBack(task.TaskStatusMode, e);
            };
            //导入失败回调
            executor.FileUploadFailed += (s, e) => 
            {
                task.TaskStatusMode = FileUploadTask.TaskStatus.Failed;
                task.CallBack(task.TaskStatusMode, e);
            };
            //导入取消回调
            executor.FileUploadCancel += (s, e) => 
            {
                task.TaskStatusMode = FileUploadTask.TaskStatus.UploadCancel;
                task.CallBack(task.TaskStatusMode, e);
            };
            executor.FileUploadConflicted += (s, e) =>
            {
                // FileConflict stays in place until SolveFileConflict changes the status to one
                // the loop picks up.
                task.TaskStatusMode = FileUploadTask.TaskStatus.FileConflict;
                task.CallBack(task.TaskStatusMode, e);
            };
            executor.FileUploadFinished += (sender, e) =>
                {
                    task.TaskStatusMode = FileUploadTask.TaskStatus.UploadFinished;
                    // The finished callback receives null args, so CallBack must allow null for
                    // this status.
                    task.CallBack(task.TaskStatusMode, null);
                };
            // The executor is attached before Execute starts so Remove can set IsCancel while the
            // upload is running.
            task.Executor = executor;
            task.Execute();
        }

        /// <summary>
        /// 添加队列任务
        /// </summary>
        /// <param name="task">文件任务</param>
        public void Add(FileUploadTask task)
        {
            Logger.Logger.GetLogger(this).Info("begin 添加任务：" + task.Id);
            lock (mLock)
            {
                // A duplicate id is ignored, and the first task added under that id is kept.
                if (!mFileUploadTaskDict.ContainsKey(task.Id))
                {
                    mFileUploadTaskDict.Add(task.Id, task);
                }
            }
            Logger.Logger.GetLogger(this).Info("end 添加任务：" + task.Id);
        }

        /// <summary>
        /// 移除任务
        /// </summary>
        /// <param name="taskId">任务ID</param>
        /// <returns>移除成功返回True，失败返回False</returns>
        public bool Remove(string taskId)
        {
            Logger.Logger.GetLogger(this).Info("begin 移除任务：" + taskId);
            lock (mLock)
            {
                if (mFileUploadTaskDict.ContainsKey(taskId))
                {
                    //true 可以做取消操作
                    FileUploadTask task;
                    if (mFileUploadTaskDict.TryGetValue(taskId, out task))
                    {
                        // Remove marks the task cancelled and sets IsCancel, so the executor stops
                        // at the next chunk or file. It drops the entry at once and returns before
                        // the end log; false means the id was not found.
                        task.TaskStatusMode = FileUploadTask.TaskStatus.UploadCancel;
                        // A task queued but never started has no executor yet.
                        if (task.Executor != null)
                        {
                            task.Executor.IsCancel = true;
                        }
                    }
                    return mFileUploadTaskDict.Remove(taskId);//map的移除
                }
            }
            Logger.Logger.GetLogger(this).Info("end 移除任务：" + taskId);
            return false;
        }

        /// <summary>
        /// 重试上传文件
        /// </summary>
        /// <param name="taskId">任务ID</param>
        public void Retry(string taskId)
        {
            Logger.Logger.GetLogger(this).Info("begin 重试任务：" + taskId);
            lock (mLock)
            {
                FileUploadTask task;
                if (mFileUploadTaskDict.TryGetValue(taskId, out task))
                {
                    // Retry only changes the status under the lock; the polling loop acts on it at
                    // its next pass.
                    task.TaskStatusMode = FileUploadTask.TaskStatus.Retry;
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("重试时拿任务失败：" + taskId);
                }
            }
            Logger.Logger.GetLogger(this).Info("end 重试任务：" + taskId);
        }

        /// <summary>
        /// 跳过上传文件
        /// </summary>
        /// <param name="taskId">任务ID</param>
        public void Resume(string taskId)
        {
            Logger.Logger.GetLogger(this).Info("begin 跳过任务：" + taskId);
            lock (mLock)
            {
                FileUploadTask task;
                if (mFileUploadTaskDict.TryGetValue(taskId, out task))
                {
                    // The Resume status makes the loop call task.Resume, which continues with
                    // files still in their initial state.
                    task.TaskStatusMode = FileUploadTask.TaskStatus.Resume;
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("跳过上传文件时拿任务失败：" + taskId);
                }
            }
            Logger.Logger.GetLogger(this).Info("end 跳过任务：" + taskId);
        }

        /// <summary>
        /// 解决文件冲突
        /// </summary>
        /// <param name="taskId">任务ID</param>
        /// <param name="operateMode">操作方式</param>
        public void SolveFileConflict(string taskId, FileConflictOperate operateMode, bool isAllUse)
        {
            lock(mLock)
            {
                FileUploadTask task;
                if(mFileUploadTaskDict.TryGetValue(taskId, out task))
                {
                    task.TaskStatusMode = FileUploadTask.TaskStatus.SolveFileConflict;
                    // The chosen operation and isAllUse are handed to the task to store before the
                    // loop resends the batch.
                    task.SetCurSolveFileConflictMode(operateMode, isAllUse);
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("解决上传文件冲突时，拿任务失败：" + taskId);
                }
            }
        }

        /// <summary>
        /// 上传停止
        /// </summary>
        public void Stop()
        {
            // Stop ends the loop after its current pass, halts the timer and clears all tasks. It
            // does not set IsCancel on executors, so an upload already under way runs to its end.
            mIsWorking = false;
            mProgressTimer.Change(Timeout.Infinite, Timeout.Infinite);
            lock(mLock)
            {
                mFileUploadTaskDict.Clear();
            }
        }

        #region 进度方法
        /// <summary>
        /// 进度方法
        /// </summary>
        /// <param name="obj">回调函数</param>
        private void ProgressTimerCallback(object obj)
        {
            // Runs on a timer thread every 500 ms to re-open the progress gate.
            mIsCanTriggerProgress = true;
        }
        #endregion
          
    }
}
