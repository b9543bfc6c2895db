/*
 * Carries one classification result and the arguments of the connected and disconnected events.
 * GetDeviceType builds UsbDeviceType and OnUsbConnected copies its type and debug flag into
 * UsbConnectedEventArgs.
 */
using System;
using Logger;
using USB;

namespace MobileSentry {
    public class UsbDeviceType {
        // Properties
        public UsbDeviceTypeEnum UsbTypeMode { get; set; }

        public USBDevice UsbDevice { get; set; }

        /// <summary>
        /// Stays false unless set by an object initializer; Unknown and iPhone results never set
        /// it.
        /// </summary>
        public bool IsUsbDebug { get; set; }

        public UsbDeviceType(
            USBDevice usbDevice,
            UsbDeviceTypeEnum usbType
        ) {
            this.UsbDevice = usbDevice;
            this.UsbTypeMode = usbType;
        }
    }

    public class UsbConnectedEventArgs : EventArgs {
        public UsbConnectedEventArgs(UsbDeviceTypeEnum usbDeviceTypeEnum, USBDevice usbDevice)
            : base() {
            this.UsbDeviceTypeEnum = usbDeviceTypeEnum;
            this.UsbDevice = usbDevice;
        }

        // Properties
        public UsbDeviceTypeEnum UsbDeviceTypeEnum { get; set; }

        public USBDevice UsbDevice { get; set; }

        /// <summary>
        /// Copied from UsbDeviceType.IsUsbDebug by OnUsbConnected after construction.
        /// </summary>
        public bool IsUsbDebug { get; set; }
    }

    public class UsbDisconnectedEventArgs : EventArgs {
        // Properties
        public USBDevice UsbDevice { get; set; }

        public UsbDisconnectedEventArgs(USBDevice usbDevice) {
            this.UsbDevice = usbDevice;
        }
    }
}
