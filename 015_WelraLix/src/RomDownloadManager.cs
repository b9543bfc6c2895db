/*
 * Manages firmware downloads and the persisted list of finished ones. Active RomDownloadTask
 * objects live in _tasks and save into VelrinixSetting's FirmwareSavePath. Start, pause, resume
 * and cancel calls find a task by ID and change its RomDownloadStauts. A Windows Forms timer
 * reports the downloading tasks every second through RomDownloadProgress, and task events report
 * pauses and completions. Completed downloads move from _tasks into _downloadedRoms, an in-memory
 * copy of an XML file in the same folder, which GetDownloadedRoms loads once and
 * SaveDownloadedRoms rewrites whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace WelraLix
{
    /// <summary>
    /// 固件下载管理类
    /// </summary>
    public class RomDownloadManager
    {
        private List<RomDownloadTask> _tasks = new List<RomDownloadTask>();
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that runs its message loop, so ticks
        /// arrive only while that loop is pumping.
        /// </summary>
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private VelrinixSetting _setting;
        /// <summary>
        /// The list is stored in the firmware folder; the load happens once, so changing
        /// FirmwareSavePath afterwards affects only where later saves go.
        /// </summary>
        private readonly string _downloadedListFileName = "downloaded_roms.xml";
        /// <summary>
        /// _fileLock guards the file for both reading and writing; _saveLock also serialises whole
        /// saves and is only taken before _fileLock.
        /// </summary>
        private object _fileLock = new object();
        /// <summary>
        /// Null until GetDownloadedRoms first runs; after that it is the only copy consulted, and
        /// the XML file is not reread.
        /// </summary>
        private List<RomDownloadInfo> _downloadedRoms;
        private object _saveLock = new object();

        /// <summary>
        /// 下载进度事件
        /// </summary>
        public event Action<List<RomDownloadInfo>> RomDownloadProgress;

        /// <summary>
        /// 构造方法，启动进度刷新定时器
        /// </summary>
        public RomDownloadManager()
        {
            _setting = VelrinixSetting.GetInstance();
            // Interval is in milliseconds, so 1000 gives at most one progress report per second.
            _timer.Interval = 1000;
            _timer.Enabled = true;
            _timer.Tick += new EventHandler(OnTimerTick);
            _timer.Start();
        }

        /// <summary>
        /// 开始下载固件
        /// </summary>
        /// <param name="romDownloadInfo"></param>
        /// <returns></returns>
        public bool StartDownload(RomDownloadInfo romDownloadInfo)
        {
            // An ID already in _tasks is treated as a resume: ReDownload decides the result and no
            // second task is created.
            foreach (RomDownloadTask task in _tasks)
            {
                if (task.ID == romDownloadInfo.ID)
                {
                    return ReDownload(romDownloadInfo.ID);
                }
            }
            // FirmwareSavePath throws if no path has been set, so SetFirmwareSavePath must be
            // called before the first new download.
            string savePath = _setting.FirmwareSavePath;
            RomDownloadTask newTask = new RomDownloadTask(romDownloadInfo, savePath);
            _tasks.Add(newTask);
            newTask.RomDownloadTaskStopped += new EventHandler(OnTaskStopped);
            newTask.RomDownloadFinish += new Action<object, string, bool, string>(OnTaskFinishedOrPaused);
            newTask.RomDownloadPaused += new Action<object, string, bool, string>(OnTaskFinishedOrPaused);
            // If the task fails to start, its status is left unchanged, yet the method still
            // returns true because the task was added.
            if (newTask.StartDownload())
            {
                newTask.RomDownloadStauts = RomDownloadStauts.Downloading;
            }
            return true;
        }

        /// <summary>
        /// 重新下载
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ReDownload(string id)
        {
            // Returns true whenever the ID is found, whether or not a restart happened; a task
            // already Downloading is not restarted.
            bool result = false;
            foreach (RomDownloadTask task in _tasks)
            {
                if (task.ID == id)
                {
                    if (task.RomDownloadStauts != RomDownloadStauts.Downloading && task.StartDownload())
                    {
                        task.RomDownloadStauts = RomDownloadStauts.Downloading;
                    }
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 暂停下载
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool StopDownload(string id)
        {
            bool result = false;
            foreach (RomDownloadTask task in _tasks)
            {
                if (task.ID == id)
                {
                    // A paused task stays in _tasks as WaitingDownload so it can be resumed; a
                    // task that is not downloading is left alone but still yields true.
                    if (task.RomDownloadStauts == RomDownloadStauts.Downloading && task.StopDownload())
                    {
                        task.RomDownloadStauts = RomDownloadStauts.WaitingDownload;
                    }
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CancelDownload(string id)
        {
            bool result = false;
            RomDownloadTask found = null;
            foreach (RomDownloadTask task in _tasks)
            {
                if (task.ID == id)
                {
                    found = task;
                    break;
                }
            }
            if (found != null)
            {
                // Only a running task needs StopDownload; the task is then dropped from _tasks
                // without RomDownloadProgress being raised here.
                if (found.RomDownloadStauts == RomDownloadStauts.Downloading)
                {
                    found.StopDownload();
                }
                _tasks.Remove(found);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 获取已下载的固件列表
        /// </summary>
        /// <returns></returns>
        public List<RomDownloadInfo> GetDownloadedRoms()
        {
            // The cache is created before the file check, so a missing file yields an empty list
            // that later calls reuse without looking at the disk again.
            if (_downloadedRoms == null)
            {
                string filePath = Path.Combine(_setting.FirmwareSavePath, _downloadedListFileName);
                _downloadedRoms = new List<RomDownloadInfo>();
                if (!File.Exists(filePath))
                {
                    return _downloadedRoms;
                }
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<RomDownloadInfo>));
                    List<RomDownloadInfo> savedRoms;
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // Prohibiting DTDs and clearing the resolver stops the reader from processing
                    // DTD declarations or fetching external resources while parsing.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    lock (_fileLock)
                    {
                        using (StreamReader reader = new StreamReader(filePath))
                        using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                        {
                            savedRoms = (List<RomDownloadInfo>)serializer.Deserialize(xmlReader);
                        }
                    }
                    // Entries whose firmware file no longer exists are left out of the cache,
                    // though the XML file keeps them until the next save.
                    foreach (RomDownloadInfo rom in savedRoms)
                    {
                        if (File.Exists(rom.Path))
                        {
                            _downloadedRoms.Add(rom);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On a read or parse error the error is logged and the list keeps whatever was
                    // collected, usually nothing; no exception reaches the caller.
                    Logger.Logger.GetLogger(this).Error("读取已下载固件列表失败", ex);
                }
            }
            return _downloadedRoms;
        }

        /// <summary>
        /// 保存已下载的固件列表
        /// </summary>
        /// <param name="romDownloadInfoList"></param>
        private void SaveDownloadedRoms(List<RomDownloadInfo> romDownloadInfoList)
        {
            // Lock order is _saveLock then _fileLock, and reading takes only _fileLock.
            lock (_saveLock)
            {
                string filePath = Path.Combine(_setting.FirmwareSavePath, _downloadedListFileName);
                XmlSerializer serializer = new XmlSerializer(typeof(List<RomDownloadInfo>));
                lock (_fileLock)
                {
                    // StreamWriter overwrites any existing file, so the saved XML holds exactly
                    // the list passed in.
                    using (StreamWriter writer = new StreamWriter(filePath))
                    {
                        serializer.Serialize(writer, romDownloadInfoList);
                    }
                }
            }
        }

        /// <summary>
        /// 删除已下载的固件
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool DeleteDownloadedRoms(List<string> ids)
        {
            // Loading the cache first lets entries saved in earlier sessions be deleted too.
            _downloadedRoms = GetDownloadedRoms();
            foreach (string id in ids)
            {
                for (int i = 0; i < _downloadedRoms.Count; i++)
                {
                    RomDownloadInfo rom = _downloadedRoms[i];
                    // A matching entry has its firmware file deleted if present and is removed
                    // from the cache; the list is saved once after all IDs, and the method returns
                    // true.
                    if (id == rom.ID)
                    {
                        if (File.Exists(rom.Path))
                        {
                            File.Delete(rom.Path);
                        }
                        _downloadedRoms.Remove(rom);
                    }
                }
            }
            SaveDownloadedRoms(_downloadedRoms);
            return true;
        }

        private void OnTaskFinishedOrPaused(object sender, string id, bool isFinished, string message)
        {
            // Finished downloads are recorded and removed from _tasks even without a subscriber.
            {
                // infos snapshots every task, including the one that just finished, before it is
                // removed, so the final report still contains it.
                List<RomDownloadInfo> infos = new List<RomDownloadInfo>();
                RomDownloadTask finishedTask = null;
                foreach (RomDownloadTask task in _tasks)
                {
                    infos.Add(task);
                    if (task.ID == id)
                    {
                        finishedTask = task;
                    }
                }
                // Pauses skip this block and only trigger the report below; a finished task whose
                // file is missing returns early, so it is neither recorded nor reported and stays
                // in _tasks.
                if (finishedTask != null && isFinished)
                {
                    if (!File.Exists(finishedTask.Path))
                    {
                        return;
                    }
                    RomDownloadInfo info = new RomDownloadInfo()
                    {
                        ID = finishedTask.ID,
                        FileName = finishedTask.FileName,
                        MD5 = finishedTask.MD5,
                        Size = finishedTask.Size,
                        Url = finishedTask.Url,
                        Icon = finishedTask.Icon,
                        PackageName = finishedTask.PackageName,
                        StateDate = finishedTask.StateDate,
                        ModelName = finishedTask.ModelName,
                        AndroidVersion = finishedTask.AndroidVersion,
                        Path = finishedTask.Path
                    };
                    _downloadedRoms = GetDownloadedRoms();
                    if (_downloadedRoms != null)
                    {
                        bool exists = false;
                        // Finishing again with an ID already in the list only updates that entry's
                        // Path instead of adding a duplicate.
                        foreach (RomDownloadInfo rom in _downloadedRoms)
                        {
                            if (rom.ID == info.ID)
                            {
                                rom.Path = info.Path;
                                exists = true;
                            }
                        }
                        if (!exists)
                        {
                            _downloadedRoms.Add(info);
                        }
                        SaveDownloadedRoms(_downloadedRoms);
                    }
                    // Removal happens after the save, and from then on the timer no longer reports
                    // this task.
                    _tasks.Remove(finishedTask);
                }
                if (RomDownloadProgress != null)
                {
                    RomDownloadProgress(infos);
                }
            }
        }

        private void OnTaskStopped(object sender, EventArgs e)
        {
            if (RomDownloadProgress != null)
            {
                // The status reset runs only when RomDownloadProgress has a subscriber; the cast
                // throws unless sender is a RomDownloadTask.
                RomDownloadTask stoppedTask = (RomDownloadTask)sender;
                foreach (RomDownloadTask task in _tasks)
                {
                    if (task.ID == stoppedTask.ID)
                    {
                        task.RomDownloadStauts = RomDownloadStauts.WaitingDownload;
                    }
                }
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Example: with three tasks of which one is Downloading, subscribers get a one-item
            // list; with none downloading, no event is raised on that tick.
            if (RomDownloadProgress != null && _tasks.Count > 0)
            {
                List<RomDownloadInfo> downloading = new List<RomDownloadInfo>();
                foreach (RomDownloadTask task in _tasks)
                {
                    if (task.RomDownloadStauts == RomDownloadStauts.Downloading)
                    {
                        downloading.Add(task);
                    }
                }
                if (downloading.Count > 0)
                {
                    RomDownloadProgress(downloading);
                }
            }
        }
    }
}
