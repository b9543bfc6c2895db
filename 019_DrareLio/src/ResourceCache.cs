using System;
using System.IO;

namespace DrareLio
{
    /// <summary>
    /// API缓存资源
    /// </summary>
    public class ResourceCache
    {
        #region 常量

        /// <summary>
        /// Cache folder is a sibling of the application folder, e.g. base "C:\App\bin\" gives
        /// "C:\App\CacheResources\". The trailing separator lets callers append a stored file name
        /// directly.
        /// </summary>
        public static string OfflineResourcesPath
        {
            get
            {
                DirectoryInfo app = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // Parent is null when the base directory is a drive root, which would throw here.
                return String.Format("{0}\\CacheResources\\", app.Parent.FullName);
            }
        }
        #endregion

        /// <summary>
        /// 表示该资源来自哪个接口
        /// </summary>
        public string ApiUrlMd5 { get; set; }

        /// <summary>
        /// 资源URL的Md5值
        /// </summary>
        public string ResourceUrlMd5 { get; set; }
        /// <summary>
        /// 重定向URL
        /// </summary>
        public string RedirectUrl { get; set; }
        /// <summary>
        /// 资源的GET URL
        /// </summary>
        public string ResourceUrl { get; set; }
        /// <summary>
        /// 资源下载到本地缓存的路径
        /// </summary>
        public string Path { get; set; }

        

        /// <summary>
        /// 预留的判断用的ETag
        /// </summary>
        public string Etag { get; set; }
        /// <summary>
        /// 预留的判断用的LastModified
        /// </summary>
        public string LastModified { get; set; }
    }
}
