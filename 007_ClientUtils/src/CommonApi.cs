using System;
using Microsoft.Win32;
using Tools;

namespace ClientUtils
{
    /// <summary>
    /// 系统设置：插入手机时的自动播放（AutoRun）和客户端的开机启动
    /// </summary>
    public static class CommonApi
    {
        private const string EXPLORER_POLICIES = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";
        private const string NO_DRIVE_TYPE_AUTORUN = "NoDriveTypeAutoRun";
        private const string RUN = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 客户端运行期间关闭所有驱动器的自动播放，免得手机连上时弹出
        /// </summary>
        public static void DisableAutoRun()
        {
            RegistryHelper.createValue(Registry.CurrentUser, EXPLORER_POLICIES, NO_DRIVE_TYPE_AUTORUN, 0xFF);
        }

        /// <summary>
        /// 恢复系统默认的自动播放设置
        /// </summary>
        public static void EnableAutoRun()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(EXPLORER_POLICIES, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(NO_DRIVE_TYPE_AUTORUN, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(CommonApi)).Error("恢复自动播放失败", ex);
            }
        }

        /// <summary>
        /// 设置（isBoot）或取消开机启动
        /// </summary>
        public static bool SetBootProgram(bool isBoot, string name, string exePath, out string error)
        {
            error = null;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN))
                {
                    if (isBoot)
                    {
                        key.SetValue(name, "\"" + exePath + "\"");
                    }
                    else
                    {
                        key.DeleteValue(name, false);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Logger.Logger.GetLogger(typeof(CommonApi)).Error("设置开机启动失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 是否已设为开机启动（启动项指向 exePath）
        /// </summary>
        public static bool GetBootProgram(string name, string exePath)
        {
            string value = RegistryHelper.getValue(Registry.CurrentUser, RUN, name) as string;
            return value != null && value.Trim('"').Equals(exePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
