/*
 * Driver installer for Symbian phones, built on EXEDriverInstaller. install asks WebDataProvider
 * for phone info keyed by the SymbianHelp string, copies that info's driver download details into
 * the installer fields, and then defers to the base install. A null, unsupported or error result
 * reports failure instead. excuteCommand moves the driver file to a timestamped name and launches
 * it without waiting. testDriverInstalled checks whether the ActiveSync executables are
 * registered.
 */
using AssistantDataProvider;
using Downloader;
using Logger;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using WebDataType;
using Tools;
namespace USB
{
    public class SymbianDriverInstaller : EXEDriverInstaller
    {
        
        public const string SYMBIAN_MODELNAME = "SymBianMobile";

        /// <summary>
        /// Without phone info, the display name comes from the localized DriverZhuShou string; the
        /// phoneInfo constructor sets no name in this class.
        /// </summary>
        public SymbianDriverInstaller()
            : base()
        {
            this.mName = LocalResString.getInstance().DriverZhuShou;
        }

        public SymbianDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo)
            : base(phoneInfo)
        {
        }

        /// <summary>
        /// The driver MD5 is lowercased here, so a null hash in the phone info throws before the
        /// base install starts.
        /// </summary>
        private void setInstallInfo(AssistantDataProvider.PhoneInfo info)
        {
            mDownloadedPath = info.driverInfo.DRIVER_RELATIVE_PATH;
            mFileName = info.driverInfo.DRIVER_EXE_NAME;
            mDownloadUrl = info.driverInfo.DRIVER_DL_ADDR;
            mMD5 = info.driverInfo.DRIVER_MD5_VALUE.ToLower();
        }

        protected override void install()
        {
            AssistantDataProvider.PhoneInfo phoneInfo = AssistantDataProvider.WebDataProvider.GetInstance().getPhoneInfo("", LocalResString.getInstance().SymbianHelp);
            // The two sentinel objects are compared by reference, so only those exact instances,
            // or null, lead to a reported failure.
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
                string destFileName = Path.Combine(CommonHelper.getCurrentDiskPath(), CommonHelper.getNowString() + CommonHelper.getPostfixWithDot(mPath));
                if (File.Exists(destFileName)) File.Delete(destFileName);
                // Move, unlike a copy, leaves nothing at mPath. Process.Start returns at once, so
                // true means the installer started, not that it finished.
                File.Move(mPath, destFileName);
                Process.Start(new ProcessStartInfo(destFileName));     //启动执行文件进行安装。
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected override bool testDriverInstalled()
        {
            return isActiveSyncReady();
        }

        /// <summary>
        /// 判断是否安装 ActiveSync
        /// </summary>
        /// <returns></returns>
        public bool isActiveSyncReady()
        {
            // Opens the App Paths key read-only and checks each subkey's default value, trimmed,
            // against the two quoted executable names. A missing key or no match gives false.
            using (RegistryKey actsync = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths", false))
            {
                if (actsync != null)
                {
                    foreach (string enumKey in actsync.GetSubKeyNames())
                    {
                        using (RegistryKey sub = actsync.OpenSubKey(enumKey, false))
                        {
                            if (sub != null)
                            {
                                // The "" default makes a subkey with no default value compare as
                                // an empty string instead of failing on null.
                                string val = sub.GetValue("", "").ToString();
                                val = val.Trim();
                                if (val == "\"WCESMGR.EXE\"" || val == "\"WCESCOMM.EXE\"")
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }
    }
}
