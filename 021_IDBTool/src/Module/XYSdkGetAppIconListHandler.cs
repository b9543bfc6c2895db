/*
 * Fetches icon data for a given list of app bundle ids on one device. It runs the SDK icon call
 * through the base handler's blocking Handle, with a 60-second timeout, under the lock shared by
 * the app-related handlers. The single callback supplies the error code and the icon list, and an
 * empty list is returned on any failure.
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
    /// XYSdk：获取苹果应用图标列表
    /// </summary>
    internal class XYSdkGetAppIconListHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        /// <summary>
        /// 返回的图标数据
        /// </summary>
        private List<XYSdkAppIconInfo> mAppIconList;
        #region 构造
        public XYSdkGetAppIconListHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_GetAppIcon), 60)
        {
        }
        #endregion

        #region 获取苹果应用图标列表
        public List<XYSdkAppIconInfo> GetAppIconList(string deviceConnectId, List< string> bundleIdList)
        {
            lock (XYSdkBaseHandlerForAppRelative.sAppRelativeHandleLock)
            {
                // Reset first so a failed call cannot hand back icons from an earlier request.
                mAppIconList = null;
                try
                {
                    // The bundle ids are serialized as a JSON array under applist; a null list
                    // becomes JSON null.
                    var dic = new Dictionary<string, object> { { "deviceconnectid", deviceConnectId }, { "applist", bundleIdList } };
                    string json = JsonConvert.SerializeObject(dic);
                    mErrorCode = Handle(json);
                    if (mErrorCode != 0)
                        Logger.Logger.GetLogger(this).Error("获取苹果应用图标列表异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("获取苹果应用图标列表异常", ex);
                }
                // Callers always receive a list, empty on error.
                return mAppIconList ?? new List<XYSdkAppIconInfo>();
            }
        }
        #endregion

        #region 接收回调
        /// <summary>
        /// The first callback is final; unreadable JSON sets -2.
        /// </summary>
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkGetAppIconCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                mAppIconList = callBackInfo.AppIconList;
                isFinished = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("获取苹果应用图标的回调异常", ex);
                mErrorCode = -2;
                isFinished = true;
            }
            return mErrorCode;
        }
        #endregion
    }
}
