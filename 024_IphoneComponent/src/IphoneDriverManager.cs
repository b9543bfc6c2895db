using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace IphoneComponent
{
    /// <summary>
    /// 苹果组件管理：检测本机缺的苹果组件，用程序目录下driver\ios里的安装包（msi）装上，各步骤以事件通报
    /// </summary>
    public class IphoneDriverManager
    {
        private static readonly IphoneDriverManager sInstance = new IphoneDriverManager();

        private object mLock = new object();
        private bool mIsWorking;
        private bool mIsStopped;

        public static IphoneDriverManager GetInstance()
        {
            return sInstance;
        }

        public event EventHandler<DownloadIphoneComponentArgs> DownloadIphoneComponentStart;
        public event EventHandler<DownloadIphoneComponentArgs> DownloadIphoneComponentProgress;
        public event EventHandler<DownloadIphoneComponentArgs> DownloadIphoneComponentFinished;
        public event EventHandler<InstallingIphoneDriverArgs> BeginInstallingIphoneDriver;
        public event EventHandler<InstallingIphoneDriverArgs> EndInstallingIphoneDriver;
        public event EventHandler<UninstallingIphoneDriverArgs> BeginUninstallingIphoneDriver;
        public event EventHandler<UninstallingIphoneDriverArgs> EndUninstallingIphoneDriver;
        public event EventHandler<PlugIPhoneArgs> NotifyUserPlugIPhoneAfterInstalled;
        public event EventHandler<RestartComputerArgs> NotifyUserRestartComputerAfterInstalled;
        public event EventHandler<UserConfirmInstallIphoneDriverArgs> UserConfirmInstallIphoneDriver;

        private static string DriverDir
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "driver", "ios"); }
        }

        /// <summary>
        /// 组件安装包是否已在本地
        /// </summary>
        public bool CheckIphoneDriverFilesIsExists()
        {
            return Directory.Exists(DriverDir) && Directory.GetFiles(DriverDir, "*.msi").Length > 0;
        }

        /// <summary>
        /// 在后台检测并安装缺少的苹果组件；已在进行时不重复开始
        /// </summary>
        public void Start()
        {
            lock (mLock)
            {
                if (mIsWorking)
                    return;
                mIsWorking = true;
                mIsStopped = false;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    if (DetectIphoneComponent.GetInstance().CheckIphoneComponentSupport() == DetectIphoneComponent.INSTALL_PLUGS.NO_NEED)
                    {
                        raise(EndInstallingIphoneDriver, new InstallingIphoneDriverArgs("苹果组件已安装", InstallingIphoneDriverResult.InstallIphoneDriverSucc));
                        return;
                    }
                    raise(DownloadIphoneComponentStart, new DownloadIphoneComponentArgs("开始准备苹果组件安装包"));
                    if (!CheckIphoneDriverFilesIsExists())
                    {
                        raise(DownloadIphoneComponentFinished, new DownloadIphoneComponentArgs("没有苹果组件安装包：" + DriverDir, DownloadIphoneDriverResult.DownloadFail));
                        return;
                    }
                    raise(DownloadIphoneComponentProgress, new DownloadIphoneComponentArgs("苹果组件安装包已在本地", 100));
                    raise(DownloadIphoneComponentFinished, new DownloadIphoneComponentArgs("苹果组件安装包已在本地", DownloadIphoneDriverResult.DownloadSucc));
                    if (!mIsStopped)
                        RunInstall(true);
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("安装苹果组件异常", ex);
                }
                finally
                {
                    lock (mLock)
                        mIsWorking = false;
                }
            });
        }

        /// <summary>
        /// 停止：尚未开始的安装不再进行
        /// </summary>
        public void Stop()
        {
            lock (mLock)
                mIsStopped = true;
        }

        /// <summary>
        /// 用msiexec静默安装或卸载driver\ios下的每个安装包
        /// </summary>
        internal void RunInstall(bool isInstall)
        {
            if (isInstall)
                raise(BeginInstallingIphoneDriver, new InstallingIphoneDriverArgs("开始安装苹果组件"));
            else
                raise(BeginUninstallingIphoneDriver, new UninstallingIphoneDriverArgs("开始卸载苹果组件"));
            bool succeed = CheckIphoneDriverFilesIsExists();
            bool needRestart = false;
            if (succeed)
            {
                foreach (string msi in Directory.GetFiles(DriverDir, "*.msi"))
                {
                    try
                    {
                        ProcessStartInfo info = new ProcessStartInfo("msiexec", string.Format("{0} \"{1}\" /qn /norestart", isInstall ? "/i" : "/x", msi));
                        info.UseShellExecute = false;
                        info.CreateNoWindow = true;
                        using (Process p = Process.Start(info))
                        {
                            p.WaitForExit();
                            // 3010：成功，重启后生效
                            needRestart |= p.ExitCode == 3010;
                            succeed &= p.ExitCode == 0 || p.ExitCode == 3010;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("运行msiexec异常：" + msi, ex);
                        succeed = false;
                    }
                }
            }
            if (!isInstall)
            {
                raise(EndUninstallingIphoneDriver, new UninstallingIphoneDriverArgs("卸载苹果组件结束", succeed ? UninstallingIphoneDriverResult.Succeed : UninstallingIphoneDriverResult.Failed));
                return;
            }
            raise(EndInstallingIphoneDriver, new InstallingIphoneDriverArgs("安装苹果组件结束", succeed ? InstallingIphoneDriverResult.InstallIphoneDriverSucc : InstallingIphoneDriverResult.InstallIphoneDriverFail));
            if (succeed && needRestart)
                raise(NotifyUserRestartComputerAfterInstalled, new RestartComputerArgs());
            else if (succeed)
                raise(NotifyUserPlugIPhoneAfterInstalled, new PlugIPhoneArgs());
        }

        private void raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            Logger.Logger.GetLogger(this).Info(args.GetType().Name);
            if (handler != null)
                handler(this, args);
        }
    }
}
