using System;
using System.Collections.Generic;
using System.Threading;

namespace USB
{
    /// <summary>
    /// Watches the USB devices: once started it lists them every second and raises
    /// DeviceAddEvent / DeviceRemoveEvent (with DeviceEventArgs) for each device that came or
    /// went, then DeviceDevNodeChange when the list changed. Where there is no SetupAPI (not
    /// Windows) the list is empty.
    /// </summary>
    public class USBClient
    {
        private const int POLL_MS = 1000;
        private static readonly USBClient sInstance = new USBClient();

        private readonly object mLock = new object();
        private Dictionary<string, USBDevice> mDevices = new Dictionary<string, USBDevice>();
        private Timer mTimer;

        public event EventHandler DeviceAddEvent;
        public event EventHandler DeviceRemoveEvent;
        public event EventHandler DeviceDevNodeChange;

        public static USBClient GetInstance()
        {
            return sInstance;
        }

        public void start()
        {
            lock (mLock)
            {
                if (mTimer == null)
                {
                    mTimer = new Timer(o => update(), null, 0, POLL_MS);
                }
            }
        }

        public void stop()
        {
            lock (mLock)
            {
                if (mTimer != null)
                {
                    mTimer.Dispose();
                    mTimer = null;
                }
            }
        }

        /// <summary>Lists the devices now and reports what changed since the last listing.</summary>
        public void update()
        {
            List<USBDevice> added = new List<USBDevice>();
            List<USBDevice> removed = new List<USBDevice>();
            lock (mLock)
            {
                Dictionary<string, USBDevice> now = new Dictionary<string, USBDevice>();
                foreach (USBDevice device in getDeviceList())
                {
                    now[device.InstanceId] = device;
                    if (!mDevices.ContainsKey(device.InstanceId))
                    {
                        added.Add(device);
                    }
                }
                foreach (KeyValuePair<string, USBDevice> old in mDevices)
                {
                    if (!now.ContainsKey(old.Key))
                    {
                        removed.Add(old.Value);
                    }
                }
                mDevices = now;
            }
            foreach (USBDevice device in removed)
            {
                Raise(DeviceRemoveEvent, new DeviceEventArgs(device));
            }
            foreach (USBDevice device in added)
            {
                Raise(DeviceAddEvent, new DeviceEventArgs(device));
            }
            if (added.Count + removed.Count > 0)
            {
                Raise(DeviceDevNodeChange, EventArgs.Empty);
            }
        }

        /// <summary>The USB devices and interfaces present now.</summary>
        public static List<USBDevice> getDeviceList()
        {
            try
            {
                return DeviceFunction.enumDevices("USB", SetupApi.DIGCF_PRESENT | SetupApi.DIGCF_ALLCLASSES);
            }
            catch (DllNotFoundException)
            {
                return new List<USBDevice>();
            }
            catch (EntryPointNotFoundException)
            {
                return new List<USBDevice>();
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

    public static class UsbDeviceHelper
    {
        /// <summary>The phone's USB device and its interfaces: those whose hardware id begins with usbId.</summary>
        public static List<USBDevice> GetUsbDeviceListByUsbId(string usbId)
        {
            if (string.IsNullOrEmpty(usbId))
            {
                return new List<USBDevice>();
            }
            return USBClient.getDeviceList().FindAll(device => device.HId.StartsWith(usbId, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Tells phones from other USB devices by the interfaces they show.</summary>
    public class UsbDeviceManager
    {
        /// <summary>USB class 06: still image (PTP), which iPhones and Android phones show.</summary>
        private const string STILL_IMAGE_CLASS = "CLASS_06";
        /// <summary>The compatible id Windows gives an MTP interface.</summary>
        private const string MTP = "MS_COMP_MTP";

        private static readonly UsbDeviceManager sInstance = new UsbDeviceManager();

        public static UsbDeviceManager GetInstance()
        {
            return sInstance;
        }

        public bool CheckAppleMobile(USBDevice usbDevice)
        {
            return HasInterface(usbDevice, STILL_IMAGE_CLASS);
        }

        public bool CheckAndroidMobile(USBDevice usbDevice)
        {
            return HasInterface(usbDevice, STILL_IMAGE_CLASS) || HasInterface(usbDevice, MTP)
                || UsbDeviceHelper.GetUsbDeviceListByUsbId(usbDevice.USB_ID).Exists(device => device.IsAdbDevice);
        }

        private static bool HasInterface(USBDevice usbDevice, string compatibleId)
        {
            return UsbDeviceHelper.GetUsbDeviceListByUsbId(usbDevice.USB_ID).Exists(device =>
                device.CompatibleId != null && device.CompatibleId.IndexOf(compatibleId, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
