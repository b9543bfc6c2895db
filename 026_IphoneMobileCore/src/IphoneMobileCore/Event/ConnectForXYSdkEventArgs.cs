using System;

namespace IphoneMobileCore.Event
{
    public class MyDeviceNotificationCallbackInfoForXYSdk
    {
        public NotificationMessage message;
        public iPhoneForXYSdk iphone;
    }

    /// <summary>
    /// A phone connected or disconnected through XYSdk.
    /// </summary>
    public class ConnectForXYSdkEventArgs : EventArgs
    {
        internal ConnectForXYSdkEventArgs(MyDeviceNotificationCallbackInfoForXYSdk cbi)
        {
            Message = cbi.message;
            Iphone = cbi.iphone;
        }

        public NotificationMessage Message { get; private set; }

        public iPhoneForXYSdk Iphone { get; private set; }
    }
}
