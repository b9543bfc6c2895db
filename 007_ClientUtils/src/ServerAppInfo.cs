/*
 * Property bag describing one app for the task queue: its ids, package name, name, version, size,
 * MD5, download URL, paths, and a personal-app flag with its plist URL. It does not override
 * Equals or GetHashCode, so when used as a dictionary key each instance is a separate entry.
 */
using System;
namespace ClientUtils
{
    public class ServerAppInfo
    {
        //文件ID
        public string AppId
        {
            get;
            set;
        }

        //用于记录订单的AppID,以免AppID发生变化导致订单查询结果不合适
        public string AppIdForOrder
        {
            get;
            set;
        }

        //设备苹果账号
        public string AppleId
        {
            get;
            set;
        }

        //添加iOS13个人账号的应用类型（个人账号，企业账号，单独App）
        public string IosAppType
        {
            get;
            set;
        }

        //包名
        public string PackageName
        {
            get;
            set;
        }

        //文件名
        public string AppName
        {
            get;
            set;
        }

        //版本
        public string Version
        {
            get;
            set;
        }

        //大小
        public string Size
        {
            // The size is kept as text. AddTask(List<XYAppInfo>) copies it directly from
            // XYAppInfo.Size.
            get;
            set;
        }

        //备注
        public string Remark
        {
            get;
            set;
        }

        //评级
        public double Rate
        {
            get;
            set;
        }

        //MD5
        public string MD5
        {
            get;
            set;
        }

        //下载地址
        public string URL
        {
            get;
            set;
        }

        //相对路径
        public string RelativePath
        {
            // For converted XYAppInfo entries this has the form Apple\{name}_{package}\{name}.ipa,
            // with invalid file name characters replaced by underscores.
            get;
            set;
        }

        //是否匹配
        public bool IsMatch
        {
            get;
            set;
        }

        //文件存储路径
        public string SavePath
        {
            get;
            set;
        }

        //iOS13新机制，标记此应用是否是个人的应用（是否 true, 否 false）
        public bool IsPersionalAppleApp
        {
            // Set to true by AddTask when the source has a non-empty plist URL, which is then
            // copied into PListUrl.
            get;
            set;
        }

        //标记个人账号应用的下载地址
        public string PListUrl
        {
            get;
            set;
        }

        public ServerAppInfo()
        {
        }
    }
}
