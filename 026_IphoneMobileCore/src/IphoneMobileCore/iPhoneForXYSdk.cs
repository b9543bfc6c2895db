using IDBTool;
using IDBTool.BaseXYSdk;

namespace IphoneMobileCore
{
    /// <summary>
    /// One iPhone connected through XYSdk: the SDK that reported it and the connection id that
    /// every SDK call for it takes.
    /// </summary>
    public class iPhoneForXYSdk
    {
        public iPhoneForXYSdk(XYSdk xySdk, XYSdkDeviceConnectSucceededEventArgs args)
        {
            XYSdk = xySdk;
            DeviceConnectId = args.DeviceConnectId;
            DeviceId = args.DeviceId;
            ConnectInfo = args;
        }

        /// <summary>
        /// What the SDK told of the phone when it connected (name, type, battery, jailbreak, ...).
        /// </summary>
        public XYSdkDeviceConnectSucceededEventArgs ConnectInfo { get; private set; }

        public XYSdk XYSdk { get; private set; }

        public string DeviceConnectId { get; private set; }

        /// <summary>
        /// The phone's UDID.
        /// </summary>
        public string DeviceId { get; private set; }

        public bool IsPaired { get; set; }
    }
}
