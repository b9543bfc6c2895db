/*
 * Installs the iPhone driver packages, picking which ones to run by an INSTALL_PLUGS mode. install
 * fetches phone info keyed by the IPhoneHelp string and stores its driver download details before
 * the base install. excuteCommand lists the files in the unzipped "iTunes 10.5 install" folder and
 * runs each selected file silently from a temp copy, waiting for each to exit. testDriverInstalled
 * reads the Apple Mobile Device Support install folder from the registry and checks for
 * iTunesMobileDevice.dll there.
 */
using System;
using System.Collections.Generic;
using Downloader;
using Microsoft.Win32;
using WebDataType;
using Tools;
using System.IO;
using System.Diagnostics;
using Logger;
using AssistantDataProvider;
using System.Threading;

namespace USB
{
    /// <summary>
    /// Files are picked by comparing each name with mFileName, ignoring case. BOTH runs every file,
    /// ADMSERVER runs only the matching file, and APPLICATIONSUPPORT runs every file except the
    /// match.
    /// </summary>
    public enum INSTALL_PLUGS
    {
        BOTH,
        ADMSERVER,
        APPLICATIONSUPPORT
    }
    public class IphoneDriverInstaller : EXEDriverInstaller
    {
        public const string IPHONE_MODELNAME = "iPhone";
        /// <summary>
        /// Both fields are set in isActiveSyncReady and read only within that same call.
        /// </summary>
        private FileInfo iTunesCommonFile;
        private DirectoryInfo iTunesFile;
        private INSTALL_PLUGS mInstallPugs = INSTALL_PLUGS.BOTH;
        private const string iTunesMobileDeviceDll = "iTunesMobileDevice.dll";

        /// <summary>
        /// Only this constructor sets the mode; the phoneInfo constructor keeps the BOTH default
        /// and sets no name in this class.
        /// </summary>
        public IphoneDriverInstaller(INSTALL_PLUGS install_plugs)
            : base()
        {
            mInstallPugs = install_plugs;
            this.mName = LocalResString.getInstance().DriverCynoLix;
        }
        public IphoneDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo)
            : base(phoneInfo)
        {
        }

        private void setInstallInfo(AssistantDataProvider.PhoneInfo info)
        {
            mDownloadedPath = info.driverInfo.DRIVER_RELATIVE_PATH;
            mFileName = info.driverInfo.DRIVER_EXE_NAME;
            mDownloadUrl = info.driverInfo.DRIVER_DL_ADDR;
            mMD5 = info.driverInfo.DRIVER_MD5_VALUE.ToLower();
        }

        protected override void install()
        {
            AssistantDataProvider.PhoneInfo phoneInfo = AssistantDataProvider.WebDataProvider.GetInstance().getPhoneInfo("", LocalResString.getInstance().IPhoneHelp);
            if (phoneInfo != null && phoneInfo != AssistantDataProvider.PhoneInfo.NOT_SUPPORTED_PHONEINFO && phoneInfo != AssistantDataProvider.PhoneInfo.EXCEPTION_PHONEINFO)
            {
                setInstallInfo(phoneInfo);
                base.install();
            }
            else
            {
                onInstallFinished(mName, false);
            }
        }

