namespace VELRINIX
{
    /// <summary>
    /// Plug-ins pass this to SetWindowResource to choose whether the icon and label go to the
    /// taskbar entry or the tray icon.
    /// </summary>
    public enum WindowResourceType
    {
        TaskBar,
        /// <summary>
        /// Value 1; TaskBar is 0 and the default.
        /// </summary>
        Tray
    }

    /// <summary>
    /// FBS中获取Browser功能的接口类，提供了一些常用的Chrome扩展接口
    /// </summary>
    public interface IBrowserContext
    {
        /// <summary>
        /// 执行Js脚本
        /// </summary>
        /// <param name="jsCode">传入Javascript代码</param>
        void ExecuteJavaScript(string jsCode);
        /// <summary>
        /// 设置当前程序的窗体图标
        /// </summary>
        /// <param name="resourceType">设置窗体图标的类型</param>
        /// <param name="iconPath">图标路径</param>
        /// <param name="displayName">显示名称</param>
        void SetWindowResource(WindowResourceType resourceType, string iconPath, string displayName);
    }
}
