using System.Collections.Generic;
using MobileBaseLib;
using Tools.AsyncTransaction;

namespace NewAndroidConnection
{
    /// <summary>
    /// One step of connecting an Android phone. AndroidConnection hands every notice to the
    /// current state, under its lock; a state answers the notices of its step and ignores the
    /// others. A state's work (Begin) starts when it is entered after the phone was plugged in, or
    /// at the plug-in notice when it was entered before it (InitState runs before the connector
    /// listens, so nothing is raised until the plug-in).
    /// </summary>
    public abstract class AndroidConnectionState
    {
        internal virtual void EnterAction(AndroidConnection connection)
        {
            if (!string.IsNullOrEmpty(connection.GetUsbId()))
            {
                Begin(connection);
            }
        }

        internal virtual void ExitAction(AndroidConnection connection)
        {
        }

        protected virtual void Begin(AndroidConnection connection)
        {
        }

        internal virtual void NotifyUsbDevicePlugIn(AndroidConnection connection, string usbId)
        {
            Begin(connection);
        }

        /// <summary>
        /// False when the connection must handle a USB removal itself (it then checks whether the
        /// phone is gone, through NotifyCustomEvent).
        /// </summary>
        internal virtual bool CanNotifyUsbDeviceRemove(AndroidConnection connection)
        {
            return false;
        }

        /// <summary>A USB device whose id holds the phone's was removed.</summary>
        internal virtual void NotifyCustomEvent(AndroidConnection connection, string hId)
        {
            connection.HandleUsbHidRemoved(hId);
        }

        internal virtual void NotifyUsbDeviceListChanged(AndroidConnection connection, List<USB.USBDevice> usbDevices) { }
        internal virtual void NotifyGettingUsbInfoSuccessful(AndroidConnection connection) { }
        internal virtual void NotifyGettingUsbInfoFailed(AndroidConnection connection) { }
        internal virtual void NotifyWaitingForAdbUsbDeviceTimeout(AndroidConnection connection) { }
        internal virtual void NotifyUsbDriverInstallingBegin(AndroidConnection connection) { }
        internal virtual void NotifyUsbDriverInstallingEnd(AndroidConnection connection) { }
        internal virtual void NotifyUsbDriverInstallingSuccessful(AndroidConnection connection) { }
        internal virtual void NotifyUsbDriverInstallingFailed(AndroidConnection connection) { }
        internal virtual void NotifyAdbDriverInstallingBegin(AndroidConnection connection) { }
        internal virtual void NotifyAdbDriverInstallingEnd(AndroidConnection connection) { }
        internal virtual void NotifyAdbDriverInstallingSuccessful(AndroidConnection connection) { }
        internal virtual void NotifyAdbDriverInstallingFailed(AndroidConnection connection) { }
        internal virtual void NotifyAdbDriverCheckingTimeout(AndroidConnection connection) { }
        internal virtual void NotifyUserSureUsbDebugOpen(AndroidConnection connection) { }
        internal virtual void NotifyWaitingForAdbDeviceTimeout(AndroidConnection connection) { }
        internal virtual void NotifyWaitingForAdbDeviceOnlineTimeout(AndroidConnection connection) { }
        internal virtual void NotifyAdbDeviceRemoved(AndroidConnection connection, Adb.AdbDevice adbDevice) { }
        internal virtual void NotifyGettingMobileInfoSuccessful(AndroidConnection connection, AndroidFunction androidFunction, PhoneDescription phoneDescription) { }
        internal virtual void NotifyGettingMobileInfoFailed(AndroidConnection connection) { }

        internal virtual void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.State = new GettingMobileInfoState();
        }

        internal virtual void NotifyAdbDeviceUnauthorized(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.State = new WaitingForAdbDeviceOnlineState(connection, true);
        }

