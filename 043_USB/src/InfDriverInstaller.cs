using System;
namespace USB
{
    public class InfDriverInstaller : Installer
    {
        /// <summary>
        /// 构造函数，需要传入手机信息
        /// </summary>
        /// <param name="phoneInfo"></param>
        public InfDriverInstaller(AssistantDataProvider.PhoneInfo phoneInfo)
        {
            mDownloadedPath = phoneInfo.driverInfo.DRIVER_RELATIVE_PATH;
            mFileName = phoneInfo.driverInfo.DRIVER_EXE_NAME;
            mName = phoneInfo.driverInfo.DRIVER_NAME;
            mDownloadUrl = phoneInfo.driverInfo.DRIVER_DL_ADDR;
            mMD5 = phoneInfo.driverInfo.DRIVER_MD5_VALUE.ToLower();
        }

        /// <summary>
        /// 从inf安装驱动，并检查是否安装成功
        /// </summary>
        protected override bool excuteCommand()
        {
            try
            {
                USBUtil.DriverUtil.installDriverFromInf(mPath, PhoneInfo.mobileInfo.HID);
                return USBUtil.DriverUtil.isDriverInstalled(PhoneInfo.mobileInfo.HID) != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
