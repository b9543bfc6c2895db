/*
 * Keeps one process-wide list of tasks, reached through GetInstance, where AddTask, GetAllTaskList
 * and ClearAllTask each go through a single reader-writer lock around that list.
 */
using System;
using System.Collections.Generic;
using Tools;

namespace SolidTaskUtils
{
    class SilentTaskInfoManager
    {
        static object sInstanceLock = new object();
        SilentTaskInfoManager()
        {
        }
        public void AddTask(NewTask task)
        {
            using (mDownloadedTaskListLock.WriteLock())
            {
                // Keeps the first task seen for an ID, compared ordinally ignoring case, so a
                // later task with the same ID is dropped rather than swapped in.
                if (mDownloadedTaskList.Find(delegate (NewTask tmpTask) { return task.ID.Equals(tmpTask.ID, StringComparison.OrdinalIgnoreCase); }) == null)
                {
                    mDownloadedTaskList.Add(task);
                }
            }
        }
        public List<NewTask> GetAllTaskList()
        {
            List<NewTask> result = new List<NewTask>();
            // The copy is taken under the read lock so callers can iterate it while other threads
            // add or clear, though the task objects in it are the shared ones.
            using (mDownloadedTaskListLock.ReadLock())
            {
                foreach (var item in mDownloadedTaskList)
                {
                    result.Add(item);
                }
            }
            return result;
        }
        public void ClearAllTask()
        {
            using (mDownloadedTaskListLock.WriteLock())
            {
                mDownloadedTaskList.Clear();
            }
        }

        static SilentTaskInfoManager sInstance;
        List<NewTask> mDownloadedTaskList = new List<NewTask>();
        ReaderWriterObjectLocker mDownloadedTaskListLock = new ReaderWriterObjectLocker();
        public static SilentTaskInfoManager GetInstance()
        {
            // Double-checked: the outer test skips the lock once the instance exists, and the
            // inner test stops two threads that both saw null from each building one.
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new SilentTaskInfoManager();
                    }
                }
            }
            return sInstance;
        }
    }
}
