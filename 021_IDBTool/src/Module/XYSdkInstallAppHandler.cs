/*
 * Installs an app package from a host path onto a device through the SDK install call. It blocks
 * in the base handler's Handle for up to 60 seconds for the first callback and holds the lock
 * shared by the app-related handlers. Callbacks with a zero error code keep the wait going until
 * one of type 516 arrives, while an error code ends it at once. InstallApp returns null on success
 * or the error's text.
 */
using System;
using System.Collections.Generic;
using IDBTool.API;
using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.Module.Base;
using Logger;
using Newtonsoft.Json;

namespace IDBTool.Module
{
    /// <summary>
    /// XYSdk安装苹果应用处理器
    /// </summary>
    internal class XYSdkInstallAppHandler : XYSdkBaseHandlerForAppRelative
    {

        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        #region 构造
        public XYSdkInstallAppHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_InstallApp), 60)
        {
        }
        #endregion

        #region 安装苹果应用
        /// <summary>
        /// 安装苹果应用
        /// </summary>
        /// <param name="deviceConnectId">设备的连接id</param>
        /// <param name="ipaPath">IPA路径</param>
        /// <returns></returns>
        public string InstallApp(string deviceConnectId, string ipaPath)
        {
            try
            {
                lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
                {
                    //json解析出来的字段不能用下划线
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId }, { "appintalltype", 0 }, { "appipapath", ipaPath } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    return mErrorCode == 0 ? null : XYSdkApi.ConvertErrCodeToString(mErrorCode);
                }
            }
            catch (Exception ex)
            {
                // An exception is reported as text with its details instead of being thrown.
                return "安装苹果应用异常:" + ex;
            }
        }
        #endregion

        #region 接收回调
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkInstallAppCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                if (mErrorCode == 0)
                {
                    // Other callback types with no error are progress steps and are ignored.
                    if (callBackInfo != null && callBackInfo.CallbackType == 516)
                    {
                        isFinished = true;
                    }
                }
                else
                {
                    isFinished = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("安装苹果应用回调异常", ex);
                isFinished = true;
                mErrorCode = -2;
            }
            return mErrorCode;
        }
        #endregion
    }
}
