using System;

namespace UiResource
{
    /// <summary>
    /// 主题切换后的显示名与图标（ThemeIconPath 相对界面资源目录）
    /// </summary>
    public class ThemeArgs : EventArgs
    {
        public string DisplayName { get; private set; }
        public string ThemeIconPath { get; private set; }

        public ThemeArgs(string displayName, string themeIconPath)
        {
            DisplayName = displayName;
            ThemeIconPath = themeIconPath;
        }
    }
}
