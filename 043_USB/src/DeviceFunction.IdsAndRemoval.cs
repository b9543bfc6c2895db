using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace USB
{
    /// <summary>The id reading and device removal of DeviceFunction.</summary>
    public partial class DeviceFunction
    {
        /// <summary>The device's most general hardware id (the last one listed), upper case; null when unreadable.</summary>
        public static string getHardwareID(IntPtr deviceInfoSet, SetupApi.SP_DEVINFO_DATA devInfoData)
        {
            List<string> ids = readIds(deviceInfoSet, devInfoData, SetupApi.RegistryProperty.SPDRP_HARDWAREID);
            return ids.Count == 0 ? null : ids[ids.Count - 1].ToUpper();
        }

        /// <summary>The device's first compatible id, upper case; null when it has none.</summary>
        public static string get_compatible_id(IntPtr deviceInfoSet, SetupApi.SP_DEVINFO_DATA devInfoData)
        {
            List<string> ids = readIds(deviceInfoSet, devInfoData, SetupApi.RegistryProperty.SPDRP_COMPATIBLEIDS);
            return ids.Count == 0 ? null : ids[0].ToUpper();
        }

        /// <summary>Removes the present USB device with this hardware id, so Windows finds it anew.</summary>
        public static bool RemoveDevice(string hardwareId)
        {
            IntPtr deviceInfoSet = getDeviceInfoSet("USB", SetupApi.DIGCF_PRESENT | SetupApi.DIGCF_ALLCLASSES);
            if (deviceInfoSet == IntPtr.Zero)
            {
                return false;
            }
            try
            {
                SetupApi.SP_DEVINFO_DATA devInfoData = new SetupApi.SP_DEVINFO_DATA();
                devInfoData.cbSize = Marshal.SizeOf(devInfoData);
                return isExist(deviceInfoSet, hardwareId, ref devInfoData) && SetupApi.SetupDiRemoveDevice(deviceInfoSet, ref devInfoData);
            }
            finally
            {
                SetupApi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        /// <summary>The strings of a multi-string (REG_MULTI_SZ) property.</summary>
        private static List<string> readIds(IntPtr deviceInfoSet, SetupApi.SP_DEVINFO_DATA devInfoData, SetupApi.RegistryProperty property)
        {
            List<string> ids = new List<string>();
            IntPtr buffer = getProperty(deviceInfoSet, devInfoData, property);
            if (buffer == IntPtr.Zero)
            {
                return ids;
            }
            try
            {
                int offset = 0;
                string id;
                while (offset < BUFFER_SIZE && (id = Marshal.PtrToStringAnsi(IntPtr.Add(buffer, offset))).Length > 0)
                {
                    ids.Add(id);
                    offset += id.Length + 1;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ids;
        }
    }
}
