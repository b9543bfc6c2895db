using System;
using System.IO;

namespace Tools
{
    /// <summary>
    /// 客户端的目录设置
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// 升级包、主题包的下载目录（以目录分隔符结尾）
        /// </summary>
        public static string UpgradeDir { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Upgrade") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 界面包路径记录文件 SwitchUiPath.velrinix 所在目录
        /// </summary>
        public static string SwitchUiSavePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }
}
