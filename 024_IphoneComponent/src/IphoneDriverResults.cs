namespace IphoneComponent
{
    /// <summary>
    /// 下载iPhone组件的结果
    /// </summary>
    public enum DownloadIphoneDriverResult
    {
        DownloadSucc,
        DownloadFail
    }

    /// <summary>
    /// 安装iPhone驱动的结果
    /// </summary>
    public enum InstallingIphoneDriverResult
    {
        InstallIphoneDriverSucc,
        InstallIphoneDriverFail
    }

    /// <summary>
    /// 卸载iPhone驱动的结果
    /// </summary>
    public enum UninstallingIphoneDriverResult
    {
        Succeed,
        Failed
    }

    /// <summary>
    /// 用户对安装iPhone驱动请求的回应
    /// </summary>
    public enum UserConfirmInstallIphoneDriverResult
    {
        Install,
        Ignore
    }
}
