using System;
using System.Configuration;
using System.Diagnostics;

namespace ClientUtils
{
    /// <summary>
    /// 用资源管理器打开手机的FTP目录（手机端的FTP服务启动之后）
    /// </summary>
    public static class FtpTool
    {
        /// <summary>
        /// FTP服务地址取自 App setting "ftpServer"（host:port），未设置时为本机
        /// </summary>
        public static void OpenFtpByExplorer(string mobilePath)
        {
            string server = ConfigurationManager.AppSettings["ftpServer"];
            string url = "ftp://" + (string.IsNullOrEmpty(server) ? "127.0.0.1" : server) + mobilePath;
            try
            {
                Process.Start("explorer.exe", url);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(FtpTool)).Error("打开FTP目录失败:" + url, ex);
            }
        }
    }
}
