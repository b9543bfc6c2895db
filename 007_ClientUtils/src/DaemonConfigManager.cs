using System.Configuration;

namespace ClientUtils
{
    /// <summary>
    /// 手机守护程序的配置：服务器下发的包名和广播目标写入 App setting "daemonPackage"、"daemonServer"，
    /// Tools.AndroidDaemonConfig 从那里读取
    /// </summary>
    public static class DaemonConfigManager
    {
        public static void UpdateDaemon(string package, string activity, string activity2, string server, string md5, string url, string v_code)
        {
            Logger.Logger.GetLogger(typeof(DaemonConfigManager)).Info("update daemon: " + package + " " + activity + " " + activity2 + " " + server + " " + url + " " + md5 + " " + v_code);
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            setValue(config, "daemonPackage", package);
            setValue(config, "daemonServer", server);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        private static void setValue(Configuration config, string key, string value)
        {
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value ?? string.Empty);
        }
    }
}
