using System.IO;

namespace UiResource
{
    /// <summary>
    /// 界面资源：按路径取资源数据，可装上一个主题（主题中有的资源优先）
    /// </summary>
    public interface IUiResource
    {
        byte[] GetData(string path);
        Stream GetStream(string path);
        string[] GetKeys();
        bool InstallTheme(IUiResource resource);
        bool UninstallTheme();
        string GetThemePath();
    }
}
