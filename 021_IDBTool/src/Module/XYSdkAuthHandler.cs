/*
 * Runs the SDK authorization for a device, retrying the blocking Handle call up to errorCount
 * times under the lock shared by the app-related handlers. Progress callbacks keep the wait going
 * until one reports IsOver or an error. The three events report start, success and failure. Each
 * event is raised on a thread-pool thread, so subscribers run apart from the caller, with no
 * ordering against Auth's return.
 */
using System;
using IDBTool.API;
using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.Module.Base;
using Logger;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading;

namespace IDBTool.Module
{
    /// <summary>
    /// XYSdk苹果授权处理器
    /// </summary>
    internal class XYSdkAuthHandler : XYSdkBaseHandlerForAppRelative
    {
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;

        #region 构造
        public XYSdkAuthHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_Auth), 40)
        {
        }
        #endregion

        #region 苹果授权
        /// <summary>
        /// 苹果授权
        /// </summary>
        /// <param name="deviceConnectId">设备的连接id</param>
        /// <param name="httpProxy">http代理地址</param>
        /// <returns>是否授权成功</returns>
        public bool Auth(string deviceConnectId, string httpProxy, uint errorCount)
        {
            try
            {
                lock (sAppRelativeHandleLock)
                {
                    var dic = new Dictionary<string, object>();
                    dic["deviceconnectid"] = deviceConnectId;
                    // The proxy key is added only when a proxy is given, so an empty string sends
                    // no proxy.
                    if (!string.IsNullOrEmpty(httpProxy))
                        dic["sdkhttpproxy"] = httpProxy;
                    //json解析出来的字段不能用下划线
                    string json = JsonConvert.SerializeObject(dic);
                    OnMobileAuthorizing();
                    // This is a post-decrement on the uint: with errorCount 3 the test sees 3, 2
                    // and 1, so Handle runs at most three times.
                    while (errorCount-- > 0)
                    {
                        mErrorCode = Handle(json);
                        if (mErrorCode == 0)
                        {
                            //授权成功了，不需要多次，跳出循环
                            break;
                        }
                        else
                        {
                            // A failure is only logged here; the loop retries with the same JSON.
                            Logger.Logger.GetLogger(this).InfoFormat("苹果授权异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).InfoFormat("苹果授权异常", ex);
                // Any exception from building the JSON or from Handle becomes -2, so Auth reports
                // failure.
                mErrorCode = -2;
            }
            // The success or failure event is raised after the lock is released, based on the last
            // attempt's code.
            if (mErrorCode == 0)
            {
                OnMobileAuthSucceeded();
                return true;
            }

            OnMobileAuthFailed();
            return false;
        }
        #endregion

        #region 接收回调
        protected override int HandleCallback(string value, ref bool isFinished)
        {
            try
            {
                var callBackInfo = JsonConvert.DeserializeObject<XYSdkAuthCallbackInfo>(value);
                mErrorCode = callBackInfo.SdkErrCode;
                // A successful callback finishes the wait only when IsOver is set; earlier ones
                // are progress steps.
                if (mErrorCode == 0)
                {
                    if (callBackInfo.IsOver)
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
                Logger.Logger.GetLogger(this).InfoFormat("苹果授权回调异常", ex);
                isFinished = true;
                mErrorCode = -2;
            }
            return mErrorCode;
        }
        #endregion

        #region 苹果授权
        /// <summary>
        /// 苹果授权：正在授权
        /// </summary>
        public event EventHandler MobileAuthorizing;
        /// <summary>
        /// 苹果授权：授权成功
        /// </summary>
        public event EventHandler MobileAuthSucceeded;
        /// <summary>
        /// 苹果授权：授权失败
        /// </summary>
        public event EventHandler MobileAuthFailed;

        protected void OnMobileAuthorizing()
        {
            // The subscriber list is read now, so handlers added after this call are not invoked
            // for this event.
            EventHandler handle = MobileAuthorizing;
            
            ThreadPool.QueueUserWorkItem(_ =>
            {
                handle?.Invoke(this, EventArgs.Empty);
            });
        }

        protected void OnMobileAuthSucceeded()
        {
            EventHandler handle = MobileAuthSucceeded;
            ThreadPool.QueueUserWorkItem(_ =>
              {
                  handle?.Invoke(this, EventArgs.Empty);
              });
        }

        protected void OnMobileAuthFailed()
        {
            EventHandler handle = MobileAuthFailed;
            ThreadPool.QueueUserWorkItem(_ =>
              {
                  handle?.Invoke(this, EventArgs.Empty);
              });
        }
        #endregion
    }
}
