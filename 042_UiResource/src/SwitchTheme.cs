using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UiResource
{
    /// <summary>
    /// 按主题包切换某处的显示名与图标。
    /// 主题目录下 {客户端名}.json 存各处显示名（键为 DisplayNameMode 的名字），{IconMode}.ico 为各处图标；
    /// 图标存入界面资源目录下以 UiResourceManager.Guid 为名的子目录。
    /// </summary>
    public abstract class SwitchTheme
    {
        public enum DisplayNameMode
        {
            company,
            shortcut,
            taskbar,
            tray
        }

        public enum IconMode
        {
            desktop,
            taskbar,
            tray
        }

        private string mThemeDir;

        protected abstract string GetDisplayName(string clientName, string themeName);

        protected abstract string GetIconPath(string clientName, string themeName);

        protected abstract void SaveIconFile(string iconPath);

        /// <summary>
        /// 切换到已安装的主题 themeName，返回显示名与图标路径
        /// </summary>
        public ThemeArgs Switch(string clientName, string themeName)
        {
            mThemeDir = UiResourceManager.GetInstance().GetThemeDir(themeName);
            if (mThemeDir == null)
            {
                return null;
            }
            ThemeArgs args = new ThemeArgs(GetDisplayName(clientName, themeName), GetIconPath(clientName, themeName));
            SaveIconFile(args.ThemeIconPath);
            return args;
        }

        protected string getDisplayNameByConfig(string clientName, string themeName, DisplayNameMode mode)
        {
            string configFile = Path.Combine(mThemeDir, clientName + ".json");
            string displayName = null;
            if (File.Exists(configFile))
            {
                Dictionary<string, string> config = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(configFile));
                if (config != null)
                {
                    config.TryGetValue(mode.ToString(), out displayName);
                }
            }
            return displayName ?? string.Empty;
        }

        protected string getIconPath(string clientName, string themeName, IconMode mode)
        {
            return Path.Combine(UiResourceManager.GetInstance().Guid ?? string.Empty, mode.ToString() + ".ico");
        }

        protected void saveIconFile(string iconPath, IconMode mode)
        {
            string iconFile = Path.Combine(mThemeDir, mode.ToString() + ".ico");
            if (File.Exists(iconFile))
            {
                string target = Path.Combine(UiResourceManager.GetInstance().GetUiResource().GetThemePath(), iconPath);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(iconFile, target, true);
            }
        }
    }
}
