using System;
using Tools;

namespace HttpDownloader
{
    /// <summary>
    /// The download of one driver or tool package, as 043's installers use it: a blocking download()
    /// over Tools.DownloadTask (resume, MD5 check), which reports ProgressChanged
    /// (AddTask.ProgressEventArgs) and at its end DownloadFinished (DownloadFinishedEventArgs).
    /// A cancelled download reports no end.
    /// </summary>
    public class NewDownloader
    {
        private readonly DownloadTask mTask;

        public event EventHandler ProgressChanged;
        public event EventHandler DownloadFinished;

        public NewDownloader(string fileName, string directory, string md5, string url)
        {
            mTask = new DownloadTask(fileName, md5, url, directory);
            mTask.ProgressChanged += (already, total) => Raise(ProgressChanged, new AddTask.ProgressEventArgs(already, total));
            mTask.DownloadSucceeded += (s, e) => Raise(DownloadFinished, new DownloadFinishedEventArgs(true));
            mTask.DownloadFailed += error => Raise(DownloadFinished, new DownloadFinishedEventArgs(false));
        }

        public void download()
        {
            mTask.Start();
            mTask.Join();
        }

        public void cancel()
        {
            mTask.Stop();
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public class DownloadFinishedEventArgs : EventArgs
        {
            public bool IsSuccess { get; private set; }

            public DownloadFinishedEventArgs(bool isSuccess)
            {
                IsSuccess = isSuccess;
            }
        }
    }

    public static class AddTask
    {
        /// <summary>Bytes downloaded so far (Value) of the whole (MaxValue).</summary>
        public class ProgressEventArgs : EventArgs
        {
            public long Value { get; private set; }

            public long MaxValue { get; private set; }

            public ProgressEventArgs(long value, long maxValue)
            {
                Value = value;
                MaxValue = maxValue;
            }
        }
    }
}

namespace Downloader
{
    // The installers name this namespace (using Downloader;) and use none of its types.
}
