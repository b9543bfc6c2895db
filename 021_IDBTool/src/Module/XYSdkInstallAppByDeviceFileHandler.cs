/*
 * Installs an app from a package path that is already on the device. It runs the SDK call through
 * the base handler's blocking Handle, with a 60-second limit for the first callback, under the
 * lock shared by the app-related handlers. Callbacks are read until one of type 526 or one with an
 * error arrives. InstallAppByDeviceFile returns null on success and an error text otherwise.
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
    /// XYSdk：安装手机内的苹果应用
    /// </summary>
    internal class XYSdkInstallAppByDeviceFileHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;

        #region 构造
        public XYSdkInstallAppByDeviceFileHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_InstallAppByDeviceFile), 60)
        {
        }
        #endregion

        #region 安装手机内的苹果应用
        /// <summary>
        /// 安装手机内的苹果应用
        /// </summary>
        /// <param name="deviceConnectId">入参：设备的连接id</param>
        /// <param name="ipaDevicePath">入参：苹果设备应用包路径</param>
        /// <returns>出参：返回值</returns>
        public string InstallAppByDeviceFile(string deviceConnectId, string ipaDevicePath)
        {
            try
            {
                lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
                {
                    //json解析出来的字段不能用下划线
                    var appData = new Dictionary<string, string> { { "appipadevicepath", ipaDevicePath } };
                    // The path is sent as a one-element list of objects, e.g.
                    // {"deviceconnectid":"d1","appipadevicepathlist":[{"appipadevicepath":"p"}]}.
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId }, { "appipadevicepathlist", new List<Dictionary<string, string>> { appData } } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    // Null means success, so callers must check for null rather than an empty
                    // string.
                    return mErrorCode == 0 ? null : XYSdkApi.ConvertErrCodeToString(mErrorCode);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are returned as text that includes the exception's details; they are
                // not rethrown.
                return "安装手机内的苹果应用异常:" + ex;
            }
        }
        #endregion

        #region 接收回调
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkInstallAppByDeviceFileCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                if (mErrorCode == 0)
                {
                    int callbackType = callBackInfo.CallbackType;
                    // With a zero error code only type 526 finishes; any other type is logged and
                    // the wait goes on, so an unexpected type alone cannot end the call.
                    switch (callbackType)
                    {
                        case 526:
                            isFinished = true;
                            break;
                        default:
                            Logger.Logger.GetLogger(this).Warn("“安装手机内的苹果应用接口”出现意料之外的枚举值！");
                            break;
                    }
                }
                else
                {
                    // A nonzero error code ends the wait whatever the callback type.
                    isFinished = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("安装手机内的苹果应用的回调异常", ex);
                isFinished = true;
                mErrorCode = -2;
            }
            return mErrorCode;
        }
        #endregion
    }
}
