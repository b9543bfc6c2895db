using System;
using Microsoft.Win32;
using Tools;

namespace USBUtil
{
    /// <summary>
    /// Where the PC tools are installed, as Windows registers programs (App Paths).
    /// </summary>
    public static class OsToolUtil
    {
        private const string APP_PATHS = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        /// <summary>The registered path of the program run as processName; "" when it is not installed.</summary>
        public static string getProgramInstallPath(string processName)
        {
            string name = processName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? processName : processName + ".exe";
            object path = RegistryHelper.getValue(Registry.LocalMachine, APP_PATHS + name, "");
            return path == null ? "" : path.ToString();
        }
    }
}
