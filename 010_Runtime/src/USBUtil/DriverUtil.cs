using System;
using USB;

namespace USBUtil
{
    /// <summary>
    /// The driver work of 043's installers over USB.DriverFunction (SetupAPI, Windows only): a device
    /// is named by its hardware id and found among the USB devices present.
    /// </summary>
    public static class DriverUtil
    {
        /// <summary>Has Windows enumerate the devices again.</summary>
        public static void refrush()
        {
            DriverFunction.refresh();
        }

        /// <summary>
        /// The present device with this hardware id when its driver is installed (or waits for a
        /// restart); null when there is none.
        /// </summary>
        public static USBDevice isDriverInstalled(string hid)
        {
            foreach (USBDevice device in USBClient.getDeviceList())
            {
                if (string.Equals(device.HId, hid, StringComparison.OrdinalIgnoreCase) && DriverFunction.checkDriver(device.HId, device.InstanceId) > 0)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>Installs the inf's driver for each present device with this hardware id.</summary>
        public static void installDriverFromInf(string infPath, string hid)
        {
            foreach (USBDevice device in USBClient.getDeviceList())
            {
                if (string.Equals(device.HId, hid, StringComparison.OrdinalIgnoreCase))
                {
                    DriverFunction.installDriverFromInf(infPath, device.HId, device.InstanceId);
                }
            }
        }
    }
}
