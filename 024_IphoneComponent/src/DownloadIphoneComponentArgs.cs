using System;

namespace IphoneComponent
{
    /// <'summary'>
    /// 通报自动下载Iphone组件时的参数对象
    /// </'summary'>
    public class DownloadIphoneComponentArgs : EventArgs
    {
        /// <'summary'>
        /// 下载时的日志输出
        /// </'summary'>
        public string Message { get; private set; }

        /// <'summary'>
        /// 下载iPhone组件的结果
        /// </'summary'>
        public DownloadIphoneDriverResult DownloadIphoneDriverResult { get; private set; }

        /// <'summary'>
        /// 下载的进度
        /// </'summary'>
        public int Progress { get; private set; }

        /// <'summary'>
        /// 使用日志信息构造通报参数
        /// </'summary'>
        /// <'param name="message">'日志信息'</'param'>
        public DownloadIphoneComponentArgs(string message)
        {
            // Progress stays 0 and the result stays at its enum default.
            Message = message;
        }

        /// <'summary'>
        /// 使用日志信息和下载结果构造通报参数
        /// </'summary'>
        /// <'param name="message">'日志信息'</'param'>
        /// <'param name="downloadIphoneDriverResult">'下载iPhone驱动的结果'</'param'>
        public DownloadIphoneComponentArgs(string message, DownloadIphoneDriverResult downloadIphoneDriverResult)
        {
            Message = message;
            // Progress stays 0, so a result notice never carries progress.
            DownloadIphoneDriverResult = downloadIphoneDriverResult;
        }
        /// <'summary'>
        /// 使用日志信息和下载进度
        /// </'summary'>
        /// <'param name="message">'日志信息'</'param'>
        /// <'param name="progress">'下载进度'</'param'>
        public DownloadIphoneComponentArgs(string message, int progress)
        {
            Message = message;
            // Progress is stored unchecked; the result keeps its enum default, so one notice
            // cannot report both.
            Progress = progress;
        }
    }
}
