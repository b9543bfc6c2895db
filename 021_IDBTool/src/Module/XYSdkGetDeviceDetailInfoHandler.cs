/*
 * Reads the detail info of one device through the SDK detail call, blocking in the base handler's
 * Handle for up to 30 seconds for the first callback. A per-instance lock keeps calls on the same
 * handler from overlapping, since they share the callback field. The full callback object is
 * returned on success, and null otherwise.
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
    internal class XYSdkGetDeviceDetailInfoHandler : XYSdkBaseHandler
    {
        private int mErrorCode;
        private XYSdkGetDeviceDetailInfoCallbackInfo mCallbackInfo;
        private object mLock = new object();
        public XYSdkGetDeviceDetailInfoHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_GetDeviceDetailInfo), 30)
        {

        }
        public XYSdkGetDeviceDetailInfoCallbackInfo GetDeviceDetailInfo(string deviceConnectId)
        {
            lock (mLock)
            {
                // Cleared so an error path returns null rather than an earlier device's details.
                mCallbackInfo = null;
                try
                {
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode == 0)
                        return mCallbackInfo;
                    Logger.Logger.GetLogger(this).Error("获取苹果详细信息异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                }
                catch(Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("获取苹果详细信息异常", ex);
                }
                return null;
            }
        }
        /// <summary>
        /// Each callback is final: it stores the parsed info and its error code, or -2 when the
        /// JSON cannot be read.
        /// </summary>
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkGetDeviceDetailInfoCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                mCallbackInfo = callBackInfo;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("获取苹果详细信息的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;

        }
    }

}
