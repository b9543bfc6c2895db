/*
 * Holds two storage folders shared across the process, one for downloaded apps and one for
 * firmware. GetInstance creates a single instance under a lock. Both paths start null, so a caller
 * must set each path before reading it. Reading a path that is null or empty logs Res.PathErro and
 * throws a plain Exception with that message.
 */
using System;
using FileManager;
using Tools;

namespace WelraLix
{
    /// <summary>
    /// 设置
    /// </summary>
    public class VelrinixSetting
    {
        private string _appSavePath;

        /// <summary>
        /// 应用下载的存储路径
        /// </summary>
        public string AppSavePath
        {
            get
            {
                if (string.IsNullOrEmpty(this._appSavePath))
                {
                    Logger.Logger.GetLogger(this).Error(Res.PathErro);//路径错误
                    throw new Exception(Res.PathErro);
                }
                return _appSavePath;
            }
        }

        private string _firmwareSavePath;

        /// <summary>
        /// 固件的存储路径
        /// </summary>
        public string FirmwareSavePath
        {
            get
            {
                if (string.IsNullOrEmpty(this._firmwareSavePath))
                {
                    Logger.Logger.GetLogger(this).Error(Res.PathErro);//路径错误
                    throw new Exception(Res.PathErro);
                }
                return _firmwareSavePath;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        private VelrinixSetting()
        {
            this._appSavePath = null;
            this._firmwareSavePath = null;
        }


        private static object obj = new object();
        private static VelrinixSetting _instance;

        /// <summary>
        /// 获取FbsSetting的实例
        /// </summary>
        /// <returns></returns>
        public static VelrinixSetting GetInstance()
        {
            // Only the creation check runs inside the lock; the instance is returned after the
            // lock is released.
            lock (obj)
            {
                if (_instance == null)
                {
                    _instance = new VelrinixSetting();
                }
            }

            return _instance;
        }


        /// <summary>
        /// 设置保存路径
        /// </summary>
        /// <param name="path"></param>
        public void SetAppSavePath(string path)
        {
            // The setter does not check its input, so passing null makes the getter throw again.
            this._appSavePath = path;
        }

        /// <summary>
        /// 设置固件的保存路径
        /// </summary>
        /// <param name="path"></param>
        public void SetFirmwareSavePath(string path)
        {
            // The change is seen by every holder of the shared instance, including
            // RomDownloadManager, whose StartDownload and saves read this path on every call.
            this._firmwareSavePath = path;
        }

    }
}
