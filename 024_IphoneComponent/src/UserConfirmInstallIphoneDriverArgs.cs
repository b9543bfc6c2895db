/*
 * Carries a request for the user to confirm a driver install, holding the request message and,
 * when given, the user's response result. Private setters mean a response cannot be filled into an
 * existing object by a handler; a new instance built with the second constructor is needed to
 * report it.
 */
using System;

namespace IphoneComponent
{
    /// <'summary'>
    /// 请求响应安装iPhone驱动的参数
    /// </'summary'>
    public class UserConfirmInstallIphoneDriverArgs : EventArgs
    {
        /// <'summary'>
        /// 请求的日志信息
        /// </'summary'>
        public string Message { get; private set; }

        /// <'summary'>
        /// 响应的请求结果
        /// </'summary'>
        public UserConfirmInstallIphoneDriverResult UserConfirmInstallIphoneDriverResult { get; private set; }

        /// <'summary'>
        /// 使用请求信息构造参数对象
        /// </'summary'>
        /// <'param name="message">'请求的日志信息'</'param'>
        public UserConfirmInstallIphoneDriverArgs(string message)
        {
            // The response result keeps its type's default value here, so this form carries only
            // the request text.
            Message = message;
        }

        /// <'summary'>
        /// 使用请求信息和响应结果构造参数对象
        /// </'summary'>
        /// <'param name="message">'请求的日志信息'</'param'>
        /// <'param name="userConfirmInstallIphoneDriverResult">'响应的请求结果'</'param'>
        public UserConfirmInstallIphoneDriverArgs(string message,
            UserConfirmInstallIphoneDriverResult userConfirmInstallIphoneDriverResult)
        {
            // Message and response are set together, so an instance that carries a response always
            // has its message as well.
            Message = message;
            UserConfirmInstallIphoneDriverResult = userConfirmInstallIphoneDriverResult;
        }
    }
}
