using System.Windows.Forms;

namespace VELRINIX
{
    /// <summary>
    /// 传入动态模块的主参数
    /// </summary>
    public static class MainParan
    {
        /// <summary>
        /// 用于登陆的账户名与密码，可在此处直接赋值
        /// </summary>
        public static string[] LoginArgs = null;
        /// <summary>
        /// 标记应用程序是否重启状态
        /// </summary>
        public static bool RestartApp = false;
    }
}
