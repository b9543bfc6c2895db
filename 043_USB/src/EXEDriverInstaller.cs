using System;
using System.Diagnostics;
using System.IO;
using Tools;
namespace USB
{
    public class EXEDriverInstaller : Installer
    {
        public EXEDriverInstaller()
        {

        }

        /// <summary>
        /// 构造函数，需要传入手机信息
        /// </summary>
        /// <param name="phoneInfo"></param>
        public EXEDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo)
        {
            mDownloadedPath = phoneInfo.driverInfo.DRIVER_RELATIVE_PATH;
            mFileName = phoneInfo.driverInfo.DRIVER_EXE_NAME;
            mName = phoneInfo.driverInfo.DRIVER_NAME;
            mDownloadUrl = phoneInfo.driverInfo.DRIVER_DL_ADDR;
            mMD5 = phoneInfo.driverInfo.DRIVER_MD5_VALUE.ToLower();
        }


        /// <summary>
        /// 同上
        /// </summary>
        protected override bool excuteCommand()
        {
            {



                try
                {
                    string vTempTestingDirFullPath = Path.Combine(CommonHelper.getCurrentDiskPath(), CommonHelper.getNowString());

                    if (System.IO.Directory.Exists(vTempTestingDirFullPath))
                    {
                        System.IO.Directory.Delete(vTempTestingDirFullPath);
                    }

                    CommonHelper.copyDirectory(new DirectoryInfo(mLastDirPath),
                        new DirectoryInfo(vTempTestingDirFullPath));

                    mPath = System.IO.Path.Combine(vTempTestingDirFullPath, mFileName);

                    string fileDestDir = System.IO.Path.Combine(vTempTestingDirFullPath, CommonHelper.getNowString() +
                        CommonHelper.getPostfixWithDot(mFileName));

                    System.IO.File.Move(mPath, fileDestDir);

                    Process.Start(new ProcessStartInfo(fileDestDir)).WaitForExit();

                    try
                    {
                        System.IO.Directory.Delete(vTempTestingDirFullPath, true);
                    }
                    catch
                    {

                    }

                    return testDriverInstalled();
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 检查驱动是否已经安装
        /// </summary>
        /// <returns></returns>
        protected virtual bool testDriverInstalled()
        {
            USBUtil.DriverUtil.refrush();
            return USBUtil.DriverUtil.isDriverInstalled(PhoneInfo.mobileInfo.HID) != null;
        }
    }
}
