namespace DynaimicInterface.SilentUtils {
    /// <summary>
    /// 静默任务（由服务器的静默安装配置解析而来）
    /// </summary>
    public interface ISilentTask {
        string ID { get; }
        string MD5 { get; }
        string URL { get; }
        string FilePath { get; }
        string Cmd { get; }
        bool IsCreateIcon { get; }
        bool IsOnlyDownload { get; }
        bool IsSubmitOrder { get; }
        bool IsInstall { get; }
    }

    /// <summary>
    /// 应用所属平台
    /// </summary>
    public enum AppType {
        Android,
        IOS
    }
}
