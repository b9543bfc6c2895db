using Logger;
using ClientUtils;

namespace UiResource
{
    /// <summary>
    /// 资源包基类
    /// </summary>
    public abstract class ResourcePackage
    {
        #region 定义变量、需要暴露的属性

        /// <summary>
        /// 包下载时的MD5值
        /// </summary>
        protected string mMd5;

        /// <summary>
        /// 保存路径
        /// </summary>
        protected string mSavePath;

        /// <summary>
        /// 包文件名
        /// </summary>
        protected string mFileName;

        /// <summary>
        /// 包ZIP文件路径
        /// </summary>
        protected string mZipFilePath;
        
        /// <summary>
        /// 标识包是否正在处理
        /// </summary>
        protected volatile bool mIsWorking = false;

        /// <summary>
        /// 资源下载器
        /// </summary>
        protected ResourcePackageDownloader mPackageDownloader;
        #endregion

        #region 方法

        /// <summary>
        /// 下载资源包(异步)
        /// </summary>
        public abstract void DownloadResourcePackage(string md5, string url, string fileName);

        #endregion

        #region 进度事件

        /// <summary>
        /// 进度事件
        /// </summary>
        /// <param name="progressRate">已完成进度，如“25%”</param>
        /// <param name="errorTips">错误提示字符串</param>
        public delegate void ResourcePackageProgressEventHandler(string progressRate, string speed, int status, string statusStr, string errorTips);
        /// <summary>
        /// 资源包进度事件
        /// </summary>
        public event ResourcePackageProgressEventHandler ResourcePackageProgress;

        /// <summary>
        /// 触发资源包进度事件
        /// </summary>
        protected void OnResourcePackageProgress(string progressRate, string speed, int status, string statusStr, string errorTips)
        {
            // Raised on the calling thread; when there are no subscribers, nothing happens.
            if (this.ResourcePackageProgress != null)
            {
                ResourcePackageProgress(progressRate, speed, status, statusStr, errorTips);
            }
        }

        #endregion
    }
}
