using System;
using System.Collections.Generic;
using System.Threading;
using IDBTool.API;
using IDBTool.BaseXYSdk;
using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.Module;
using IDBTool.Module.Base;
using Newtonsoft.Json;

namespace IDBTool
{
    /// <summary>
    /// XYSdk入口：打开SDK，把设备回调转成事件，连接成功的设备自动授权，各项操作交给对应的处理器
    /// </summary>
    public class XYSdk
    {
        private static readonly XYSdk sInstance = new XYSdk();

        /// <summary>
        /// 设备回调代理保留引用，防止被回收
        /// </summary>
        private XYSdkApi.DevCallbackMsgDelegate mDeviceCallback;

        private XYSdkAuthHandler mAuthHandler = new XYSdkAuthHandler();

        public static XYSdk Instance
        {
            get { return sInstance; }
        }

        private XYSdk()
        {
            mDeviceCallback = new XYSdkApi.DevCallbackMsgDelegate(deviceCallback);
            mAuthHandler.MobileAuthorizing += (s, e) => raise(MobileAuthorizing);
            mAuthHandler.MobileAuthSucceeded += (s, e) => raise(MobileAuthSucceeded);
            mAuthHandler.MobileAuthFailed += (s, e) => raise(MobileAuthFailed);
        }

        public event EventHandler<XYSdkDeviceConnectSucceededEventArgs> XYSdkDeviceConnectSucceeded;
        public event EventHandler<XYSdkDeviceDisconnectEventArgs> XYSdkDeviceDisconnect;
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;

        private void raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region 打开SDK
        /// <summary>
        /// 初始化SDK，之后设备的连接、断开由设备回调通知
        /// </summary>
        public void OpenSdk()
        {
            int ret = XYSdkApi.InitXYSDK(null, 0, null, 0, mDeviceCallback);
            if (ret != 0)
                Logger.Logger.GetLogger(this).Error("初始化XYSdk异常：" + XYSdkApi.ConvertErrCodeToString(ret));
        }

        private int deviceCallback(IntPtr szIn, int nLength, int n)
        {
            if (szIn == IntPtr.Zero || nLength <= 0)
                return -1;
            // 设备通知来自SDK自己的线程，不应阻止程序退出
            Thread.CurrentThread.IsBackground = true;
            try
            {
                var info = JsonConvert.DeserializeObject<XYSdkCallbackInfo>(XYSdkBaseHandler.readUtf8PtrToString(szIn));
                switch ((XYSdkCallBackType)info.CallbackType)
                {
                    case XYSdkCallBackType.CallBackType_Device_Connect_Suc:
                        var handler = XYSdkDeviceConnectSucceeded;
                        if (handler != null)
                            handler(this, new XYSdkDeviceConnectSucceededEventArgs(info));
                        // 连接成功的设备随即授权，结果由授权事件通知
                        ThreadPool.QueueUserWorkItem(_ => mAuthHandler.Auth(info.DeviceConnectId, null, 3));
                        break;
                    case XYSdkCallBackType.CallBackType_Device_Disconnect:
                        var disconnect = XYSdkDeviceDisconnect;
                        if (disconnect != null)
                            disconnect(this, new XYSdkDeviceDisconnectEventArgs(info));
                        break;
                    default:
                        // 初始化iTunes、开始连接、信任：只记日志
                        Logger.Logger.GetLogger(this).Info("XYSdk设备回调：" + (XYSdkCallBackType)info.CallbackType + "，错误码：" + info.SdkErrCode);
                        break;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("XYSdk设备回调异常", ex);
                return -2;
            }
        }
        #endregion

        #region 操作
        public List<XYSdkAppInfo> GetAppList(string deviceConnectId)
        {
            return new XYSdkGetAppListHandler().GetAppList(deviceConnectId);
        }

        /// <summary>
        /// 安装电脑上的ipa，成功返回null，否则返回错误信息
        /// </summary>
        public string InstallApp(string deviceConnectId, string ipaPath)
        {
            return new XYSdkInstallAppHandler().InstallApp(deviceConnectId, ipaPath);
        }

        /// <summary>
        /// 把ipa上传到手机，成功时result是手机上的ipa路径
        /// </summary>
        public bool UploadAppFile(string deviceConnectId, string ipaFilePath, out string result)
        {
            return new XYSdkUploadAppFileHandler().UploadAppFile(deviceConnectId, ipaFilePath, out result);
        }

        /// <summary>
        /// 安装手机上的ipa，成功返回null，否则返回错误信息
        /// </summary>
        public string InstallAppByDeviceFile(string deviceConnectId, string ipaDevicePath)
        {
            return new XYSdkInstallAppByDeviceFileHandler().InstallAppByDeviceFile(deviceConnectId, ipaDevicePath);
        }

        public bool UninstallApp(string deviceConnectId, string bundleId)
        {
            return new XYSdkUninstallAppHandler().UninstallApp(deviceConnectId, bundleId);
        }

        public XYSdkGetDeviceDetailInfoCallbackInfo GetDeviceDetailInfo(string deviceConnectId)
        {
            return new XYSdkGetDeviceDetailInfoHandler().GetDeviceDetailInfo(deviceConnectId);
        }

        public XYSdkGetDeviceCapacityCallbackInfo GetDeviceCapacity(string deviceConnectId, out string errorMsg)
        {
            return new XYSdkGetDeviceCapacityHandler().GetDeviceCapacity(deviceConnectId, out errorMsg);
        }

        public List<XYSdkContactInfo> GetContactData(string deviceConnectId, out string error)
        {
            return new XYSdkGetContactDataHandler().GetContactData(deviceConnectId, out error);
        }
        #endregion
    }
}
