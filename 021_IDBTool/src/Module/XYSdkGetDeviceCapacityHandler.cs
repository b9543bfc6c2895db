/*
 * Reads the storage capacity of one device through the SDK capacity call and the base handler's
 * blocking Handle. Unlike the app-related handlers, it locks only its own instance, so it can run
 * alongside app operations, but two calls on the same instance wait for each other. The result is
 * the whole callback object, or null with errorMsg set on failure.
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
    /// XYSdk获取设备容量处理器
    /// </summary>
    internal class XYSdkGetDeviceCapacityHandler : XYSdkBaseHandler
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        /// <summary>
        /// 回调
        /// </summary>
        private XYSdkGetDeviceCapacityCallbackInfo mCallbackInfo;

        /// <summary>
        /// 锁
        /// </summary>
        private object mLock = new object();

        #region 构造
        public XYSdkGetDeviceCapacityHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_GetDeviceCapacity), 30)
        {

        }
        #endregion

        #region 获取苹果设备容量
        /// <summary>
        /// 获取苹果设备容量
        /// </summary>
        /// <param name="deviceConnectId">设备的连接id</param>
        /// <param name="errorMsg">出参：获取失败的原因文本</param>
        /// <returns></returns>
        public XYSdkGetDeviceCapacityCallbackInfo GetDeviceCapacity(string deviceConnectId, out string errorMsg)
        {
            lock (mLock)
            {
                errorMsg = null;
                // Cleared so a failed call cannot return the previous result.
                mCallbackInfo = null;
                try
                {
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    // On success, the callback object stored by HandleCallback is returned as is.
                    if (mErrorCode == 0)
                        return mCallbackInfo;
                    // errorMsg gets the SDK code's text here, or a fixed text when an exception
                    // was caught.
                    errorMsg = "获取苹果设备容量异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode);
                    Logger.Logger.GetLogger(this).Error(errorMsg);
                }
                catch (Exception ex)
                {
                    errorMsg = "获取苹果设备容量异常";
                    Logger.Logger.GetLogger(this).Error(errorMsg, ex);
                }
                return null;
            }
        }
        #endregion

        #region 接收回调
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                // The whole callback info is kept, since it is the return value; unreadable JSON
                // sets -2 and ends the wait.
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkGetDeviceCapacityCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                mCallbackInfo = callBackInfo;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("获取苹果设备容量的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;
        }
        #endregion
    }

}
