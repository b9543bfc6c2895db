/*
 * Turns a download record into a runnable download by copying its descriptive fields, keeping a
 * save directory, and driving a DownloadTask whose events update the inherited progress, speed,
 * status and path. StartDownload creates that DownloadTask on the first call and reuses it
 * afterwards, attaching the handlers on each call. StopDownload forwards to it only while the
 * status is Downloading. Results reach listeners through RomDownloadFinish, which carries a
 * success flag and error text, and through RomDownloadPaused; both pass this task and its ID.
 */
using System;
using Tools;
using System.IO;

namespace WelraLix
{
   public class RomDownloadTask : RomDownloadInfo
    {
        /// <summary>
        /// Arguments are this task, its ID, then true with empty text on success or false with the
        /// downloader's error text on failure.
        /// </summary>
        public event Action<object,string,bool,string> RomDownloadFinish;

        private string savePath;
        /// <summary>
        /// 保存路径
        /// </summary>
        public string SavePath
        {
            get { return savePath; }
            set { savePath = value; }
        }

        public event Action<object, string, bool, string> RomDownloadPaused;

        public event EventHandler RomDownloadTaskStopped;

        /// <summary>
        /// Null until the first StartDownload; the same instance is reused by every later start.
        /// </summary>
        private DownloadTask download;

        /// <summary>
        /// 由固件信息创建下载任务
        /// </summary>
        /// <param name="info"></param>
        /// <param name="savePath">保存目录</param>
        public RomDownloadTask(RomDownloadInfo info, string savePath)
            : base(info.ID, info.FileName, info.MD5, info.Size, info.Url, info.Icon, info.PackageName, info.StateDate, info.ModelName, info.AndroidVersion)
        {
            // Only the ten descriptive fields come from info, so the task starts in
            // WaitingDownload at zero progress whatever state info was in; SavePath is a directory
            // that FileName is appended to on success.
            SavePath = savePath;
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <returns></returns>
        public bool StartDownload()
        {
            // A task already Downloading is refused with false; any other status, including failed
            // or succeeded, goes on to start.
            if(RomDownloadStauts == RomDownloadStauts.Downloading)
            {
                return false;
            }
            if(download == null)
            {
                // File name, URL and directory are fixed when the downloader is created, so later
                // changes to Url or SavePath do not reach an existing one.
                download = new DownloadTask(FileName, null, Url, SavePath);
            }
            // The handlers are attached on every call and detached when the run stops, so a
            // download started again after a pause reports each event once.
            download.ProgressChanged += new DownloadTask.ProgressChangedEventHandler(download_ProgressChanged);
            download.DownloadSpeed += new DownloadTask.DownloadSpeedEventHandler(download_DownloadSpeed);
            download.DownloadTaskStopped += new EventHandler(download_DownloadTaskStopped);
            download.DownloadSucceeded += new EventHandler<DownloadSucceededEventArgs>(download_DownloadSucceeded);
            download.DownloadFailed += new DownloadTask.DownloadFailedEventHandler(download_DownloadFailed);
            download.DownloadPaused += new EventHandler(download_DownloadPaused);
            // True means only that a start was requested, not that the transfer finished.
            download.Start();
            return true;

        }

        /// <summary>
        /// 停止下载
        /// </summary>
        /// <returns></returns>
        public bool StopDownload()
        {
            // Only asks the downloader to stop; handlers are detached later in
            // download_DownloadTaskStopped when the downloader reports the stop.
            bool result = false;
            if (RomDownloadStauts == RomDownloadStauts.Downloading)
            {
                download.Stop();
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private void download_DownloadTaskStopped(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegates compare by target and method,
            // which matches what StartDownload attached.
            download.ProgressChanged -= new DownloadTask.ProgressChangedEventHandler(download_ProgressChanged);
            download.DownloadSpeed -= new DownloadTask.DownloadSpeedEventHandler(download_DownloadSpeed);
            download.DownloadTaskStopped -= new EventHandler(download_DownloadTaskStopped);
            download.DownloadSucceeded -= new EventHandler<DownloadSucceededEventArgs>(download_DownloadSucceeded);
            download.DownloadFailed -= new DownloadTask.DownloadFailedEventHandler(download_DownloadFailed);
            download.DownloadPaused -= new EventHandler(download_DownloadPaused);
        }

        void download_ProgressChanged(long already, long total)
        {
            // Properties are written only on change; for example already 500 with Already already
            // 500 leaves it untouched.
            if (already != Already)
            {
                Already = already;
            }
            if (total != Total)
            {
                Total = total;
            }
        }

        void download_DownloadSpeed(double speed)
        {
            Speed = speed;
        }

        void download_DownloadSucceeded(object sender, DownloadSucceededEventArgs e)
        {
            // For example a SavePath of "D:\roms" and a FileName of "a.zip" give "D:\roms\a.zip";
            // the event arguments are not used.
            string savePath = System.IO.Path.Combine(SavePath, FileName);

            // Status and Path are set before the event fires, so listeners reading the task see
            // the finished state.
            RomDownloadStauts = RomDownloadStauts.DownloadSuccess;
            Path = savePath;

            if(RomDownloadFinish != null)
            {
                RomDownloadFinish(this,ID,true,string.Empty);
            }

        }

        /// <summary>
        /// The downloader's error text is passed on unchanged as the event's last argument.
        /// </summary>
        void download_DownloadFailed(string ex)
        {
            RomDownloadStauts = RomDownloadStauts.DownloadFail;

            if (RomDownloadFinish != null)
            {
                RomDownloadFinish(this, ID, false, ex);
            }
        }

        void download_DownloadPaused(object sender, EventArgs e)
        {
            // Returning to WaitingDownload lets a later StartDownload pass its Downloading check
            // and resume with the same downloader.
            RomDownloadStauts = RomDownloadStauts.WaitingDownload;

            if(RomDownloadPaused != null)
            {
                RomDownloadPaused(this, ID, true, string.Empty);
            }
        }


    }
}
