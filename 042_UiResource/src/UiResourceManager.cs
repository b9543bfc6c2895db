using System;
using System.IO;
using Logger;
using Newtonsoft.Json.Linq;
using Tools;

namespace UiResource
{
    /// <summary>
    /// 界面资源与主题的管理（单例）。
    /// 界面资源目录为 SwitchUiPath.velrinix 记下的界面包目录，没有时为程序目录上一级的 uiresource；
    /// 主题包解压在 Settings.UpgradeDir 下，旁边的 {目录名}theme.velrinix 记有主题名；
    /// 当前主题（客户端名、主题名）记在 Settings.UpgradeDir 下的 CurrentTheme.velrinix。
    /// </summary>
    public class UiResourceManager
    {
        private const string ThemeInfoFileName = "theme.velrinix";
        private const string CurrentThemeFileName = "CurrentTheme.velrinix";

        private static readonly object sInstanceLock = new object();
        private static UiResourceManager sInstance;

        private IUiResource mUiResource;

        public event EventHandler<ThemeArgs> TaskbarThemeChanged;
        public event EventHandler<ThemeArgs> TrayThemeChanged;

        /// <summary>
        /// 本客户端主题图标在界面资源目录下的子目录
        /// </summary>
        public string Guid { get; set; }

        private UiResourceManager()
        {
            string uiPath = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).FullName, "uiresource");
            string switchUiPathFile = string.Format("{0}\\{1}", Settings.SwitchUiSavePath, "SwitchUiPath.velrinix");
            if (File.Exists(switchUiPathFile))
            {
                uiPath = File.ReadAllText(switchUiPathFile).Trim();
            }
            mUiResource = UiResourceBuilder.Build(uiPath) ?? new FileUiResource(uiPath);

            string[] currentTheme = readCurrentTheme();
            if (currentTheme != null)
            {
                installTheme(currentTheme[1]);
            }
        }

        public static UiResourceManager GetInstance()
        {
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new UiResourceManager();
                    }
                }
            }
            return sInstance;
        }

        public IUiResource GetUiResource()
        {
            return mUiResource;
        }

        /// <summary>
        /// 当前主题名，没有时为空串
        /// </summary>
        public string GetCurrentTheme()
        {
            string[] currentTheme = readCurrentTheme();
            return currentTheme == null ? string.Empty : currentTheme[1];
        }

        /// <summary>
        /// 已安装主题中该客户端的属性（{客户端名}.json 的内容），没有时为空串
        /// </summary>
        public string GetThemeOf(string clientName, string themeName)
        {
            string themeDir = GetThemeDir(themeName);
            string configFile = themeDir == null ? null : Path.Combine(themeDir, clientName + ".json");
            return configFile != null && File.Exists(configFile) ? File.ReadAllText(configFile) : string.Empty;
        }

        /// <summary>
        /// 换用已安装的主题并通知图标变化：0 成功，1 主题未安装，2 主题无法装入
        /// </summary>
        public int SetTheme(string clientName, string themeName, string deviceType)
        {
            if (GetThemeDir(themeName) == null)
            {
                return 1;
            }
            if (!installTheme(themeName))
            {
                return 2;
            }
            File.WriteAllLines(Settings.UpgradeDir + CurrentThemeFileName, new string[] { clientName, themeName });
            Logger.Logger.GetLogger(this).Info("切换主题：" + clientName + "," + themeName + "," + deviceType);
            SwitchTheme();
            return 0;
        }

        /// <summary>
        /// 按当前主题更新任务栏、托盘的显示名与图标
        /// </summary>
        public void SwitchTheme()
        {
            string[] currentTheme = readCurrentTheme();
            if (currentTheme == null)
            {
                return;
            }
            ThemeArgs args = new TaskbarTheme().Switch(currentTheme[0], currentTheme[1]);
            if (args != null && TaskbarThemeChanged != null)
            {
                TaskbarThemeChanged(this, args);
            }
            args = new TrayTheme().Switch(currentTheme[0], currentTheme[1]);
            if (args != null && TrayThemeChanged != null)
            {
                TrayThemeChanged(this, args);
            }
        }

        /// <summary>
        /// 主题名为 themeName 的已安装主题目录，没有时为 null
        /// </summary>
        internal string GetThemeDir(string themeName)
        {
            if (string.IsNullOrEmpty(themeName) || !Directory.Exists(Settings.UpgradeDir))
            {
                return null;
            }
            foreach (string infoFile in Directory.GetFiles(Settings.UpgradeDir, "*" + ThemeInfoFileName))
            {
                try
                {
                    JToken name = JToken.Parse(File.ReadAllText(infoFile)).SelectToken("$..['主题名']");
                    string themeDir = infoFile.Substring(0, infoFile.Length - ThemeInfoFileName.Length);
                    if (name != null && themeName.Equals((string)name) && Directory.Exists(themeDir))
                    {
                        return themeDir;
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error("读取主题信息出错：" + infoFile, e);
                }
            }
            return null;
        }

        private bool installTheme(string themeName)
        {
            string themeDir = GetThemeDir(themeName);
            IUiResource theme = themeDir == null ? null : UiResourceBuilder.Build(themeDir);
            return mUiResource.InstallTheme(theme);
        }

        private string[] readCurrentTheme()
        {
            string currentThemeFile = Settings.UpgradeDir + CurrentThemeFileName;
            string[] lines = File.Exists(currentThemeFile) ? File.ReadAllLines(currentThemeFile) : null;
            return lines != null && lines.Length >= 2 ? lines : null;
        }

        private class TaskbarTheme : SwitchTheme
        {
            protected override string GetDisplayName(string clientName, string themeName)
            {
                return getDisplayNameByConfig(clientName, themeName, DisplayNameMode.taskbar);
            }

            protected override string GetIconPath(string clientName, string themeName)
            {
                return getIconPath(clientName, themeName, IconMode.taskbar);
            }

            protected override void SaveIconFile(string iconPath)
            {
                saveIconFile(iconPath, IconMode.taskbar);
            }
        }

        private class TrayTheme : SwitchTheme
        {
            protected override string GetDisplayName(string clientName, string themeName)
            {
                return getDisplayNameByConfig(clientName, themeName, DisplayNameMode.tray);
            }

            protected override string GetIconPath(string clientName, string themeName)
            {
                return getIconPath(clientName, themeName, IconMode.tray);
            }

            protected override void SaveIconFile(string iconPath)
            {
                saveIconFile(iconPath, IconMode.tray);
            }
        }
    }
}
