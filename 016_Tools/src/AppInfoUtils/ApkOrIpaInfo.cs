namespace Tools.AppInfoUtils
{
    /// <summary>
    /// 安装包（.apk/.ipa）的信息；AppIcon 为图标在包内的路径，提取后为图标文件路径
    /// </summary>
    public class ApkOrIpaInfo
    {
        public string ApkOrIpaPath { get; set; }

        public string PackageName { get; set; }

        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string AppIcon { get; set; }
    }
}
