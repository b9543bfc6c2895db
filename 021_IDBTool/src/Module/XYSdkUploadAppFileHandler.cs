/*
 * Uploads a local app package to a device through the SDK upload call and reports the path the
 * package received on the device. It blocks in the base handler's Handle, with 60 seconds for the
 * first callback, and uses a per-instance lock rather than the shared app lock. Callbacks of type
 * 524 carry the device path and end the wait when IsOver is set; types 517 and 525 are ignored,
 * and an error code ends the wait at once. On success, result holds that device path; otherwise it
 * holds the error text.
 */
using System;
using System.Collections.Generic;
using IDBTool.BaseXYSdk;
using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.API;
using IDBTool.Module.Base;
using Logger;
using Newtonsoft.Json;

namespace IDBTool.Module
{
    /// <summary>
    /// XYSdk上传App处理器
    /// </summary>
    internal class XYSdkUploadAppFileHandler : XYSdkBaseHandler
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;

        /// <summary>
        /// 苹果设备应用包路径
        /// </summary>
        private string mIpaDevicePath;

        /// <summary>
        /// 安装锁
        /// </summary>
        private object mLock = new object();

        #region 构造
        public XYSdkUploadAppFileHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_UploadAppFile), 60)
        {
        }
        #endregion

        #region 安装苹果应用
        /// <summary>
        /// 安装苹果应用
        /// </summary>
        /// <param name="deviceConnectId">入参：设备的连接id</param>
        /// <param name="ipaFilePath">入参：IPA路径</param>
        /// <param name="result">出参：返回值</param>
        public bool UploadAppFile(string deviceConnectId, string ipaFilePath, out string result)
        {
            lock (mLock)
            {
                // Reset first so a call that never receives a path returns null in result, not an
                // earlier path.
                mIpaDevicePath = null;
                result = null;

                try
                {
                    //json解析出来的字段不能用下划线
                    var appData = new Dictionary<string, string> { { "appipapath", ipaFilePath } };
                    // The package path goes in a one-element list under applist, as an object
                    // keyed appipapath.
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId }, { "applist", new List<Dictionary<string, string>> { appData } } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode == 0)
                    {
                        // This is the path from the last non-final 524 callback; it stays null
                        // when none arrived.
                        result = mIpaDevicePath;
                        return true;
                    }
                    else
                    {
                        result = XYSdkApi.ConvertErrCodeToString(mErrorCode);
                        // The request JSON is logged along with the error text.
                        Logger.Logger.GetLogger(this).Error("上传苹果应用异常:" + result + ",Json = " + json);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    result = "上传苹果应用异常";
                    Logger.Logger.GetLogger(this).Error(result, ex);
                    return false;
                }
            }
        }
        #endregion

        #region 接收回调
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkUploadAppFileCallbackInfo>(value);
                int sdkErrorCode = callBackInfo.SdkErrCode;
                if (sdkErrorCode == 0)
                {
                    int callbackType = callBackInfo.CallbackType;
                    switch (callbackType)
                    {
                        case 517://	app文件是否存在回调
                        case 525://	app异常回调
                        break;
                        case 524://安装app文件回调
                            XYSdkUploadAppFileEventArgs eventArgs = new XYSdkUploadAppFileEventArgs(callBackInfo);
                            // The final 524 callback only ends the wait, and the path is taken
                            // from the ones before it: a path callback followed by an IsOver
                            // callback gives that first path.
                            if (callBackInfo.IsOver)
                            {
                                isFinished = true;
                            }
                            else
                            {
                                mIpaDevicePath = eventArgs.AppIpaDevicePath;
                            }
                        break;
                        default:
                            Logger.Logger.GetLogger(this).Warn("上传应用接口出现意料之外的枚举值！");
                            break;
                    }
                }
                else
                {
                    isFinished = true;
                }
                // The code is stored after the switch so that ignored and progress callbacks also
                // record it.
                mErrorCode = sdkErrorCode;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("上传苹果应用的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }

            return mErrorCode;
        }
        #endregion
    }
}
