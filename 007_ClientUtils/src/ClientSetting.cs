using System.Windows.Forms;

namespace ClientUtils
{
    /// <summary>
    /// 客户端的窗口（由承载页面的外壳程序设置）：对话框以 MaximumForm 为父窗口，选择后还原 MainForm
    /// </summary>
    public static class ClientSetting
    {
        public static Form MainForm { get; set; }

        public static Form MaximumForm { get; set; }
    }
}
