/*
 * Fetches the list of app sizes for one device by running the SDK size call through the base
 * handler's blocking Handle, under the lock shared by the app-related handlers. The single
 * callback carries the error code and the list. GetAppSizeList returns that list, or an empty list
 * on any failure.
 */
using System;
using System.Collections.Generic;
using IDBTool.API;
using IDBTool.BaseXYSdk.CallbackInfos;
using Logger;
using Newtonsoft.Json;

namespace IDBTool.Module.Base
{
    /// <summary>
    /// 获取苹果应用大小列表处理器
    /// </summary>
    internal class XYSdkGetAppSizeListHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        /// <summary>
        /// 回调数据
        /// </summary>
        private List<XYSdkAppSizeInfo> mXYSdkAppSizeInfoList;

        #region 构造
        /// <summary>
        /// 获取苹果应用大小列表处理器
        /// </summary>
        public XYSdkGetAppSizeListHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_GetAppSize), 30)
        {
        }
        #endregion

        #region 获取苹果应用大小列表
        /// <summary>
        /// 获取苹果应用大小列表
        /// </summary>
        /// <param name="deviceConnectId"></param>
        /// <returns></returns>
        public List<XYSdkAppSizeInfo> GetAppSizeList(string deviceConnectId)
        {
            lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
            {
                // Cleared first so a failed or timed-out call cannot return the previous call's
                // list.
                mXYSdkAppSizeInfoList = null;
                try
                {
                    // The request JSON has a single key, e.g. {"deviceconnectid":"abc"}.
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode != 0)
                        Logger.Logger.GetLogger(this).Error("获取苹果应用大小列表异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("获取苹果应用大小列表异常", ex);
                }
                // Callers always get a list; an empty one may mean failure as well as no apps.
                return mXYSdkAppSizeInfoList ?? new List<XYSdkAppSizeInfo>();
            }
        }
        #endregion

        #region 接收回调
        /// <summary>
        /// Every callback is treated as final. JSON that cannot be read yields -2, which Handle
        /// then returns as the result.
        /// </summary>
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkGetAppSizeCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                mXYSdkAppSizeInfoList = callBackInfo.AppSizeList;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("获取苹果应用大小列表的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;
        }
        #endregion
    }
}
