using System;

namespace Adb
{
    public delegate void AdbDeviceEventHandler(AdbDevice device);

    /// <summary>A phone as the adb server lists it: its serial and its state.</summary>
    public class AdbDevice
    {
        /// <summary>The values of State.</summary>
        public static class AdbDeviceState
        {
            public const int STATUS_OFFLINE = 0;
            public const int STATUS_DEVICE = 1;
            public const int STATUS_USAUTHORIZED = 2;
        }

        /// <summary>Raised with the new state when it changes.</summary>
        public event Action<int> DeviceStateChanged;

        public string SerialNumber { get; private set; }

        /// <summary>What tells one phone from another: the adb server knows a phone only by its serial.</summary>
        public string InstanceId
        {
            get { return SerialNumber; }
        }

        public int State { get; private set; }

        public AdbDevice(string serialNumber, int state)
        {
            SerialNumber = serialNumber;
            State = state;
        }

        public void setState(int state)
        {
            State = state;
            Action<int> handler = DeviceStateChanged;
            if (handler != null)
            {
                handler(state);
            }
        }

        /// <summary>The phone has left the adb server: whoever holds it sees it offline.</summary>
        public void TriggerRemove()
        {
            if (State != AdbDeviceState.STATUS_OFFLINE)
            {
                setState(AdbDeviceState.STATUS_OFFLINE);
            }
        }
    }
}
