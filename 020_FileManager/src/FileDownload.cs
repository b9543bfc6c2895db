/*
 * Wraps a DownloadFilesManager that is created and started in the constructor. It re-raises that
 * manager's succeeded, failed and progress events with itself as sender, then invokes each
 * affected task's CallBackTask. Added tasks are forced to start from scratch by clearing
 * IsUsedBreakpoint before they are queued, and cancelling clears the manager's task list before
 * raising DownloadCancel. Two static FileIsExists overloads check a file on disk. They resolve a
 * relative folder against the parent of the application base directory and compare either an MD5
 * value or a byte length.
 */
using System;
using Tools;
using System.IO;
using TaskManagerUtils;

namespace FileManager
{
    /// <summary>
    /// 文件下载中心
    /// </summary>
    public class FileDownload
    {
        private DownloadFilesManager mDownloadFilesManager;

        public event EventHandler<TaskArgs> DownloadSucceeded;
        public event EventHandler<TaskArgs> DownloadFailed;
        public event EventHandler<TasksArgs> Downloading;
        /// <summary>
        /// 取消所有下载任务成功事件
        /// </summary>
        public event EventHandler<EventArgs> DownloadCancel;

        /// <summary>
        /// 文件下载中心 构造函数
        /// 实例化下载管理工具DownloadFilesManager并启动下载器
        /// </summary>
        public FileDownload()
        {
            mDownloadFilesManager = new DownloadFilesManager();
            mDownloadFilesManager.DownloadSucceeded += mDownloadFilesManager_DownloadSucceeded;
            mDownloadFilesManager.DownloadFailed += mDownloadFilesManager_DownloadFailed;
            mDownloadFilesManager.Downloading += mDownloadFilesManager_Downloading;
            // Start is called only after all three handlers are attached, so events the manager
            // raises once it is running reach this class.
            mDownloadFilesManager.Start();
        }

        /// <summary>
        /// 添加一个任务，并且设置不使用断点，所有任务都是新任务
        /// </summary>
        /// <param name="task"></param>
        public void AddTask(NewTask task)
        {
            // Forcing IsUsedBreakpoint to false before queuing makes every added task download as
            // new, whatever the caller set on it.
            task.IsUsedBreakpoint = false;
            mDownloadFilesManager.AddTask(task, true);
        }

        /// <summary>
        /// 取消所有下载任务
        /// </summary>
        public void CancelAllTask()
        {
            mDownloadFilesManager.ClearAllTaskList();
            //如果取消所有下载任务成功，触发DownloadCancel事件
            if (DownloadCancel != null)
            {
                // DownloadCancel is raised right after ClearAllTaskList returns, with an empty
                // EventArgs and no information about which tasks were removed.
                DownloadCancel(this, new EventArgs());
            }
        }

        /// <summary>
        /// 任务下载成功事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">事件参数 任务类型为NewTask</param>
        void mDownloadFilesManager_DownloadSucceeded(object sender, TaskArgs e)
        {
            if (DownloadSucceeded != null)
            {
                // Subscribers of DownloadSucceeded run before the task's own callback, and both
                // receive the same TaskArgs instance.
                DownloadSucceeded(this, e);
            }
            if (e.Task.CallBackTask != null)//回调函数
            {
                e.Task.CallBackTask(e.Task);
            }
        }

        /// <summary>
        /// 任务下载失败事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">事件参数 任务类型为NewTask</param>
        void mDownloadFilesManager_DownloadFailed(object sender, TaskArgs e)
        {
            if (DownloadFailed != null)
            {
                DownloadFailed(this, e);
            }
            // The same CallBackTask is used for failure as for success, so the callback has to
            // inspect the task itself to tell the two apart.
            if (e.Task.CallBackTask != null)//回调函数
            {
                e.Task.CallBackTask(e.Task);
            }
        }

        /// <summary>
        /// 任务下载中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">事件参数 任务类型为NewTask</param>
        void mDownloadFilesManager_Downloading(object sender, TasksArgs e)
        {
            if (Downloading != null)
            {
                Downloading(this, e);
            }
            // The aggregate Downloading event fires first, then every task in the progress batch
            // that has a callback gets its own call.
            foreach (NewTask t in e.Tasks)
            {
                if (t.CallBackTask != null)
                {
                    t.CallBackTask(t);
                }
            }
        }

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="path">文件保存路径，字符串最后不带“/”</param>
        /// <param name="fileName">文件名称</param>
        /// <param name="md5">文件md5值，传入则判断文件是否存在且md5相同，否则只判断文件文件是否存在</param>
        /// <returns>true：md5相同；false：文件不存在 或 md5不相同；</returns>
        public static bool FileIsExists(string path,string fileName,string md5 = null)
        {
            string filePath = string.Empty;
            // A rooted path is used unchanged. A relative one loses a single trailing slash or
            // backslash and is joined to the parent of the base directory. For example, base
            // "C:\App\bin\" and path "data/" give "C:\App\data".
            if (!Path.IsPathRooted(path))
            {
                if (path.EndsWith("\\") || path.EndsWith("/"))
                {
                    path = path.Substring(0, path.Length - 1);
                }
                path = Path.Combine(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, path);
            }
            filePath = Path.Combine(path, fileName);
            if (md5 != null)
            {
                // With md5 given, the result comes only from the hash comparison. Whatever
                // MD5Helper returns for the file, a null or empty hash yields false, and the match
                // is exact, case-sensitive string equality.
                string md5Src = MD5Helper.GetMd5OfFile(filePath);
                return !string.IsNullOrEmpty(md5Src) && md5Src == md5;
            }
            else
            {
                return File.Exists(filePath);
            }
        }

        /// <summary>
        /// 检查文件是否存在且大小为 size（size 为 0 时只判断是否存在）
        /// </summary>
        public static bool FileIsExists(string path, string fileName, long size)
        {
            // Here a trailing separator on a relative path is kept as is before joining;
            // Path.Combine still accepts it.
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, path);
            }
            FileInfo file = new FileInfo(Path.Combine(path, fileName));
            // A size of 0 checks existence only; otherwise the length must match exactly, so size
            // 1024 rejects a 1023-byte file.
            return file.Exists && (size == 0 || file.Length == size);
        }
    }
}
