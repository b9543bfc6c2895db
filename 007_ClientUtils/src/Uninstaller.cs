/*
 * Removes apps from one device, one package at a time, on a background worker owned by a single
 * process-wide instance. AddTask queues packages, skipping any package name already queued, and
 * starts the worker. The worker polls every 200 ms for the first WAITING task and asks the IMobile
 * from SetMobile to uninstall it. It raises Uninstalling, then UninstallSuccess or
 * UninstallFailed, and removes the task. When nothing waits or no device is set, the worker clears
 * the queue and ends; a later AddTask starts a new worker. All events are raised on the worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MobileUtil2;
using Tools;

namespace ClientUtils
{
    public class Uninstaller
    {
        public enum TaskStatus
        {
            UNINSTALLSUCCESS,
            UNINSTALLFAILED,
            WAITING,
            UNINSTALLING
        }

        private Thread mUninstallThread;
        private bool mIsWorking;
        private IMobile mMobile;

        public event EventHandler<UninstallTaskArgs> UninstallSuccess;
        public event EventHandler<UninstallTaskArgs> UninstallFailed;
        public event EventHandler<UninstallTaskArgs> Uninstalling;

        /// <summary>
        /// 卸载备份的保存目录
        /// </summary>
        public string StorePath { get; set; }

        private static Uninstaller sInstance;
        private static object sInstanceLock = new object();

        private Uninstaller() { }

        /// <summary>
        /// Lazily creates the single instance under a static lock.
        /// </summary>
        public static Uninstaller GetInstance()
        {
            lock (sInstanceLock)
            {
                if (sInstance == null)
                {
                    sInstance = new Uninstaller();
                }
            }

            return sInstance;
        }

        public void Start()
        {
            if (mUninstallThread == null && !mIsWorking)
            {
                mIsWorking = true;

                mUninstallThread = new Thread(uninstall);
                mUninstallThread.IsBackground = true;
                mUninstallThread.Start();
            }
        }

        private List<PackageTask> mPackageTaskList = new List<PackageTask>();
        private object mPackageTaskListLock = new object();
        /// <summary>
        /// Duplicates are checked against the queue as it grows, so a batch naming a package twice
        /// queues it once. A package that is already queued keeps its earlier task object and
        /// status.
        /// </summary>
        public void AddTask(List<PackageTask> packageTaskList)
        {
            lock (mPackageTaskListLock)
            {
                foreach (PackageTask task in packageTaskList)
                {
                    if (!mPackageTaskList.Exists(p =>
                        {
                            return p.PackageName == task.PackageName;
                        }))
                    {
                        mPackageTaskList.Add(task);
                    }
                }

                Start();
            }
        }

        private void uninstall()
        {
            while (mIsWorking)
            {
                Thread.Sleep(200);

                PackageTask task = getPackageTask();

                // SetMobile must be called before tasks are added. With no device, the worker
                // treats the queue as finished, clears it and exits without raising events.
                if (task == null || mMobile == null)
                {
                    // AddTask calls Start under this same lock. A batch added during shutdown is
                    // therefore either found by this recheck or, after the thread reference is
                    // cleared, starts a new worker.
                    lock (mPackageTaskListLock)
                    {
                        if (mMobile != null && getPackageTask() != null)
                        {
                            continue;
                        }

                        mIsWorking = false;

                        mPackageTaskList.Clear();

                        DestoryThread();
                    }

                    return;
                }

                // Marking the task UNINSTALLING stops getPackageTask from returning it again while
                // it is still in the list.
                task.TaskStatus = TaskStatus.UNINSTALLING;
                OnUninstalling(task);
                if (mMobile != null)
                {
                    if (mMobile.uninstall(task.PackageName))
                    {
                        task.TaskStatus = TaskStatus.UNINSTALLSUCCESS;
                        // The task is removed only after its event, so the count still includes
                        // it. With queue [a, b], a reports false and b then reports true.
                        OnUninstallSuccess(task, mPackageTaskList.Count == 1);
                    }
                    else
                    {
                        task.TaskStatus = TaskStatus.UNINSTALLFAILED;
                        OnUninstallFailed(task, mPackageTaskList.Count == 1);
                    }

                    lock (mPackageTaskListLock)
                    {
                        mPackageTaskList.Remove(task);
                    }
                }
            }
        }
        private void OnUninstalling(PackageTask task)
        {
            if (Uninstalling != null)
            {
                Uninstalling(this, new UninstallTaskArgs(task));
            }
        }
        private void OnUninstallSuccess(PackageTask task, bool isAllCompleted = false)
        {
            if (UninstallSuccess != null)
            {
                UninstallSuccess(this, new UninstallTaskArgs(task, isAllCompleted));
            }
        }
        private void OnUninstallFailed(PackageTask task, bool isAllCompleted = false)
        {
            if (UninstallFailed != null)
            {
                UninstallFailed(this, new UninstallTaskArgs(task, isAllCompleted));
            }
        }

        /// <summary>
        /// Returns the first WAITING task in queue order, or null if there is none.
        /// </summary>
        private PackageTask getPackageTask()
        {
            PackageTask task = null;

            lock (mPackageTaskListLock)
            {
                foreach (PackageTask t in mPackageTaskList)
                {
                    if (t.TaskStatus == TaskStatus.WAITING)
                    {
                        task = t;
                        break;
                    }
                }
            }

            return task;
        }

        /// <summary>
        /// The worker reads the device on its next pass; a null device makes it clear the queue and
        /// stop.
        /// </summary>
        public void SetMobile(IMobile mobile)
        {
            mMobile = mobile;
        }

        /// <summary>
        /// Only drops the thread reference so that Start can create a new worker; it does not end a
        /// running loop.
        /// </summary>
        public void DestoryThread()
        {
            mUninstallThread = null;
        }
    }
}
