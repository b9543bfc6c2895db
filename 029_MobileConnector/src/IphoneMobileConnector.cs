using System;
using System.Threading;
using AssistantDataProvider;
using IDBTool.BaseXYSdk.CallbackInfos;
using IphoneConnection;
using IphoneMobileCore;
using MobileBaseLib;

namespace MobileConnector
{
    /// <summary>
    /// Connects the iPhone through 025's IphoneMobileConnection (Apple components, Apple service,
    /// trust). Once the phone is connected it reads the phone's description over XYSdk on a pool
    /// thread and reports it with the iOS profile (ConnectSucceeded); the phone's going away is
    /// ConnectFailed. The connection's prompts and the authorisation are passed on as its own
    /// events, and the sentry's word that the USB device left as UsbDeviceRemove.
    /// </summary>
    public class IphoneMobileConnector : MobileConnector
    {
        private IphoneMobileConnection mConnection;

        public event EventHandler<NotifyUserInstallIphoneDriver> NotifyUserInstallIphoneComponent;
        public event EventHandler<MobileConnectionArgs> NotifyUserPressIphoneTrust;
        public event EventHandler<MobileConnectionArgs> UsbDeviceRemove;
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;

        /// <summary>The connected iPhone; null while none is.</summary>
        public iPhoneForXYSdk Iphone { get; private set; }

        public override void Start(string msg = null)
        {
            base.Start(msg);
            IphoneMobileConnection connection = new IphoneMobileConnection();
            connection.IphonConnectSucceed += (s, e) => ThreadPool.QueueUserWorkItem(o => Connect(e.Iphone));
            connection.IphoneConnectFailed += (s, e) =>
            {
                Iphone = null;
                onConnectFailed(this, new ConnectFailedArgs(e.Message));
            };
            connection.NotifyUserInstallIphoneDriver += (s, e) => Raise(NotifyUserInstallIphoneComponent, e);
            connection.NotifyUserPressIphoneTrust += (s, e) => Raise(NotifyUserPressIphoneTrust, new MobileConnectionArgs(e.Message));
            connection.MobileAuthorizing += (s, e) => Raise(MobileAuthorizing, e);
            connection.MobileAuthSucceeded += (s, e) => Raise(MobileAuthSucceeded, e);
            connection.MobileAuthFailed += (s, e) => Raise(MobileAuthFailed, e);
            mConnection = connection;
            connection.Start();
        }

        public override void Stop()
        {
            IsStoping = true;
            if (mConnection != null)
            {
                mConnection.Stop();
                mConnection = null;
            }
            Iphone = null;
            base.Stop();
            IsStoping = false;
        }

        /// <summary>The sentry saw the iPhone leave the USB.</summary>
        public void OnUsbDeviceRemove()
        {
            Raise(UsbDeviceRemove, new MobileConnectionArgs("iPhone已从USB拔出"));
        }

        private void Connect(iPhoneForXYSdk iphone)
        {
            XYSdkGetDeviceDetailInfoCallbackInfo detail = iphone.XYSdk.GetDeviceDetailInfo(iphone.DeviceConnectId);
            if (detail == null)
            {
                onConnectFailed(this, new ConnectFailedArgs(iphone.DeviceId));
                return;
            }
            IphoneDescription des = new IphoneDescription();
            des.VendorName = "Apple";
            des.ModelName = iphone.ConnectInfo.DeviceShowType;
            des.ModelType = detail.ProductType;
            des.ModelNumber = detail.ModelNumber;
            des.RegionInfo = detail.RegionInfo;
            des.DeviceName = detail.DeviceName;
            des.Color = detail.DeviceColor;
            des.OsVersion = detail.ProductVersion;
            des.FirmwareVersion = detail.ProductVersion;
            des.Imei = detail.IMEI;
            des.Imsi = detail.IMSI;
            des.PhoneNumber = detail.PhoneNumber;
            des.UUID = detail.UniqueDeviceID;
            des.SerialNumber = detail.SerialNumber;
            des.ActivationState = detail.ActivationState == "Activated";
            des.IsJailbreak = iphone.ConnectInfo.DeviceJailBreak;
            string error;
            XYSdkGetDeviceCapacityCallbackInfo capacity = iphone.XYSdk.GetDeviceCapacity(iphone.DeviceConnectId, out error);
            if (capacity != null)
            {
                long.TryParse(capacity.DataCapacity, out des.SystemTotalCapacity);
                long.TryParse(capacity.DataAvailable, out des.SystemAvailableCapacity);
                des.InternalTotalSize = des.SystemTotalCapacity;
                des.InternalAvailableSize = des.SystemAvailableCapacity;
                // The size it is sold as, in GB: iPhones come in powers of two (16, 32, 64, ...).
                long gb = 1;
                while (gb * 1000000000L < des.SystemTotalCapacity)
                {
                    gb *= 2;
                }
                des.Storage = gb.ToString();
            }
            Iphone = iphone;
            onConnectSucceeded(this, new ConnectSucceededArgs(des, null, PhoneInfo.createIOSPhoneInfo()));
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
