/*
 * Carries the data of one driver-install notification: a log message and, only when the
 * two-argument constructor is used, the install result. Both properties have private setters, so
 * their values are fixed once built and every handler reads the same data.
 */
using System;

namespace IphoneComponent
{
    /// <'summary'>
    /// 安装iPhone驱动时的通报类参数
    /// </'summary'>
    public class InstallingIphoneDriverArgs : EventArgs
    {
        /// <'summary'>
        /// 安装时的日志内容
        /// </'summary'>
        public string Message { get; private set; }

        /// <'summary'>
        /// 安装iphone驱动的结果
        /// </'summary'>
        public InstallingIphoneDriverResult InstallingPhoneDriverResult { get; private set; }

        /// <'summary'>
        /// 使用日志信息构造通报类参数
        /// </'summary'>
        /// <'param name="message">'安装时的日志内容'</'param'>
        public InstallingIphoneDriverArgs(string message)
        {
            // The result is not assigned here, so it keeps its type's default value; only the
            // two-argument constructor sets it.
            Message = message;
        }

        /// <'summary'>
        /// 使用日志信息和安装结果构造通报类参数
        /// </'summary'>
        /// <'param name="message">'安装时的日志内容'</'param'>
        /// <'param name="installingPhoneDriverResult">'安装iphone驱动的结果'</'param'>
        public InstallingIphoneDriverArgs(string message, InstallingIphoneDriverResult installingPhoneDriverResult)
        {
            Message = message;
            InstallingPhoneDriverResult = installingPhoneDriverResult;
        }
    }
}
