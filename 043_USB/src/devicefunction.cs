using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;
using System.Management;

namespace USB
{
    public partial class DeviceFunction
    {
        private static readonly uint BUFFER_SIZE = 513;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<USBDevice> enumDevices(string enumerator, int flag)
        {
           IntPtr deviceInfoSet = getDeviceInfoSet(enumerator, flag);
            if (deviceInfoSet == IntPtr.Zero)
            {
                return new List<USBDevice>();
            }
            List<USBDevice> result = getDevicesAndroid(deviceInfoSet);
            SetupApi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            result.Reverse();
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr getDeviceInfoSet(string enumerator, int flag)
        {
            IntPtr deviceInfoSet = SetupApi.SetupDiGetClassDevs(IntPtr.Zero, enumerator, IntPtr.Zero, flag);
            if (deviceInfoSet.ToInt32() == -1)
            {
                return IntPtr.Zero;
            }
            return deviceInfoSet;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<USBDevice> getDevicesAndroid(IntPtr deviceInfoSet)
        {
            List<USBDevice> result = null;
            SetupApi.SP_DEVINFO_DATA devInfoData;
            uint i;
            result = new List<USBDevice>();
            devInfoData = new SetupApi.SP_DEVINFO_DATA();
            devInfoData.cbSize = Marshal.SizeOf(devInfoData);
            i = 0;
            while (SetupApi.SetupDiEnumDeviceInfo(deviceInfoSet, i, ref devInfoData))
            {
                string hardwareId = getHardwareID(deviceInfoSet, devInfoData);
                if (hardwareId != null)
                {
                    string InstanceID = getInstanceID(deviceInfoSet, devInfoData);
                    if (InstanceID != null)
                    {
                        USBDevice device = new USBDevice();
                        device.HId = hardwareId;
                        device.CompatibleId = get_compatible_id(deviceInfoSet, devInfoData);
                        device.InstanceId = InstanceID;

                        result.Add(device);
                    }
                }
                i++;
            }
            return result;
        }

        //Gets the devInstanceID
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string getInstanceID(IntPtr deviceInfoSet, SetupApi.SP_DEVINFO_DATA devInfoData)
        {
            StringBuilder instanceIDBuilder = new StringBuilder((int)DeviceFunction.BUFFER_SIZE);
            int requiredSize = 0;
            if (SetupApi.SetupDiGetDeviceInstanceId(deviceInfoSet, ref devInfoData, instanceIDBuilder, (int)DeviceFunction.BUFFER_SIZE, out requiredSize))
            {
                string instanceID = instanceIDBuilder.ToString();
                return instanceID;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr getProperty(IntPtr devInfoSet, SetupApi.SP_DEVINFO_DATA devInfoData, SetupApi.RegistryProperty flag)
        {
            uint propertyRegDataType = 0;
            // 分配内存
            IntPtr prtPropertyBuffer = Marshal.AllocHGlobal((int)BUFFER_SIZE);
            uint nSize = 0;
            if (SetupApi.SetupDiGetDeviceRegistryProperty(devInfoSet, ref devInfoData, (uint)flag, out propertyRegDataType, prtPropertyBuffer, BUFFER_SIZE, out nSize))
            {
                return prtPropertyBuffer;
            }
            else
            {
                return IntPtr.Zero;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string RawSerializeToString(IntPtr buffer)
        {
            byte[] tmp = new byte[2048];
            int size = Marshal.SizeOf(tmp[0]) * tmp.Length;
            try
            {
                Marshal.Copy(buffer, tmp, 0, size);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return "";
            }
            string multiSZ = Encoding.Default.GetString(tmp);
            multiSZ = multiSZ.Substring(0, multiSZ.IndexOf('\0') + 1);

            // Split the data at the zero-terminator
            int nullIndex = -1;

            while ((nullIndex = multiSZ.IndexOf("\0")) > 0)
            {
                string hardwareId = multiSZ.Substring(0, nullIndex);
                hardwareId = hardwareId.ToUpper();
                {
                    bool vpFind = true;
                    foreach (string tmpHardwareId in hardwareId.Split('&'))
                    {
                        if (!isSameID(tmpHardwareId))
                        {
                            vpFind = false;
                            break;
                        }
                    }
                    if (vpFind)
                    {
                        return hardwareId;
                    }
                }

                multiSZ = multiSZ.Substring(nullIndex + 1, multiSZ.Length - nullIndex - 1);
            }
            return "";
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool isSameID(string checkID)
        {
            if (checkID.IndexOf("USB_COMPOSITE") != -1)
            {
                return true;
            }
            if (checkID.IndexOf("GOOGLECOMPOSITE") != -1)
            {
                return true;
            }
            if (checkID.IndexOf("VID_18D1&CC00") != -1)
            {
                return true;
            }

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool isExist(IntPtr buffer, string hardware, ref SetupApi.SP_DEVINFO_DATA devInfoData)
        {
            for (uint i = 0; SetupApi.SetupDiEnumDeviceInfo(buffer, i, ref devInfoData); i++)
            {
                string hardwareID = DeviceFunction.getHardwareID(buffer, devInfoData);

                if (!string.IsNullOrEmpty(hardwareID) && hardwareID == hardware)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