        protected override bool excuteCommand()
        {
            try
            {
                // The package folder lies under mUnzipPath. If the folder does not exist, GetFiles
                // throws and the method returns false.
                FileInfo[] files = new DirectoryInfo(mUnzipPath + "\\iTunes 10.5 install").GetFiles();
                FileInfo[] driverArray = new FileInfo[2];
                if (files.Length >= 2 &&
                    files[0].Name.ToLower().CompareTo(mFileName.ToLower()) == 0)
                {
                    driverArray[0] = files[0];
                    driverArray[1] = files[1];
                }
                // In BOTH mode every file is run in listing order, whatever its name. The foreach
                // below then runs nothing, since it handles only the other two modes.
                for (int i = 0; i < files.Length; i++)
                {
                    if (mInstallPugs == INSTALL_PLUGS.BOTH)
                    {
                        Logger.Logger.GetLogger(this).Info("安装：" + files[i].Name);
                        // Running a copy in the temp folder leaves the extracted files as they
                        // are; an older copy with the same name is deleted first.
                        string destFileName_1 = Path.Combine(Path.GetTempPath(), files[i].Name);
                        mPath = files[i].DirectoryName + "\\" + files[i].Name;
                        if (File.Exists(destFileName_1)) File.Delete(destFileName_1);
                        File.Copy(mPath, destFileName_1);
                        ProcessStartInfo proc = new ProcessStartInfo(destFileName_1);
                        Logger.Logger.GetLogger(this).Info("安装2：" + destFileName_1);
                        proc.Arguments = "/qn"; //加上静默安装
                        Process p = Process.Start(proc);     //启动执行文件进行安装。
                        // Polling every 500 ms blocks this thread until the installer exits, so
                        // the installs run one after another.
                        while (!p.HasExited)
                        {
                            Thread.Sleep(500);
                        }
                    }
                }
                foreach (FileInfo file in files)
                {
                    if (mInstallPugs == INSTALL_PLUGS.APPLICATIONSUPPORT)
                    {
                        // A non-zero CompareTo means the name differs from mFileName, so this mode
                        // runs every file except the main package.
                        if (file.Name.ToLower().CompareTo(mFileName.ToLower()) != 0)
                        {
                            Logger.Logger.GetLogger(this).Info("跳过：" + file.Name);
                            string destFileName = Path.Combine(Path.GetTempPath(), file.Name);
                            mPath = file.DirectoryName + "\\" + file.Name;
                            if (File.Exists(destFileName)) File.Delete(destFileName);
                            File.Copy(mPath, destFileName);
                            ProcessStartInfo proc = new ProcessStartInfo(destFileName);
                            Logger.Logger.GetLogger(this).Info("安装：" + destFileName);
                            proc.Arguments = "/qn"; //加上静默安装
                            Process p = Process.Start(proc);     //启动执行文件进行安装。
                            while (!p.HasExited)
                            {
                                Thread.Sleep(500);
                            }
                        }
                    }
                    else if (mInstallPugs == INSTALL_PLUGS.ADMSERVER)
                    {
                        // In this mode only the file whose name equals mFileName, ignoring case,
                        // is run.
                        if (file.Name.ToLower().CompareTo(mFileName.ToLower()) == 0)
                        {
                            Logger.Logger.GetLogger(this).Info("安装：" + file.Name);
                            string destFileName = Path.Combine(Path.GetTempPath(), file.Name);
                            mPath = file.DirectoryName + "\\" + file.Name;
                            if (File.Exists(destFileName)) File.Delete(destFileName);
                            File.Copy(mPath, destFileName);
                            ProcessStartInfo proc = new ProcessStartInfo(destFileName);
                            Logger.Logger.GetLogger(this).Info("安装2：" + destFileName);
                            proc.Arguments = "/qn"; //加上静默安装
                            Process p = Process.Start(proc);     //启动执行文件进行安装。
                            while (!p.HasExited)
                            {
                                Thread.Sleep(500);
                            }
                        }
                    }
                }
                // True means only that no exception occurred; the installers' exit codes are not
                // read.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        protected override bool testDriverInstalled()
        {
            return isActiveSyncReady();
        }


        /// <summary>
        /// 判断是否安装 itunes + activeSync
        /// </summary>
        /// <returns></returns>
        public bool isActiveSyncReady()
        {
            try
            {
                // A missing InstallDir value falls back to the current directory. A missing key
                // makes GetValue return null, and the ToString call then throws, which returns
                // false.
                iTunesFile = new DirectoryInfo(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Apple Inc.\Apple Mobile Device Support", "InstallDir", Environment.CurrentDirectory).ToString());
                iTunesCommonFile = new FileInfo(Path.Combine(iTunesFile.FullName, iTunesMobileDeviceDll));
            }
            catch (Exception ex)
            {
                return false;
            }
            string strCommonDir = iTunesCommonFile.DirectoryName;
            // If the dll exists, the driver counts as ready. Otherwise the Apple Application
            // Support folder, or C:\ when its cert.pem is absent, is appended to PATH together
            // with the install folder, and false is returned.
            if (!iTunesCommonFile.Exists)
            {
                strCommonDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\Apple\Apple Application Support";
                if (!System.IO.File.Exists(strCommonDir + @"\Apple\AuthKit\cert.pem"))
                {
                    strCommonDir = @"C:\";
                }
                // SetEnvironmentVariable changes only this process's PATH, and each call that
                // reaches this line appends the folders again.
                Environment.SetEnvironmentVariable("PATH", String.Join(";", Environment.GetEnvironmentVariable("PATH"),
                            strCommonDir, iTunesFile.FullName));
            }
            else
            {
                return true;
            }
            return false;
        }
    }
}
