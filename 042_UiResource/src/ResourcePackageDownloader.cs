/*
 * Wraps a DownloadTask and turns its raw progress and speed callbacks into percentage and KB/s
 * strings, which a timer publishes every 500 ms. The task callbacks only update ProgressRate and
 * Speed. The timer reads these values and raises DownloadProgress; StartDownload starts it, and
 * success or failure stops it. DownloadSucceeded or DownloadFailed is passed on when the task
 * ends.
 */
using System;
using System.Threading;

using Tools;
using Logger;
using ClientUtils;

namespace UiResource
{
    public class ResourcePackageDownloader
    {
        #region 属性

        /// <summary>
        /// 下载进度事件
        /// </summary>
        public event Action<string, string> DownloadProgress;

        /// <summary>
        /// 成功下载资源包
        /// </summary>
        public event Action DownloadSucceeded;

        /// <summary>
        /// 下载资源包失败
        /// </summary>
        public event Action<string> DownloadFailed;

        private DownloadTask m_downTask;

        private System.Threading.Timer m_progressTimer;

        public int ProgressRate { get; set; }

        public int Speed { get; set; }

        #endregion

        #region 处理方法

        public ResourcePackageDownloader(string md5, string url, string savePath, string fileName)
        {
            m_downTask = new DownloadTask(fileName, md5, url, savePath);
            m_downTask.ProgressChanged += Instance_DownloadProgress;
            m_downTask.DownloadSpeed += Instance_DownloadSpeed;
            m_downTask.DownloadSucceeded += Instance_DownloadSucceeded;
            m_downTask.DownloadFailed += Instance_DownloadFailed;
            // The timer is created disabled, with infinite due time and period, so nothing is
            // reported before StartDownload.
            m_progressTimer = new Timer(ProgressTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        ///  开始下载
        /// </summary>
        public void StartDownload()
        {
            m_downTask.Start();
            // Due time 0 fires the first report at once, then one every 500 ms on a thread-pool
            // thread, so DownloadProgress handlers run off the caller's thread.
            m_progressTimer.Change(0, 500);
        }

        private void ProgressTimerTick(Object stateInfo)
        {
            if (DownloadProgress != null)
            {
                DownloadProgress(this.ProgressRate.ToString() + "%", this.Speed.ToString() + "KB/s");
            }
        }

        private void Instance_DownloadProgress(long receiveSize, long totalSize)
        {
            //计算进度
            int rate = 0;
            if (receiveSize != 0)
            {
                // 250 of 1000 bytes gives 0.25 × 100 = 25, shown as "25%"; the cast truncates any
                // fraction toward zero.
                rate = (int)((receiveSize * 1.0 / totalSize) * 100);
            }
            
            ProgressRate = rate; 
        }
        
        private void Instance_DownloadSpeed(double downspeed)
        {
            // The fractional part is dropped: 12.7 becomes 12, reported as "12KB/s".
            Speed = (int)downspeed;
        }

        private void Instance_DownloadSucceeded(object sender, DownloadSucceededEventArgs e)
        {
            // Stopping the timer ends the periodic progress reports once the task has finished.
            m_progressTimer.Change(-1, -1);

            if (DownloadSucceeded != null)
            {
                DownloadSucceeded();
            }
        }

        private void Instance_DownloadFailed(string failedMessage)
        {  
            // Failure stops the timer the same way before the message is passed on.
            m_progressTimer.Change(-1, -1);
            
            if(DownloadFailed != null)
            {
                DownloadFailed(failedMessage);
            }
        }

        #endregion
    }
}
