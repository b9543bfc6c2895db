using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MobileUtil2;
using Tools;

namespace InstallerManagerUtils
{
    /// <summary>
    /// 推送器的创建入口（DynamicFactory.CreatePushManager 按名绑定）
    /// </summary>
    public static class InstallerManagerUtil
    {
        public static IPushManager CreatePushManager(Func<bool> isCanPushCallback)
        {
            return new PushManager(isCanPushCallback);
        }
    }

    /// <summary>
    /// 推送器：把安卓应用按加入顺序推送到手机的临时目录，安装器随后从那里安装。
    /// isCanPushCallback 不为空时，每次推送前先问它是否可以推送，不可以则稍后再问。
    /// 推送线程在有任务时运行，StopPush 停下它（队列保留，下次加入任务或设置手机时继续）。
    /// </summary>
    public class PushManager : IPushManager
    {
        private const string PATH_IN_MOBILE = "/data/local/tmp/";

        private readonly object mLock = new object();
        private readonly List<NewTask> mTaskList = new List<NewTask>();
        private readonly Func<bool> mIsCanPushCallback;
        private volatile IMobile mMobile;
        private volatile bool mIsWorking;
        private Thread mPushThread;

        public event EventHandler<TaskArgs> PushWaiting;
        public event EventHandler<TaskArgs> WillPush;
        public event EventHandler<TaskArgs> Pushing;
        public event EventHandler<TaskArgs> PushSucceeded;
        public event EventHandler<TaskArgs> PushFailed;

        public PushManager(Func<bool> isCanPushCallback)
        {
            mIsCanPushCallback = isCanPushCallback;
        }

        /// <summary>
        /// 推送到手机上的路径（安装器从这里安装）
        /// </summary>
        internal static string GetPathInMobile(string filePath)
        {
            return PATH_IN_MOBILE + Path.GetFileName(filePath);
        }

        public void SetMobile(IMobile mobile)
        {
            mMobile = mobile;
            startPush();
        }

        public void AddTask(NewTask task)
        {
            lock (mLock)
            {
                mTaskList.RemoveAll(t => t.ID.Equals(task.ID, StringComparison.OrdinalIgnoreCase));
                task.PushStatus = NewTask.PushTaskStatus.NONE_PUSH;
                mTaskList.Add(task);
            }
            OnEvent(PushWaiting, task);
            startPush();
        }

        public void RemoveTask(string taskId)
        {
            lock (mLock)
            {
                mTaskList.RemoveAll(t => t.ID.Equals(taskId, StringComparison.OrdinalIgnoreCase));
            }
        }

        public void ClearAllTask()
        {
            lock (mLock)
            {
                mTaskList.Clear();
            }
        }

        public void StopPush()
        {
            Thread thread;
            lock (mLock)
            {
                mIsWorking = false;
                thread = mPushThread;
                mPushThread = null;
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(5000);
            }
        }

        private void startPush()
        {
            lock (mLock)
            {
                if (mIsWorking || mTaskList.Count == 0)
                {
                    return;
                }
                mIsWorking = true;
                mPushThread = new Thread(push);
                mPushThread.IsBackground = true;
                mPushThread.Start();
            }
        }

        private void push()
        {
            while (mIsWorking)
            {
                NewTask task = null;
                Mobile mobile = mMobile as Mobile;
                lock (mLock)
                {
                    if (mTaskList.Count == 0)
                    {
                        mIsWorking = false;
                        mPushThread = null;
                        return;
                    }
                    if (mobile != null && (mIsCanPushCallback == null || mIsCanPushCallback()))
                    {
                        task = mTaskList.Find(t => !t.IsDelayTask);
                    }
                }
                if (task == null)
                {
                    Thread.Sleep(500);
                    continue;
                }

                OnEvent(WillPush, task);
                task.PushStatus = NewTask.PushTaskStatus.PUSHING;
                task.PushProgres = "0";
                OnEvent(Pushing, task);
                bool isSucceeded = false;
                try
                {
                    isSucceeded = mobile.push(task.FilePath, GetPathInMobile(task.FilePath), progress =>
                    {
                        task.PushProgres = progress;
                        OnEvent(Pushing, task);
                    });
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error("推送出错：" + task.FilePath, e);
                }
                lock (mLock)
                {
                    mTaskList.Remove(task);
                }
                if (isSucceeded)
                {
                    task.PushStatus = NewTask.PushTaskStatus.SUCCEEDED;
                    OnEvent(PushSucceeded, task);
                }
                else
                {
                    task.PushStatus = NewTask.PushTaskStatus.NONE_PUSH;
                    OnEvent(PushFailed, task);
                }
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
