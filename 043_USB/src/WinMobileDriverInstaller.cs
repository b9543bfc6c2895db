/*
 * Driver installer for Windows Mobile phones, shaped like the Symbian one. install fetches phone
 * info keyed by the DriverInstallHelp string and passes its driver download details to the base
 * install. A null, unsupported or error result reports failure instead. excuteCommand moves the
 * driver file to a timestamped name and starts it without waiting for it to finish.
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
    public class WinMobileDriverInstaller : EXEDriverInstaller
    {
        
        public const string WINMOBILE_MODELNAME = "winmobile";

        /// <summary>
        /// Without phone info, the display name comes from the localized DriverZhuShou string.
        /// </summary>
        public WinMobileDriverInstaller() : base()
        {
            this.mName = LocalResString.getInstance().DriverZhuShou;
        }

        public WinMobileDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo) : base(phoneInfo)
        {
        }

        private  void setInstallInfo(AssistantDataProvider.PhoneInfo info)
        {
            mDownloadedPath = info.driverInfo.DRIVER_RELATIVE_PATH;
            mFileName = info.driverInfo.DRIVER_EXE_NAME;
            mDownloadUrl = info.driverInfo.DRIVER_DL_ADDR;
            mMD5 = info.driverInfo.DRIVER_MD5_VALUE.ToLower();
        }

       protected override void install()
       {
           AssistantDataProvider.PhoneInfo phoneInfo = AssistantDataProvider.WebDataProvider.GetInstance().getPhoneInfo("", LocalResString.getInstance().DriverInstallHelp);
           // Only the exact sentinel instances and null are rejected; any other phone info object
           // goes on to the base install.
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
               // After the move, nothing remains at mPath, so a later call would throw and return
               // false.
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
           // The driver counts as installed only if dbgedtcn.dll exists in the Windows system
           // directory; nothing else about it is checked.
           return System.IO.File.Exists(System.IO.Path.Combine(Environment.SystemDirectory, "dbgedtcn.dll"));
       }
    }
}
