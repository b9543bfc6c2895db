/*
 * Fetches the installed app list for one device through the SDK list call. It blocks in the base
 * handler's Handle for up to 30 seconds waiting for the first callback, and it holds the lock
 * shared by the app-related handlers, so it does not overlap the other handlers here that take
 * that lock. The single callback carries the error code and the list, and failures yield an empty
 * list.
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
    /// XYSdk获取应用列表处理器
    /// </summary>
    internal class XYSdkGetAppListHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;

        /// <summary>
        /// 返回的应用列表数据
        /// </summary>
        private List<XYSdkAppInfo> mAppList;

        #region 构造
        public XYSdkGetAppListHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_GetAppList), 30)
        {
        }
        #endregion

        #region 获取苹果应用列表
        /// <summary>
        /// 获取苹果应用列表
        /// </summary>
        /// <param name="deviceConnectId">入参：设备的连接id</param>
        /// <returns>出参：苹果应用列表</returns>
        public List<XYSdkAppInfo> GetAppList(string deviceConnectId)
        {
            lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
            {
                // Cleared so a failed call returns an empty list, not the previous device's apps.
                mAppList = null;
                try
                {
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode != 0)
                        Logger.Logger.GetLogger(this).Error("获取苹果应用列表异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("获取苹果应用列表异常", ex);
                }
                // An empty result may mean an error or a device with no apps; only the log tells
                // them apart.
                return mAppList ?? new List<XYSdkAppInfo>();
            }
        }
        #endregion

        #region 接收回调
        /// <summary>
        /// Each callback ends the wait; a deserialization failure reports -2.
        /// </summary>
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkGetAppListCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                mAppList = callBackInfo.AppList;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("获取苹果列表的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;
        }
        #endregion
    }
}
