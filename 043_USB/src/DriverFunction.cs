using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
using USB;
namespace USB
{
    public class DriverFunction
    {
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CM_Get_DevNode_Status(out int pulStatus, out int pulProblemNumber, int dnDevInst, int ulFlags);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CM_Locate_DevNode(out IntPtr pdnDevInst, string pDeviceID, int ulFlags);


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void refresh()
        {
            int devInstRoot = 0;

            if (Win32.CM_Locate_DevNodeA(ref devInstRoot, null, 0) != 0)
            {
                throw new Exception();
            }

            if (Win32.CM_Reenumerate_DevNode(devInstRoot, 0) != 0)
            {
                throw new Exception();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int checkDriver(string hardware_id, string InstanceId)
        {
            IntPtr devInstFound = IntPtr.Zero;
            string instanceId =InstanceId;
            if (DriverFunction.CM_Locate_DevNode(out devInstFound, instanceId, 0) == 0)
            {
                int lpStatus = 0, lpProblemStatus = 0;

                if (DriverFunction.CM_Get_DevNode_Status(out lpStatus, out lpProblemStatus, devInstFound.ToInt32(), 0) == 0)
                {
                    if ((lpStatus & 0x400) == 0x400)
                    {
                        if (lpProblemStatus == 38 || lpProblemStatus == 39)
                        {
                            // 驱动安装成功，重启生效
                            return 1;
                        }
                        else
                        {
                            // 正常
                            return 2;
                        }

                    }
                    else
                    {
                        // 驱动安装失败
                        return 0;
                    }

                }
            }

            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int installAdbDriverFromCommonInf(string filePath, string hardwareId, string instanceID)
        {
            if ((Tools.CheckWinVersion.Detect3264() == Tools.CheckWinVersion.WIN64))
            {
                Process.Start(new ProcessStartInfo(System.IO.Path.Combine(System.Environment.CurrentDirectory, @"lib\silent-driver64.exe"))
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = string.Format("/driver \"{0}\\usb_driver/android_winusb.inf\"", filePath.Substring(0, filePath.LastIndexOf("adb")).Replace("\"", ""))
                }).WaitForExit(); ;
            }
            else
            {
                Process.Start(new ProcessStartInfo(System.IO.Path.Combine(System.Environment.CurrentDirectory, @"lib\silent-driver.exe"))
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = string.Format("/driver \"{0}\\usb_driver/android_winusb.inf\"", filePath.Substring(0, filePath.LastIndexOf("adb")).Replace("\"", ""))
                }).WaitForExit(); ;
            }
            return DriverFunction.checkDriver(hardwareId, instanceID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int installDriverFromInf(string filePath, string hardwareId, string instanceID)
        {
            if ((Tools.CheckWinVersion.Detect3264() == Tools.CheckWinVersion.WIN64))
            {
                Process.Start(new ProcessStartInfo(@"lib\silent-driver64.exe")
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = string.Format("/driver \"{0}\"", (hardwareId + " " + filePath).Replace("\"", ""))
                }).WaitForExit(); ;
                return DriverFunction.checkDriver(hardwareId, instanceID);
            }
            else
            {
                Process.Start(new ProcessStartInfo(@"lib\silent-driver.exe")
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = string.Format("/driver \"{0}\"", (hardwareId + " " + filePath).Replace("\"", ""))
                }).WaitForExit(); ;
                return DriverFunction.checkDriver(hardwareId, instanceID);
            }
        }


    }
}
