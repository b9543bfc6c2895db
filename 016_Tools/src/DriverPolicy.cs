using System;
using System.Diagnostics;
using System.IO;

namespace Tools
{
    /// <summary>
    /// 驱动策略：由程序旁的 DriverPolicy.exe（012）修改，参数 1 禁用驱动搜索和 MTP 驱动安装，0 恢复
    /// </summary>
    public static class DriverPolicy
    {
        private const int TIMEOUT = 30000;

        /// <summary>
        /// 运行 DriverPolicy.exe 并等它结束，返回是否成功
        /// </summary>
        public static bool SettingDriverPolicy(bool isDisabled)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DriverPolicy.exe");
            try
            {
                ProcessStartInfo start = new ProcessStartInfo(exe, isDisabled ? "1" : "0");
                start.UseShellExecute = false;
                start.CreateNoWindow = true;
                using (Process process = Process.Start(start))
                {
                    return process.WaitForExit(TIMEOUT) && process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(DriverPolicy)).Error("设置驱动策略失败", ex);
                return false;
            }
        }
    }
}