        internal virtual void NotifyAdbDeviceOffline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.State = new WaitingForAdbDeviceOnlineState(connection, false);
        }

        /// <summary>Reports the failure and ends the connecting.</summary>
        protected static void Fail(AndroidConnection connection, string reason)
        {
            connection.RaiseConnectingFailed(reason);
            connection.State = new CloseState();
        }
    }

    /// <summary>
    /// USB debugging is taken to be on: finds the phone's USB device, checks (or installs) its USB
    /// driver and then the driver of its adb interface, and waits for the adb device.
    /// </summary>
    public class InitialState : AndroidConnectionState
    {
        private AsyncTransactionAtom adbDeviceWait;

        protected override void Begin(AndroidConnection connection)
        {
            connection.CheckUsbInfo();
        }

        internal override void NotifyGettingUsbInfoSuccessful(AndroidConnection connection)
        {
            connection.RaiseBeginInstallingUsbDriver();
            connection.StartUsbDriverCheck();
        }

        internal override void NotifyGettingUsbInfoFailed(AndroidConnection connection)
        {
            connection.StartUsbMonitoring();
        }

        internal override void NotifyUsbDeviceListChanged(AndroidConnection connection, List<USB.USBDevice> usbDevices)
        {
            connection.StopUsbMonitoring();
            connection.CheckUsbInfo();
        }

        internal override void NotifyWaitingForAdbUsbDeviceTimeout(AndroidConnection connection)
        {
            connection.RaiseUsbDeviceNotFound();
            Fail(connection, string.Empty);
        }

        internal override void NotifyUsbDriverInstallingBegin(AndroidConnection connection)
        {
            connection.InstallUsbDriver();
        }

        internal override void NotifyUsbDriverInstallingEnd(AndroidConnection connection)
        {
            NotifyUsbDriverInstallingSuccessful(connection);
        }

        internal override void NotifyUsbDriverInstallingSuccessful(AndroidConnection connection)
        {
            connection.RaiseUsbDriverInstallSucceeded();
            connection.RefreshDriverState();
            // Without an adb interface on the phone's USB device, USB debugging is off.
            if (connection.FindAdbUsbDevice() == null)
            {
                connection.State = new UsbDebugOpenState();
                return;
            }
            connection.RaiseBeginInstallingAdbDriver();
            connection.StartAdbDriverCheck();
        }

        internal override void NotifyUsbDriverInstallingFailed(AndroidConnection connection)
        {
            connection.RaiseUsbDriverInstallFailed();
            Fail(connection, string.Empty);
        }

        internal override void NotifyAdbDriverInstallingBegin(AndroidConnection connection)
        {
            connection.InstallAdbDriver();
        }

        internal override void NotifyAdbDriverInstallingEnd(AndroidConnection connection)
        {
            NotifyAdbDriverInstallingSuccessful(connection);
        }

        internal override void NotifyAdbDriverInstallingSuccessful(AndroidConnection connection)
        {
            connection.RaiseAdbDriverInstallSucceeded();
            Adb.AdbDevice device = connection.SelectAdbDevice();
            if (device == null)
            {
                adbDeviceWait = connection.CreateAdbDeviceWaitTransaction();
            }
            else if (device.State == Adb.AdbDevice.AdbDeviceState.STATUS_DEVICE)
            {
                NotifyAdbDeviceOnline(connection, device);
            }
            else
            {
                NotifyAdbDeviceUnauthorized(connection, device);
            }
        }

        internal override void NotifyAdbDriverInstallingFailed(AndroidConnection connection)
        {
            connection.RaiseAdbDriverInstallFailed();
            Fail(connection, string.Empty);
        }

        internal override void NotifyAdbDriverCheckingTimeout(AndroidConnection connection)
        {
            NotifyAdbDriverInstallingFailed(connection);
        }

        internal override void NotifyWaitingForAdbDeviceTimeout(AndroidConnection connection)
        {
            if (adbDeviceWait != null && !adbDeviceWait.IsSuccessful)
            {
                connection.RaiseAdbDeviceError();
                Fail(connection, string.Empty);
            }
        }

        internal override void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            if (adbDeviceWait != null)
            {
                adbDeviceWait.Succeed();
            }
            base.NotifyAdbDeviceOnline(connection, adbDevice);
        }
    }

    /// <summary>
    /// USB debugging is off: the user is asked to turn it on; the user's word, or an adb interface
    /// appearing on the phone's USB device, starts the connecting again.
    /// </summary>
    public class UsbDebugOpenState : AndroidConnectionState
    {
        protected override void Begin(AndroidConnection connection)
        {
            connection.RaiseNotifyUserOpenUsbDebug();
        }

        internal override void NotifyUserSureUsbDebugOpen(AndroidConnection connection)
        {
            // Removing the device makes Windows enumerate it again, with its adb interface.
            connection.RemoveUsbDevice();
            connection.RefreshDriverState();
            connection.State = new InitialState();
        }

        internal override void NotifyUsbDeviceListChanged(AndroidConnection connection, List<USB.USBDevice> usbDevices)
        {
            if (connection.FindAdbUsbDeviceInList(usbDevices) != null)
            {
                connection.State = new InitialState();
            }
        }
    }

    /// <summary>
    /// The adb device is there but not online (offline, or waiting for the user to allow USB
    /// debugging on the phone); it moves on when the adb server reports it online.
    /// </summary>
    public class WaitingForAdbDeviceOnlineState : AndroidConnectionState
    {
        private bool isUnauthorized;
        private AsyncTransactionAtom onlineWait;

        public WaitingForAdbDeviceOnlineState(AndroidConnection connection, bool isUnauthorized)
        {
            this.isUnauthorized = isUnauthorized;
        }

        protected override void Begin(AndroidConnection connection)
        {
            if (isUnauthorized)
            {
                connection.RaiseAdbDeviceUnauthorized();
                connection.RaiseNotifyUserOpenUsbDebug();
            }
            else
            {
                connection.RaiseAdbDeviceOffline();
                onlineWait = connection.CreateAdbWaitTransaction();
            }
        }

        internal override void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            if (onlineWait != null)
            {
                onlineWait.Succeed();
            }
            connection.RaiseAdbDeviceOnline();
            base.NotifyAdbDeviceOnline(connection, adbDevice);
        }

        internal override void NotifyAdbDeviceUnauthorized(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            if (!isUnauthorized)
            {
                base.NotifyAdbDeviceUnauthorized(connection, adbDevice);
            }
        }

        internal override void NotifyAdbDeviceOffline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        /// <summary>Still offline after the wait: the adb link is bad, the adb server is asked to restart.</summary>
        internal override void NotifyWaitingForAdbDeviceOnlineTimeout(AndroidConnection connection)
        {
            if (connection.adbDevice != null && connection.IsAdbDeviceStillOffline())
            {
                connection.RaiseAdbDeviceError();
                connection.ReStartAdbServer();
            }
        }

        internal override void NotifyUserSureUsbDebugOpen(AndroidConnection connection)
        {
            connection.ReStartAdbServer();
        }

        internal override void NotifyAdbDeviceRemoved(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.State = new InitialState();
        }
    }

    /// <summary>The adb device is online: the phone's information is read.</summary>
    public class GettingMobileInfoState : AndroidConnectionState
    {
        protected override void Begin(AndroidConnection connection)
        {
            connection.RaiseBeginGettingMobileInfo();
            connection.StartMobileInfoRefresh(connection.GetUsbId());
        }

        internal override void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        internal override void NotifyGettingMobileInfoSuccessful(AndroidConnection connection, AndroidFunction androidFunction, PhoneDescription phoneDescription)
        {
            connection.RaiseGettingMobileInfoSucceeded(androidFunction, phoneDescription);
            connection.RaiseConnectingSucceeded();
            connection.State = new IdleState();
        }

        internal override void NotifyGettingMobileInfoFailed(AndroidConnection connection)
        {
            connection.RaiseGettingMobileInfoFailed();
            Fail(connection, string.Empty);
        }
    }

    /// <summary>Connected: only the phone's going away is answered.</summary>
    public class IdleState : AndroidConnectionState
    {
        protected override void Begin(AndroidConnection connection)
        {
            connection.OnConnectionIdle();
        }

        internal override void NotifyUsbDevicePlugIn(AndroidConnection connection, string usbId)
        {
        }

        internal override void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        internal override void NotifyAdbDeviceUnauthorized(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        internal override void NotifyAdbDeviceOffline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.RaiseAdbDeviceOffline();
        }

        internal override void NotifyAdbDeviceRemoved(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
            connection.State = new CloseState();
            connection.RaiseUsbDeviceNotFound();
        }
    }

    /// <summary>The connecting has ended (failed, or the phone is gone): every notice is ignored.</summary>
    public class CloseState : AndroidConnectionState
    {
        internal override void EnterAction(AndroidConnection connection)
        {
        }

        internal override void NotifyUsbDevicePlugIn(AndroidConnection connection, string usbId)
        {
        }

        internal override bool CanNotifyUsbDeviceRemove(AndroidConnection connection)
        {
            return true;
        }

        internal override void NotifyCustomEvent(AndroidConnection connection, string hId)
        {
        }

        internal override void NotifyAdbDeviceOnline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        internal override void NotifyAdbDeviceUnauthorized(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }

        internal override void NotifyAdbDeviceOffline(AndroidConnection connection, Adb.AdbDevice adbDevice)
        {
        }
    }

    /// <summary>Set aside by Disactive: nothing is answered until Active takes the connection up again.</summary>
    public class DisactiveState : CloseState
    {
    }
}
