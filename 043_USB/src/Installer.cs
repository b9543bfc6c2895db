using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using HttpDownloader;
using Tools;
using USB;
using USBUtil;

namespace USB
{
    /// <summary>
    /// 驱动安装类的基类
    /// ，如果某个安装方式和本类不同，那么重载installAction函数即可
    /// </summary>
    public abstract class Installer : IInstaller
    {
        protected Thread mThread;
        /// <summary>
        /// 安装监听，由安装模块自己触发
        /// </summary>
        protected OnDriverInstallListener mListener;
        /// <summary>
        /// 路径 
        /// </summary>
        protected string mDownloadedPath;
        /// <summary>
        /// 待回收文件
        /// </summary>
        private List<string> mPathForRecycling = new List<string>();
        /// <summary>
        /// zip文件的完整路径
        /// </summary>
        protected string mZipFullPath;
        /// <summary>
        /// 可执行文件路径
        /// </summary>
        protected string mPath;
        /// <summary>
        /// 下载链接
        /// </summary>
        protected string mDownloadUrl;

        /// <summary>
        /// 可执行文件名
        /// </summary>
        protected string mFileName;
        /// <summary>
        /// 驱动名称
        /// </summary>
        protected string mName;
        /// <summary>
        /// 解压目录
        /// </summary>
        protected string mUnzipPath;
        /// <summary>
        /// 最后执行安装的目录
        /// </summary>
        protected string mLastDirPath;
        protected long mTotal;

        /// <summary>
        /// 下载工具类，只创建一次
        /// </summary>
        protected HttpDownloader.NewDownloader _downloader;
        /// <summary>
        /// 文件md5值
        /// </summary>
        protected String mMD5;

        AssistantDataProvider.PhoneInfo _phoneInfo;

        public  AssistantDataProvider.PhoneInfo PhoneInfo
        {
            get { return _phoneInfo; }
            set { _phoneInfo = value; }
        }


        protected abstract bool excuteCommand();


        /// <summary>
        /// 根据文件后缀生成相应的Installer对象
        /// </summary>
        /// <param name="phoneInfo"></param>
        /// <returns></returns>
        public static Installer createDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo)
        {
            Installer installer = null;
            string VID = phoneInfo.mobileInfo.VID;

            string DRIVER_URL_TAIL = phoneInfo.driverInfo.DRIVER_EXE_NAME;
            if (DRIVER_URL_TAIL == null || DRIVER_URL_TAIL.Length == 0)
            {
                return null;
            }


            DRIVER_URL_TAIL = DRIVER_URL_TAIL.ToLower();

            if (DRIVER_URL_TAIL.EndsWith(".inf"))
            {
                installer = new InfDriverInstaller(phoneInfo);
            }

            else
            {
                installer = new EXEDriverInstaller(phoneInfo);
            }
            if (installer != null)
            {
                installer._phoneInfo = phoneInfo;
            }
            return installer;
        }

