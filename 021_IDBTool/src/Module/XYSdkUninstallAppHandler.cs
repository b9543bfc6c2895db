/*
 * Removes an app, given its bundle id, from a device through the SDK uninstall call. It holds the
 * lock shared by the app-related handlers and blocks in the base handler's Handle, which allows 20
 * seconds for the first callback. True is returned only when the callback's error code is 0; every
 * other outcome is logged and gives false.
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
    /// XYSdk：卸载苹果应用
    /// </summary>
    internal class XYSdkUninstallAppHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        #region 构造
        public XYSdkUninstallAppHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_UninstallApp), 20)
        {
        }
        #endregion

        #region 卸载苹果应用
        public bool UninstallApp(string deviceConnectId, string bundleId)
        {
            lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
            {
                try
                {
                    // The request JSON holds the device id and the bundle id under deviceconnectid
                    // and appbundleid.
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId }, { "appbundleid", bundleId } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode == 0)
                        return true;
                    Logger.Logger.GetLogger(this).Error("卸载苹果应用异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("卸载苹果应用异常", ex);
                }
                return false;
            }
        }
        #endregion

        #region 接收回调
        /// <summary>
        /// The single callback is final; its SdkErrCode becomes the result, or -2 if the JSON
        /// cannot be read.
        /// </summary>
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkUninstallAppCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("卸载苹果应用的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;
        }
        #endregion
    }
}
