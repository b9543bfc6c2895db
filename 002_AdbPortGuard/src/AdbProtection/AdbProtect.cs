using System.Collections.Generic;
using System.Diagnostics;
using Adb;
using AdbPortGuard;
using Tools;

namespace AdbProtection
{
    /// <summary>The client's own adb server: started on a free port and stopped again (by 002's AdbRecoveryWorker).</summary>
    public class AdbProtect
    {
        private IAdbRecovery recovery = new AdbRecoveryWorker(new List<string>());

        public bool StartAdb()
        {
            return recovery.StartAdb();
        }

        public bool KillAdb()
        {
            return recovery.StopAdb();
        }

        /// <summary>Obfuscated member called after the own server is killed; stand-in: it does nothing.</summary>
        public static void pKi14rdPH()
        {
        }
    }

    public static class AdbHelper
    {
        /// <summary>Kills the running programs whose process name is in the black list.</summary>
        public static void KillOtherAdb(List<string> blackList)
        {
            foreach (string name in blackList)
            {
                foreach (Process process in Process.GetProcessesByName(name))
                {
                    Logger.Logger.GetLogger(typeof(AdbHelper)).Info("kill " + name + " " + process.Id);
                    process.Kill();
                }
            }
        }

        /// <summary>Starts an adb server listening on the port; true when it runs.</summary>
        public static bool StartMyAdb(int port)
        {
            return CommandHelper.excute(AdbClient.GetAdbExeName(), "-P " + port + " start-server", false).ExitCode == 0;
        }
    }
}