        /// <summary>
        /// 获取驱动名称
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            return mName;
        }


        /// <summary>
        /// 异步安装
        /// </summary>
        /// <param name="listener"></param>
        public void installAsyn(OnDriverInstallListener listener)
        {
            mListener = listener;
            mThread = new Thread(() =>
            {
                install();
            });
            mThread.Start();
        }

        public void cancel_listen()
        {
            mListener = null;
        }

        /// <summary>
        /// 同步安装
        /// </summary>
        /// <param name="listener"></param>
        public void installSyn(OnDriverInstallListener listener)
        {
            mListener = listener;
            install();
        }

        /// <summary>
        /// 停止安装，此方法可以终止线程，但是下载可能需要等待此方法返回才可以停止下载
        /// </summary>
        public virtual void cancel()
        {
            if (_downloader != null)
            {
                _downloader.cancel();
            }

            if (mThread != null)
            {
                mThread.Abort();
                mThread = null;
            }
        }

        /// <summary>
        /// 计算md5
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string getFileMD5(string fileName)
        {
            FileStream file = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            string md5_value = System.BitConverter.ToString(new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(file)).Replace("-", "");
            file.Close();
            return md5_value.ToLower();
        }

        /// <summary>
        /// 检查本地驱动文件是否存在以及md5，拼接完整路径
        /// </summary>
        /// <returns></returns>
        public bool isNeedToDownload()
        {
            string relativePath = mDownloadedPath;
            relativePath = relativePath.TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' });
            mDownloadedPath = Path.Combine(ResourceHelperUtil.ResourceHelper.getResourcePath(), relativePath);
            return !ResourceHelperUtil.ResourceHelper.validateLocalResource(Directory.GetCurrentDirectory(), relativePath, mMD5);
        }
      
        /// <summary>
        /// 安装
        /// </summary>
        protected virtual void install()
        {
            if(isNeedToDownload())
            {
                downloadAction();
            }
            else
            {
                installAction();
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        protected void downloadAction()
        {
            if (mListener != null)
            {
                mListener.onDownloadStart(mName);
            }


            try
            { 
                int index = mDownloadedPath.LastIndexOf("\\");
                if (index > 0)
                {
                    string realFileDirectory = mDownloadedPath.Substring(0, index);
                    if (!Directory.Exists((realFileDirectory)))
                    {
                        Directory.CreateDirectory(realFileDirectory);
                    }
                }

                int index2 = mDownloadedPath.LastIndexOf("\\");
                if (index2 > 0)
                {
                    string realFileDirectory2 = mDownloadedPath.Substring(0, index2);
                    if (Directory.Exists((realFileDirectory2)))
                    {
                        Directory.Delete(realFileDirectory2, true);
                    }
                }


                _downloader = new NewDownloader(Path.GetFileName(mDownloadedPath), Path.GetDirectoryName(mDownloadedPath), mMD5, mDownloadUrl);

                _downloader.ProgressChanged += (object sender, EventArgs e) =>
                      {
                          if (mListener != null)
                          {
                              var tmp = (AddTask.ProgressEventArgs)e;
                              mListener.onDownloadProgress(
                              mName, (long)tmp.Value, (long)tmp.MaxValue);
                          }
                      };

                _downloader.DownloadFinished += (object sender, EventArgs e) =>
                  {
                      if (((NewDownloader.DownloadFinishedEventArgs)e).IsSuccess)
                      {
                          installAction();
                      }
                      else
                      {
                          if (mListener != null)
                              mListener.onDownloadFinish(mName, false);
                      }
                  };

                _downloader.download();
            }
            catch
            {
                if (mListener != null)
                    mListener.onDownloadFinish(mName, false);
            }
        }

        /// <summary>
        /// 安装动作,先解压，再调用不同的命令执行
        /// </summary>
        protected virtual void installAction()
        {
            if (mListener != null)
            {
                mListener.onInstallStart(mName);
            }

            //查找zip的索引
            int zipIndex = mDownloadedPath.LastIndexOf(".zip");
            if (zipIndex < 0)
            {
                onInstallFinished(mName, false);
                return;
            }
            else
            {
                //解压目录
                mUnzipPath = mDownloadedPath.Substring(0, zipIndex);
            }


            if (mDownloadedPath.EndsWith(ResourceHelperUtil.ResourceHelper.V_PACK_postfix))
            {
                mZipFullPath = mDownloadedPath.Substring(0, mDownloadedPath.LastIndexOf(ResourceHelperUtil.ResourceHelper.V_PACK_postfix));

                mPathForRecycling.Add(mZipFullPath);
                mPathForRecycling.Add(mUnzipPath);

                if (!System.IO.File.Exists(mZipFullPath))
                {

                    EnciphermentUtils.EnciphermentUtils.DecryptData(mDownloadedPath, mZipFullPath);
                }

            }
            else
            {
                mZipFullPath = mDownloadedPath;

            }
            if (Directory.Exists(mUnzipPath))
            {
                DirectoryInfo info = new DirectoryInfo(mUnzipPath);
                if (info.GetFiles().Length == 0 && info.GetDirectories().Length == 0)
                {
                    info.Delete(true);
                }
            }

            if (!Directory.Exists(mUnzipPath))
            {
                if (!CommonHelper.unzipAsDir(mZipFullPath, mUnzipPath))
                {
                    onInstallFinished(mName, false);
                    return;
                }

            }


            string exePath = getExcutePath();
            if (exePath != null)
            {
                mLastDirPath = exePath;
                mPath = Path.Combine(exePath, mFileName);

                string path = mPath + ResourceHelperUtil.ResourceHelper.V_PACK_postfix;
                if (System.IO.File.Exists(path))
                {
                    mPathForRecycling.Add(mPath);
                    if (!System.IO.File.Exists(mPath))
                    {
                        EnciphermentUtils.EnciphermentUtils.DecryptData(path, mPath);
                    }
                }


                if (!File.Exists(mPath))
                {
                    onInstallFinished(mName, false);
                    return;
                }

                bool isSuccess = excuteCommand();
                onInstallFinished(mName, isSuccess);
            }
            else
            {
                onInstallFinished(mName, false);
            }
        }

        /// <summary>
        /// 安装完成
        /// </summary>
        /// <param name="name"></param>
        /// <param name="p"></param>
        protected void onInstallFinished(string name, bool p)
        {
            foreach (var item in mPathForRecycling)
            {
                CommonHelper.DeleteWhaterverOnExist(item);
            }

            if (mListener != null)
            {
                mListener.onInstallFinished(name, p);
            }
        }


        /// <summary>
        /// 获得感觉当前环境推荐的目录
        /// </summary>
        /// <returns></returns>
        protected string getExcutePath()
        {
            string zipUnzip = null;
            string osInfo = Tools.CheckWinVersion.getOSInfo();

            {
                string preferredPath = getPreferredPath(osInfo);
                if (preferredPath != null)
                {
                    if (preferredPath.Equals(mUnzipPath))
                    {
                        zipUnzip = mUnzipPath;
                    }
                    else
                    {
                        zipUnzip = Path.Combine(mUnzipPath, preferredPath);
                    }
                }
            }


            return zipUnzip;
        }

        /// <summary>
        /// 获取与当前系统匹配的目录
        /// </summary>
        /// <param name="osInfo"></param>
        /// <returns></returns>
        protected string getPreferredPath(string osInfo)
        {
            string preferredPath = null;
            var dirInfo = new DirectoryInfo(mUnzipPath + "\\data");
            DirectoryInfo[] directoryInfos = dirInfo.GetDirectories();
            if (directoryInfos != null && directoryInfos.Length > 0)
            {
                foreach (var info in directoryInfos)
                {
                    if (info.Name.Contains(osInfo))
                    {
                        preferredPath = info.Name;
                        break;
                    }
                }
            }

            if (preferredPath == null)
            {
                FileInfo[] fileInfos = dirInfo.GetFiles();
                if (fileInfos != null && fileInfos.Length > 0)
                {
                    preferredPath = mUnzipPath;
                }
            }

            return preferredPath;
        }



    }
}
