using System.Configuration;

namespace Tools
{
    /// <summary>
    /// The phone agent (daemon) the client talks to: the broadcast target that wakes it and its
    /// package, from the app settings "daemonServer" and "daemonPackage" (empty when unset).
    /// </summary>
    public static class AndroidDaemonConfig
    {
        public static string GetBroadcastTarget()
        {
            return ConfigurationManager.AppSettings["daemonServer"] ?? string.Empty;
        }

        public static string GetPackage()
        {
            return ConfigurationManager.AppSettings["daemonPackage"] ?? string.Empty;
        }
    }
}
