using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace IphoneComponent
{
    /// <summary>
    /// 本机已安装的苹果软件，以及苹果组件的安装、卸载
    /// </summary>
    public static class AppleUtils
    {
        public class VersionInfo1
        {
            public string DisplayName;
            public string DisplayVersion;
        }

        private const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// 卸载项里发行者为Apple Inc.的软件，按卸载项名索引（32位、64位注册表都查）
        /// </summary>
        public static Dictionary<string, VersionInfo1> GetAppleAppVersions()
        {
            var versions = new Dictionary<string, VersionInfo1>();
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                try
                {
                    using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (RegistryKey uninstall = root.OpenSubKey(UNINSTALL_KEY))
                    {
                        if (uninstall == null)
                            continue;
                        foreach (string name in uninstall.GetSubKeyNames())
                        {
                            using (RegistryKey app = uninstall.OpenSubKey(name))
                            {
                                if (app != null && (app.GetValue("Publisher") as string) == "Apple Inc.")
                                    versions[name] = new VersionInfo1 { DisplayName = app.GetValue("DisplayName") as string, DisplayVersion = app.GetValue("DisplayVersion") as string };
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger("AppleUtils").Error("读取苹果软件安装信息异常", ex);
                }
            }
            return versions;
        }

        /// <summary>
        /// iTunes的组件是否齐全；isHandy为用户手动检测，检测方法相同
        /// </summary>
        public static bool IsItunesVersionCorrect(bool isHandy)
        {
            return DetectIphoneComponent.GetInstance().CheckIphoneComponentSupport() == DetectIphoneComponent.INSTALL_PLUGS.NO_NEED;
        }

        /// <summary>
        /// 用本地的组件安装包安装（isInstall为false时卸载）苹果组件，结果由IphoneDriverManager的事件通知
        /// </summary>
        public static void RunAppleInstall(bool isInstall)
        {
            IphoneDriverManager.GetInstance().RunInstall(isInstall);
        }
    }
}
