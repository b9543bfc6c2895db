using System;
using MobileBaseLib;

namespace NewAndroidConnection
{
    /// <summary>
    /// The connection's event arguments; a result not given to the constructor is the enum's first
    /// value (the Begin events carry none).
    /// </summary>
    public class MobileConnectionArgs : EventArgs
    {
        public string Message { get; private set; }

        public MobileConnectionArgs(string message)
        {
            Message = message;
        }
    }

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

    /// <summary>On success it carries the phone's adb function and what was read of the phone.</summary>
    public class GettingMobileInfoArgs : MobileConnectionArgs
    {
        public GettingMobileInfoResult GettingMobileInfoResult { get; private set; }

        public AndroidFunction AndroidFunction { get; private set; }

        public PhoneDescription MobileInfo { get; private set; }

        public GettingMobileInfoArgs(string message, GettingMobileInfoResult result = default(GettingMobileInfoResult),
            AndroidFunction androidFunction = null, PhoneDescription mobileInfo = null)
            : base(message)
        {
            GettingMobileInfoResult = result;
            AndroidFunction = androidFunction;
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

    public class AndroidConnectionStateArgs : EventArgs
    {
        public AndroidConnectionState PreState { get; private set; }

        public AndroidConnectionState CurrentState { get; private set; }

        public AndroidConnectionStateArgs(AndroidConnectionState preState, AndroidConnectionState currentState)
        {
            PreState = preState;
            CurrentState = currentState;
        }
    }
}
