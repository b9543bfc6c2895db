using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Tools
{
    /// <summary>
    /// 单个文件的HTTP下载（后台线程）。
    /// 普通下载写入 .tmp 临时文件，.req 记下地址与MD5，可用 Range 断点续传，完成并校验MD5后改名为目标文件；
    /// 缓存资源下载带 If-None-Match/If-Modified-Since，服务器回 304 时不下载。
    /// Stop 后触发 DownloadPaused，失败触发 DownloadFailed，结束时总会触发 DownloadTaskStopped。
    /// </summary>
    public class DownloadTask
    {
        public delegate void ProgressChangedEventHandler(long already, long total);
        public delegate void DownloadSpeedEventHandler(double speed);
        public delegate void DownloadFailedEventHandler(string error);
        public delegate void ReallyDownloadedChangedEventHandler(long reallyDownloadedLength);
        public delegate void RedirectUrlHandler(string oldUrl, string newUrl, out bool isContinueDownload);

        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// 下载速度（KB/s），约每秒一次
        /// </summary>
        public event DownloadSpeedEventHandler DownloadSpeed;
        public event DownloadFailedEventHandler DownloadFailed;
        /// <summary>
        /// 本次实际下载的字节数（不含续传前已有的部分）
        /// </summary>
        public event ReallyDownloadedChangedEventHandler ReallyDownloadedChanged;
        public event EventHandler<DownloadSucceededEventArgs> DownloadSucceeded;
        public event EventHandler DownloadPaused;
        /// <summary>
        /// 丢弃了断点数据（续传信息不符或MD5校验失败）
        /// </summary>
        public event EventHandler CleanUpBreakpoint;
        public event EventHandler DownloadTaskStopped;

        public WebProxy Proxy { get; set; }
        /// <summary>
        /// 最大下载速度（KB/s），不大于0时不限速
        /// </summary>
        public long MaxDownloadSpeed { get; set; }
        public bool IsUsedBreakpoint { get; set; }
        public RedirectUrlHandler RedirectUrlHandle { get; set; }
        /// <summary>
        /// 真正下载所花的时间（毫秒，累计）
        /// </summary>
        public long ReallyDownloadedTime { get; private set; }

        private const int MAX_REDIRECT_COUNT = 5;
        private const int TIMEOUT = 30000;

        private string mMd5;
        private string mUrl;
        private string mFilePath;
        private string mTmpFilePath;
        private string mTmpFileInfoPath;
        private long mSize;

        private bool mIsCacheResource;
        private string mDynamicUrl;
        private string mStaticUrl;
        private string mETag;
        private string mLastModified;

        private Thread mThread;
        private volatile bool mIsStopped;
        private volatile HttpWebRequest mRequest;

        public DownloadTask(string md5, string url, string filePath, string tmpFilePath, string tmpFileInfoPath, long size)
        {
            mMd5 = md5;
            mUrl = url;
            mFilePath = filePath;
            mTmpFilePath = tmpFilePath;
            mTmpFileInfoPath = tmpFileInfoPath;
            mSize = size;
            IsUsedBreakpoint = true;
        }

        public DownloadTask(string md5, string url, string filePath)
            : this(md5, url, filePath, filePath + ".tmp", filePath + ".req", 0)
        {
        }

        public DownloadTask(string fileName, string md5, string url, string directory)
            : this(md5, url, Path.Combine(directory, fileName))
        {
        }

        /// <summary>
        /// 缓存资源：有静态地址时先请求静态地址，否则请求动态地址
        /// </summary>
        public DownloadTask(string dynamicUrl, string staticUrl, string eTag, string lastModified, string filePath, string md5)
            : this(md5, dynamicUrl, filePath)
        {
            mIsCacheResource = true;
            mDynamicUrl = dynamicUrl;
            mStaticUrl = staticUrl;
            mETag = eTag;
            mLastModified = lastModified;
        }

        public void Start()
        {
            if (mThread != null && mThread.IsAlive)
                return;
            mIsStopped = false;
            mThread = new Thread(run) { IsBackground = true };
            mThread.Start();
        }

        public void Stop()
        {
            mIsStopped = true;
            HttpWebRequest request = mRequest;
            if (request != null)
                request.Abort();
        }

        public void Join()
        {
            Thread thread = mThread;
            if (thread != null)
                thread.Join();
        }

        private void run()
        {
            try
            {
                DownloadSucceededEventArgs args = null;
                if (!mIsCacheResource && isFileMd5Matched(mFilePath))
                {
                    args = new DownloadSucceededEventArgs() { IsNoNeedDownload = true };
                }
                else
                {
                    args = download();
                }

                if (mIsStopped)
                {
                    DownloadPaused?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    args.DynamicUrl = mDynamicUrl;
                    args.StaticUrl = mStaticUrl;
                    args.ETag = mETag;
                    args.LastModified = mLastModified;
                    DownloadSucceeded?.Invoke(this, args);
                }
            }
            catch (Exception ex)
            {
                if (mIsStopped)
                {
                    DownloadPaused?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    Logger.Logger.GetLogger(this).Error("下载失败：" + mUrl, ex);
                    DownloadFailed?.Invoke(ex.Message);
                }
            }
            finally
            {
                mRequest = null;
                DownloadTaskStopped?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 下载到临时文件，完成后校验并改名；被停止时返回 null
        /// </summary>
        private DownloadSucceededEventArgs download()
        {
            string requestInfo = mUrl + "|" + mMd5;
            long start = 0;
            if (!mIsCacheResource)
            {
                if (IsUsedBreakpoint && File.Exists(mTmpFilePath) && File.Exists(mTmpFileInfoPath)
                    && File.ReadAllText(mTmpFileInfoPath) == requestInfo)
                {
                    start = new FileInfo(mTmpFilePath).Length;
                }
                else if (File.Exists(mTmpFilePath))
                {
                    cleanUpBreakpoint();
                }
            }

            using (HttpWebResponse response = getResponse(start))
            {
                if (mIsCacheResource && response.StatusCode == HttpStatusCode.NotModified)
                {
                    return new DownloadSucceededEventArgs() { IsNoNeedDownload = true };
                }
                if (mIsCacheResource)
                {
                    mETag = response.Headers[HttpResponseHeader.ETag];
                    mLastModified = response.Headers[HttpResponseHeader.LastModified];
                }
                // 服务器不支持Range时从头下载
                if (response.StatusCode != HttpStatusCode.PartialContent)
                {
                    start = 0;
                }

                long total = response.ContentLength >= 0 ? start + response.ContentLength : mSize;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mTmpFilePath)));
                if (!mIsCacheResource)
                {
                    File.WriteAllText(mTmpFileInfoPath, requestInfo);
                }

                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(mTmpFilePath, start > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[64 * 1024];
                    long already = start;
                    long really = 0;
                    long speedBytes = 0;
                    DateTime beginTime = DateTime.Now;
                    DateTime speedTime = beginTime;
                    int count;
                    while (!mIsStopped && (count = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, count);
                        already += count;
                        really += count;
                        speedBytes += count;
                        ProgressChanged?.Invoke(already, total);
                        ReallyDownloadedChanged?.Invoke(really);

                        double seconds = (DateTime.Now - speedTime).TotalSeconds;
                        if (seconds >= 1)
                        {
                            DownloadSpeed?.Invoke(speedBytes / 1024.0 / seconds);
                            speedBytes = 0;
                            speedTime = DateTime.Now;
                        }

                        long maxSpeed = MaxDownloadSpeed;
                        if (maxSpeed > 0)
                        {
                            double waitMs = really * 1000.0 / (maxSpeed * 1024) - (DateTime.Now - beginTime).TotalMilliseconds;
                            if (waitMs > 0)
                                Thread.Sleep((int)waitMs);
                        }
                    }
                    ReallyDownloadedTime += (long)(DateTime.Now - beginTime).TotalMilliseconds;
                }
            }

            if (mIsStopped)
                return null;

            if (!string.IsNullOrEmpty(mMd5) && !isFileMd5Matched(mTmpFilePath))
            {
                cleanUpBreakpoint();
                throw new InvalidDataException("文件MD5校验失败");
            }

            if (File.Exists(mFilePath))
                File.Delete(mFilePath);
            File.Move(mTmpFilePath, mFilePath);
            if (File.Exists(mTmpFileInfoPath))
                File.Delete(mTmpFileInfoPath);
            return new DownloadSucceededEventArgs();
        }

        /// <summary>
        /// 发出请求，逐个跟随重定向（经 RedirectUrlHandle 同意）
        /// </summary>
        private HttpWebResponse getResponse(long start)
        {
            string url = mIsCacheResource && !string.IsNullOrEmpty(mStaticUrl) ? mStaticUrl : mUrl;
            for (int i = 0; i <= MAX_REDIRECT_COUNT; i++)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.AllowAutoRedirect = false;
                request.Timeout = TIMEOUT;
                request.ReadWriteTimeout = TIMEOUT;
                if (Proxy != null)
                    request.Proxy = Proxy;
                if (start > 0)
                    request.AddRange(start);
                if (mIsCacheResource)
                {
                    if (!string.IsNullOrEmpty(mETag))
                        request.Headers[HttpRequestHeader.IfNoneMatch] = mETag;
                    DateTime lastModified;
                    if (DateTime.TryParse(mLastModified, out lastModified))
                        request.IfModifiedSince = lastModified;
                }
                mRequest = request;
                if (mIsStopped)
                    throw new WebException("下载已停止", WebExceptionStatus.RequestCanceled);

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex)
                {
                    response = ex.Response as HttpWebResponse;
                    if (response == null || (int)response.StatusCode >= 400)
                        throw;
                }

                string location = response.Headers[HttpResponseHeader.Location];
                int status = (int)response.StatusCode;
                if (status < 300 || status >= 400 || response.StatusCode == HttpStatusCode.NotModified || string.IsNullOrEmpty(location))
                    return response;

                response.Close();
                string newUrl = new Uri(new Uri(url), location).ToString();
                bool isContinueDownload = true;
                if (RedirectUrlHandle != null)
                    RedirectUrlHandle(url, newUrl, out isContinueDownload);
                if (!isContinueDownload)
                    throw new WebException("不允许重定向到：" + newUrl);
                url = newUrl;
                if (mIsCacheResource)
                    mStaticUrl = newUrl;
            }
            throw new WebException("重定向次数过多：" + mUrl);
        }

        private void cleanUpBreakpoint()
        {
            if (File.Exists(mTmpFilePath))
                File.Delete(mTmpFilePath);
            if (File.Exists(mTmpFileInfoPath))
                File.Delete(mTmpFileInfoPath);
            CleanUpBreakpoint?.Invoke(this, EventArgs.Empty);
        }

        private bool isFileMd5Matched(string filePath)
        {
            if (string.IsNullOrEmpty(mMd5) || !File.Exists(filePath))
                return false;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                string fileMd5 = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
                return fileMd5.Equals(mMd5, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    /// <summary>
    /// 下载成功事件参数；IsNoNeedDownload 表示本地文件已是最新，未实际下载
    /// </summary>
    public class DownloadSucceededEventArgs : EventArgs
    {
        public string DynamicUrl { get; set; }
        public string StaticUrl { get; set; }
        public string ETag { get; set; }
        public string LastModified { get; set; }
        public bool IsNoNeedDownload { get; set; }
    }
}
