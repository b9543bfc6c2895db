using System;

namespace AutoUpgradeUtils
{
    /// <summary>
    /// 安装结果
    /// </summary>
    public enum InstalResult
    {
        /// <summary>
        /// 没有安装结果
        /// </summary>
        Null,
        /// <summary>
        /// 安装成功
        /// </summary>
        Success, 
        /// <summary>
        /// 安装失败
        /// </summary>
        Fail
    }

    /// <summary>
    /// 压缩包信息
    /// </summary>
    public class PackageVersionInfo
    {
        /// <summary>
        /// 压缩包版本号
        /// </summary>
        public int VersionCode{ get; set; }

        /// <summary>
        /// 类型，如fbs，用于表示更新对应客户端中的模块
        /// </summary>
        public string Type { get; set;}

        /// <summary>
        /// 压缩包大小
        /// </summary>
        public long Size { get; set;}

        /// <summary>
        /// 压缩包Md5签名
        /// </summary>
        public string MD5 { get; set;}

        /// <summary>
        /// 压缩包本地存储路径
        /// </summary>
        public string PackagePath { get; set; }
    }
}
