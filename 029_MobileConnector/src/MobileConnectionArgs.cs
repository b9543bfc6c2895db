using System;
using AssistantDataProvider;
using MobileBaseLib;

namespace MobileConnector
{
    /// <summary>
    /// The connectors' own event arguments and results, so their subscribers do not depend on
    /// NewAndroidConnection's; a result not given to the constructor is the enum's first value.
    /// </summary>
    public class MobileConnectionArgs : EventArgs
    {
        public string Message { get; private set; }

        public MobileConnectionArgs(string message)
        {
            Message = message;
        }
    }

    public enum MobileConnectorResult { SUCCESSFUL, FAILED, TIMEOUT }

    public enum InstallingUsbDriverResult { SUCCESSFUL, FAILED, TIMEOUT }

    public enum InstallingAdbDriverResult { SUCCESSFUL, FAILED, TIMEOUT }

    public enum GettingMobileInfoResult { SUCCESSFUL, FAILED, TIMEOUT }

    public enum AdbDeviceStatusResult { UNAUTHORIZED, OFFLINE, ONLINE, ERROR }

    public class ConnectingDoneArgs : MobileConnectionArgs
    {
        public MobileConnectorResult MobileConnectorResult { get; private set; }

        public ConnectingDoneArgs(string message, MobileConnectorResult result = default(MobileConnectorResult))
            : base(message)
        {
            MobileConnectorResult = result;
        }
    }

    public class InstallingUsbDriverArgs : MobileConnectionArgs
    {
        public InstallingUsbDriverResult InstallingUsbDriverResult { get; private set; }

        public InstallingUsbDriverArgs(string message, InstallingUsbDriverResult result = default(InstallingUsbDriverResult))
            : base(message)
        {
            InstallingUsbDriverResult = result;
        }
    }

    public class InstallingAdbDriverArgs : MobileConnectionArgs
    {
        public InstallingAdbDriverResult InstallingAdbDriverResult { get; private set; }

        public InstallingAdbDriverArgs(string message, InstallingAdbDriverResult result = default(InstallingAdbDriverResult))
            : base(message)
        {
            InstallingAdbDriverResult = result;
        }
    }

    public class GettingMobileInfoArgs : MobileConnectionArgs
    {
        public GettingMobileInfoResult GettingMobileInfoResult { get; private set; }

        public PhoneDescription MobileInfo { get; private set; }

        public GettingMobileInfoArgs(string message, GettingMobileInfoResult result = default(GettingMobileInfoResult), PhoneDescription mobileInfo = null)
            : base(message)
        {
            GettingMobileInfoResult = result;
            MobileInfo = mobileInfo;
        }
    }

    public class AdbDeviceStatusArgs : MobileConnectionArgs
    {
        public AdbDeviceStatusResult AdbDeviceStatusResult { get; private set; }

        public AdbDeviceStatusArgs(string message, AdbDeviceStatusResult result = default(AdbDeviceStatusResult))
            : base(message)
        {
            AdbDeviceStatusResult = result;
        }
    }

    /// <summary>The phone is connected: what was read of it, its adb function and its model's profile.</summary>
    public class ConnectSucceededArgs : EventArgs
    {
        public PhoneDescription MobileInfo { get; private set; }

        public AndroidFunction AndroidFunc { get; private set; }

        public PhoneInfo PhoneInfo { get; private set; }

        public ConnectSucceededArgs(PhoneDescription mobileInfo, AndroidFunction androidFunc, PhoneInfo phoneInfo)
        {
            MobileInfo = mobileInfo;
            AndroidFunc = androidFunc;
            PhoneInfo = phoneInfo;
        }
    }

    public class ConnectFailedArgs : MobileConnectionArgs
    {
        public ConnectFailedArgs(string message)
            : base(message)
        {
        }
    }
}
