/*
 * Carries the data of one driver-uninstall notification: a log message and, only when the
 * two-argument constructor is used, the uninstall result. Private setters fix both values at
 * construction, so handlers cannot change what later handlers see.
 */
using System;

namespace IphoneComponent
{
    /// <'summary'>
    /// 卸载iPhone驱动时的通报类参数
    /// </'summary'>
    public class UninstallingIphoneDriverArgs : EventArgs
    {
        /// <'summary'>
        /// 卸载时的日志内容
        /// </'summary'>
        public string Message { get; private set; }

        /// <'summary'>
        /// 卸载iPhone驱动的结果
        /// </'summary'>
        public UninstallingIphoneDriverResult UninstallingPhoneDriverResult { get; private set; }

        /// <'summary'>
        /// 使用日志信息构造通报参数
        /// </'summary'>
        /// <'param name="message">'卸载时的日志内容'</'param'>
        public UninstallingIphoneDriverArgs(string message)
        {
            // The uninstall result stays at its type's default value; a listener gets a real
            // outcome only from the other constructor.
            Message = message;
        }

        /// <'summary'>
        /// 使用日志信息和卸载结果构造通报参数
        /// </'summary'>
        /// <'param name="message">'卸载时的日志内容'</'param'>
        /// <'param name="uninstallingPhoneDriverResult">'卸载iPhone驱动的结果'</'param'>
        public UninstallingIphoneDriverArgs(string message, UninstallingIphoneDriverResult uninstallingPhoneDriverResult)
        {
            Message = message;
            UninstallingPhoneDriverResult = uninstallingPhoneDriverResult;
        }
    }
}
