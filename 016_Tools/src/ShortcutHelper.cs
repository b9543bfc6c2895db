using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Tools
{
    /// <summary>
    /// 桌面与开始菜单快捷方式（Internet Shortcut .url 文件）
    /// </summary>
    public static class ShortcutHelper
    {
        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int eventId, uint flags, IntPtr item1, IntPtr item2);

        private const int SHCNE_ASSOCCHANGED = 0x08000000;

        public static string GetStartMenuPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Programs);
        }

        public static string GetDesktopPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        /// <summary>
        /// 在 directory 下建立指向 targetPath 的快捷方式，返回其路径
        /// </summary>
        public static string CreateShortcuts(string directory, string name, string iconPath, string targetPath)
        {
            string path = Path.Combine(directory, name.EndsWith(".url", StringComparison.OrdinalIgnoreCase) ? name : name + ".url");
            File.WriteAllText(path, "[InternetShortcut]\r\nURL=" + new Uri(Path.GetFullPath(targetPath)).AbsoluteUri
                + "\r\nIconFile=" + iconPath + "\r\nIconIndex=0\r\n");
            return path;
        }

        /// <summary>
        /// 通知资源管理器刷新桌面图标
        /// </summary>
        public static void DeskRefresh()
        {
            SHChangeNotify(SHCNE_ASSOCCHANGED, 0, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
