using System;

namespace USB
{
    /// <summary>
    /// A USB device or interface as SetupAPI lists it. HId is its most general hardware id, e.g.
    /// USB\VID_18D1&amp;PID_4EE2 for a phone and USB\VID_18D1&amp;PID_4EE2&amp;MI_01 for one of its
    /// interfaces; USB_ID is the phone's part of it.
    /// </summary>
    public class USBDevice
    {
        /// <summary>The compatible id of Android's adb interface (class FF, subclass 42, protocol 01).</summary>
        private const string ADB_INTERFACE = "CLASS_FF&SUBCLASS_42&PROT_01";

        public string HId { get; set; }

        public string CompatibleId { get; set; }

        public string InstanceId { get; set; }

        public string USB_ID
        {
            get
            {
                int index = HId.IndexOf("&MI_", StringComparison.OrdinalIgnoreCase);
                return index < 0 ? HId : HId.Substring(0, index);
            }
        }

        public string VID
        {
            get { return IdPart("VID_"); }
        }

        public string PID
        {
            get { return IdPart("PID_"); }
        }

        public bool IsAdbDevice
        {
            get { return CompatibleId != null && CompatibleId.IndexOf(ADB_INTERFACE, StringComparison.OrdinalIgnoreCase) >= 0; }
        }

        /// <summary>The four hex digits after the key; empty when the id has none.</summary>
        private string IdPart(string key)
        {
            int index = HId.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            return index < 0 || index + key.Length + 4 > HId.Length ? string.Empty : HId.Substring(index + key.Length, 4);
        }
    }

    public class DeviceEventArgs : EventArgs
    {
        public USBDevice Device { get; private set; }

        public DeviceEventArgs(USBDevice device)
        {
            Device = device;
        }
    }

    /// <summary>A driver or tool install, as its listener and its canceller see it.</summary>
    public interface IInstaller
    {
        void installAsyn(OnDriverInstallListener listener);

        void cancel();
    }

    /// <summary>The steps of a driver install: its download, then its install.</summary>
    public interface OnDriverInstallListener
    {
        void onDownloadStart(string name);

        void onDownloadProgress(string name, long finished, long total);

        void onDownloadFinish(string name, bool isSuccess);

        void onInstallStart(string name);

        void onInstallFinished(string name, bool isSuccess);
    }
}
