using System;
using System.Collections.Generic;
using IDBTool.API;
using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.Module.Base;
using MobileUtil2;
using Newtonsoft.Json;

namespace OrderUtils
{
    /// <summary>
    /// 苹果应用安装上报：安装成功后通过 XYSDK 的 SDK_WriteAppInstallPostPlist 向手机写入上报 Plist（带渠道号）
    /// </summary>
    public class XYSdkOrderWorker
    {
        private string mDeviceConnectId;
        private string mChannel;

        private XYSdkOrderWorker(string deviceConnectId, string channel)
        {
            mDeviceConnectId = deviceConnectId;
            mChannel = channel;
        }

        /// <summary>
        /// 为当前 iPhone 创建；手机尚未连接完成时返回 null
        /// </summary>
        public static XYSdkOrderWorker CreateOrder(IIphoneMobile mobile, string channel)
        {
            IphoneMobile iphone = mobile as IphoneMobile;
            if (iphone == null || string.IsNullOrEmpty(iphone.DeviceConnectId))
            {
                return null;
            }
            return new XYSdkOrderWorker(iphone.DeviceConnectId, channel);
        }

        public bool WriteAppInstallPostPlist(string bundleId, string appName, string appVersion, string appStoreId)
        {
            var dic = new Dictionary<string, object> { { "deviceconnectid", mDeviceConnectId }, { "appbundleid", bundleId },
                { "appname", appName }, { "appversion", appVersion }, { "appstoreid", appStoreId }, { "channel", mChannel } };
            return new PostPlistHandler().Write(JsonConvert.SerializeObject(dic));
        }

        private class PostPlistHandler : XYSdkBaseHandlerForAppRelative
        {
            public PostPlistHandler() : base(new XYSdkApiDelegate(XYSdkApi.SDK_WriteAppInstallPostPlist), 20)
            {
            }

            public bool Write(string json)
            {
                lock (sAppRelativeHandleLock)
                {
                    try
                    {
                        int code = Handle(json);
                        if (code == 0)
                            return true;
                        Logger.Logger.GetLogger(this).Error("写入安装上报Plist失败：" + XYSdkApi.ConvertErrCodeToString(code));
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("写入安装上报Plist失败", ex);
                    }
                    return false;
                }
            }

            protected override int HandleCallback(string value, ref bool isFinished)
            {
                isFinished = true;
                try
                {
                    return JsonConvert.DeserializeObject<XYSdkBaseCallbackInfo>(value).SdkErrCode;
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("安装上报Plist的回调异常", ex);
                    return -2;
                }
            }
        }
    }
}
