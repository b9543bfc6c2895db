using MobileBaseLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Threading;
using Adb;
using USB;
using Logger;
using Tools;
using InfOperater;
using NewAdbDeviceWatcher;
using Tools.AsyncTransaction;
using Monitoring;
using NewAndroidConnection;
namespace NewAndroidConnection
{
    /// <summary>
    /// Holds no logic of its own about which step comes next: each event is handed to _state, and
    /// the state object decides whether to change State and which helper in this class to call.
    /// </summary>
    public class AndroidConnection
    {
        /// <summary>
        /// Raised by OnStateChanged from inside the State setter, after the new state's EnterAction
        /// has run, so handlers run while lockObject is held.
        /// </summary>
        public event EventHandler<AndroidConnectionStateArgs> StateChanged;
        /// <summary>
        /// Raised twice per automatic USB install: once by RaiseBeginInstallingUsbDriver and again
        /// by RaiseBeginInstallingUsbDriverDetail just before the inf install call; the two differ
        /// only in their message.
        /// </summary>
        public event EventHandler<InstallingUsbDriverArgs> BeginInstallingUsbDriver;
        /// <summary>
        /// Carries InstallingUsbDriverResult.SUCCESSFUL or FAILED, depending on whether
        /// RaiseUsbDriverInstallSucceeded or RaiseUsbDriverInstallFailed was called.
        /// </summary>
        public event EventHandler<InstallingUsbDriverArgs> EndInstallingUsbDriver;
        public event EventHandler<InstallingAdbDriverArgs> BeginInstallingAdbDriver;
        public event EventHandler<InstallingAdbDriverArgs> EndInstallingAdbDriver;
        /// <summary>
        /// Paired with EndGettingMobileInfo; on success the end arguments carry the AndroidFunction
        /// and PhoneDescription produced by StartMobileInfoRefresh, and on failure both are null.
        /// </summary>
        public event EventHandler<GettingMobileInfoArgs> BeginGettingMobileInfo;
        public event EventHandler<GettingMobileInfoArgs> EndGettingMobileInfo;
        public event EventHandler<MobileConnectionArgs> NotifyUserOpenUsbDebug;
        /// <summary>
        /// Reports the final outcome; on failure the message is a fixed prefix followed by the
        /// reason string passed to RaiseConnectingFailed.
        /// </summary>
        public event EventHandler<ConnectingDoneArgs> ConnectingDone;
        public event EventHandler<MobileConnectionArgs> UsbDeviceNotFound;
        /// <summary>
        /// One event for all ADB status reports, with the result set to ONLINE, UNAUTHORIZED,
        /// OFFLINE or ERROR by the matching Raise method.
        /// </summary>
        public event EventHandler<AdbDeviceStatusArgs> AdbDeviceStatus;
        /// <summary>
        /// Loop flag for the StartUsbMonitoring poller. It is set true by the constructor and by
        /// StartUsbMonitoring, and set false by Clean, by StopUsbMonitoring and by the monitoring
        /// timeout.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Set only in NotifyUsbDevicePlugIn and cleared in Clean. While false, OnAdbDeviceRemove
        /// ignores removals and NotifyUsbDeviceListChanged does not forward new lists to the state.
        /// </summary>
        private bool _isUsbPlugIn;
        private USBClient _usbClient;
        private AndroidConnectionState _state;
        /// <summary>
        /// Serializes every transition and notification. C# lock is reentrant on the same thread,
        /// so a state handler that calls back into a Notify method or the State setter while
        /// already inside the lock does not deadlock.
        /// </summary>
        private Object lockObject;
        /// <summary>
        /// Written only by SelectUsbDevice when it settles on exactly one device. A failed
        /// selection leaves the previous value in place, and InstallUsbDriver, StartUsbDriverCheck
        /// and TryInstallDriver all read it.
        /// </summary>
        private USB.USBDevice mUsbDevice;
        /// <summary>
        /// Written by FindAdbUsbDevice and FindAdbUsbDeviceInList, and read by InstallAdbDriver and
        /// StartAdbDriverCheck.
        /// </summary>
        private USB.USBDevice mAdbUsbDevice;
        /// <summary>
        /// Latest non-empty USB device list for m_CachedUsbId; NotifyUsbDeviceListChanged replaces
        /// it only when a query returns at least one device.
        /// </summary>
        private List<USB.USBDevice> m_UsbDevices;
        private string mUsbId;
        /// <summary>
        /// USB id taken from the plug-in DeviceInfo; every USB query, removal match and device
        /// removal uses it as the key, and Active returns immediately while it is null or empty.
        /// </summary>
        private string m_CachedUsbId;
        /// <summary>
        /// Default pause of 5000 ms that Pause uses when it is called with 0 or with no argument.
        /// </summary>
        private const int wiatingUsbQueryTime = 5000;
        private const int waitingUsbAdbDriverQueryTime = 5000;
        /// <summary>
        /// Started in the constructor and stopped in RaiseConnectingSucceeded, so it measures from
        /// construction to the first successful connection.
        /// </summary>
        private Stopwatch mStopwatch;
        /// <summary>
        /// The ADB device currently followed; whenever InitState or OnAdbDeviceAdd adopts a device
        /// they attach OnAdbDeviceStateChanged to it, and OnAdbDeviceRemove and Clean detach it
        /// before clearing the field.
        /// </summary>
        internal Adb.AdbDevice adbDevice;
        /// <summary>
        /// Holds the most recent ADB driver install atom committed by InstallAdbDriver; each new
        /// install replaces it.
        /// </summary>
        internal AsyncTransactionAtom adbDriverInstallTransaction;
        /// <summary>
        /// Holds the most recent USB driver install atom committed by InstallUsbDriver; each new
        /// install replaces it.
        /// </summary>
        internal AsyncTransactionAtom usbDriverInstallTransaction;
        /// <summary>
        /// Returns the cached plug-in id, which is an empty string after Clean.
        /// </summary>
        internal string GetUsbId()
        {
            return m_CachedUsbId;
        }
        /// <summary>
        /// Shared instance built at type initialization; the constructor is public, so other
        /// instances can still be created, each with its own state and handlers.
        /// </summary>
        public static AndroidConnection Instance = new AndroidConnection();
        /// <summary>
        /// Starts the activity tracker and the connection stopwatch. The state stays null until
        /// InitState runs, and every Notify method dereferences _state, so InitState has to come
        /// first.
        /// </summary>
        public AndroidConnection()
        {
            _isActive = true;
            lockObject = new Object();
            mStopwatch = new Stopwatch();
            mStopwatch.Start();
            ActivityTracker.Start();
        }
        /// <summary>
        /// Chooses the starting state from what the ADB watcher already knows, so a phone that is
        /// attached before the connection starts does not wait for an add event. Each call
        /// subscribes to the watcher again, so it is meant to be paired with one Clean.
        /// </summary>
        public void InitState(bool isOpenUsbDebug)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[24]).Info(Global.g_logInfoLine[25]);
                //late bind adb device add/remove event
                NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().DeviceAddEvent += OnAdbDeviceAdd;
                NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().DeviceRemoveEvent += OnAdbDeviceRemove;
                //get adb device
                Adb.AdbDevice foundDevice;
                // SelectAdbDevice prefers state 1, then 2, then 0. The branches below map these
                // values the same way OnAdbDeviceAdd does: 1 goes straight to reading phone info,
                // 2 waits with the flag true, and any other value waits with the flag false.
                if ((foundDevice = SelectAdbDevice()) != null)
                {
                    adbDevice = foundDevice;
                    // The handler stays attached until the device is removed or Clean runs.
                    // OnAdbDeviceRemove and Clean are the places that detach it.
                    adbDevice.DeviceStateChanged += OnAdbDeviceStateChanged;
                    if (foundDevice.State == 1)
                    {
                        State = new GettingMobileInfoState();
                    }
                    else if (foundDevice.State == 2)
                    {
                        State = new WaitingForAdbDeviceOnlineState(this, true);
                    }
                    else
                    {
                        State = new WaitingForAdbDeviceOnlineState(this, false);
                    }
                }
                else
                {
                    // No ADB device yet: the caller's flag picks between InitialState (true) and
                    // UsbDebugOpenState (false).
                    if (isOpenUsbDebug)
                    {
                        State = new InitialState();
                    }
                    else
                    {
                        State = new UsbDebugOpenState();
                    }
                }

                Logger.Logger.GetLogger(Global.g_logInfoLine[26]).Info(Global.g_logInfoLine[27]);
            }
        }
        /// <summary>
        /// Unsubscribing sits in try and resetting sits in finally, so the fields are cleared even
        /// if removing a handler throws. The current _state object is not replaced here.
        /// </summary>
        public void Clean()
        {
            try
            {
                ActivityTracker.Stop();

				NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().DeviceAddEvent -= OnAdbDeviceAdd;
				NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().DeviceRemoveEvent -= OnAdbDeviceRemove;

                if (adbDevice != null)
                {
                    adbDevice.DeviceStateChanged -= OnAdbDeviceStateChanged;
                }

                if (_usbClient != null)
                {
                    _usbClient.DeviceDevNodeChange -= OnUsbDeviceListChanged;
                    _usbClient.DeviceRemoveEvent -= OnUsbDeviceRemove;
                }
            }
            catch (Exception exp)
            {
                Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[28] + exp.ToString());
            }
            finally
            {

                // Ends any StartUsbMonitoring loop at its next check, and makes
                // NotifyUsbDeviceListChanged stop forwarding lists.
                _isActive = false;
                _isUsbPlugIn = false;
                mUsbId = String.Empty;
                m_CachedUsbId = String.Empty;
                _usbClient = null;
                mUsbDevice = null;
                adbDevice = null;
            }
        }
        /// <summary>
        /// Adopts the added device only when none is tracked. While one is held, later additions
        /// are logged and ignored, so a second phone does not take over the connection.
        /// </summary>
        private void OnAdbDeviceAdd(Adb.AdbDevice device)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[29]).Info(Global.g_logInfoLine[30]);
                if (adbDevice == null)
                {
                    adbDevice = device;
                    adbDevice.DeviceStateChanged += OnAdbDeviceStateChanged;
                    // Routed through the public Notify methods rather than setting State directly
                    // as InitState does, so the current state decides how to react; the nested
                    // lock taken by those methods is reentrant.
                    if (adbDevice.State == 1)
                    {
                        NotifyAdbDeviceOnline(device);
                    }
                    else if (adbDevice.State == 2)
                    {
                        NotifyAdbDeviceUnauthorized(device);
                    }
                    else
                    {
                        NotifyAdbDeviceOffline(device);
                    }
                }

                Logger.Logger.GetLogger(Global.g_logInfoLine[31]).Info(Global.g_logInfoLine[32]);
            }
        }
        /// <summary>
        /// Runs on the ADB device's own event without taking lockObject here; the Notify methods it
        /// calls take the lock.
        /// </summary>
        private void OnAdbDeviceStateChanged(int state)
        {
            Logger.Logger.GetLogger(Global.g_logInfoLine[33]).Info(Global.g_logInfoLine[34]);
            // Only the value 1 is read from the event argument; for any other value the device's
            // current State is read again, so 2 still routes to unauthorized and everything else
            // to offline.
            if (state == 1)
            {
                NotifyAdbDeviceOnline(adbDevice);
            }
            else
            {
                if (adbDevice.State == 2)
                {
                    NotifyAdbDeviceUnauthorized(adbDevice);
                }
                else
                {
                    NotifyAdbDeviceOffline(adbDevice);
                }

            }
            Logger.Logger.GetLogger(Global.g_logInfoLine[35]).Info(Global.g_logInfoLine[36]);
        }
        /// <summary>
        /// Acts only when the removed device has the same serial number as the tracked one and a
        /// USB plug-in has been recorded; any other removal is just logged.
        /// </summary>
        private void OnAdbDeviceRemove(Adb.AdbDevice device)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[37]).Info(Global.g_logInfoLine[38]);
                if (adbDevice != null)
                    if ((adbDevice.SerialNumber == device.SerialNumber) && _isUsbPlugIn)
                    {
                        // The handler is detached before the field is cleared so the old device
                        // object stops calling back into this connection.
                        adbDevice.DeviceStateChanged -= OnAdbDeviceStateChanged;
                        adbDevice = null;
                        // Calls the state directly instead of NotifyAdbDeviceRemoved because the
                        // lock is already held here, and it passes the removed device because
                        // adbDevice is already null.
                        _state.NotifyAdbDeviceRemoved(this, device);
                    }
                Logger.Logger.GetLogger(Global.g_logInfoLine[39]).Info(Global.g_logInfoLine[40]);
            }
        }
        /// <summary>
        /// The getter reads _state without the lock; only the setter is serialized.
        /// </summary>
        public AndroidConnectionState State
        {
            get
            {
                return _state;
            }
            // Transition order is: ExitAction on the old state, assign the field, EnterAction on
            // the new one, then StateChanged. If EnterAction sets State again on the same thread,
            // the reentrant lock lets the inner transition finish, and raise its StateChanged,
            // before the outer call raises its own. value must not be null, because the log line
            // reads value.GetType().
            internal set
            {
                lock (lockObject)
                {
                    Logger.Logger.GetLogger(Global.g_logInfoLine[41]).Info(String.Format(Global.g_logInfoLine[42], ((_state == null) ? Global.g_logInfoLine[43] : _state.GetType().Name), value.GetType().Name));
                    AndroidConnectionState preState = _state;
                    if (preState != null)
                    {
                        preState.ExitAction(this);
                    }
                    _state = value;
                    _state.EnterAction(this);

                    OnStateChanged(preState, _state);

                    Logger.Logger.GetLogger(Global.g_logInfoLine[44]).Info(String.Format(Global.g_logInfoLine[45], ((preState == null) ? Global.g_logInfoLine[46] : preState.GetType().Name), _state.GetType().Name));
                }
            }
        }
        #region state handler
        /// <summary>
        /// Records the plug-in and takes a first snapshot of the USB devices for that id before the
        /// state is notified, so the state's handler can already use m_CachedUsbId, _usbClient and
        /// m_UsbDevices. The handlers are added on every call.
        /// </summary>
        public void NotifyUsbDevicePlugIn(DeviceInfo deviceInfo)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[47]).Info(Global.g_logInfoLine[48]);
                _isUsbPlugIn = true;
                m_CachedUsbId = deviceInfo.UsbId;
                _usbClient = deviceInfo.UsbClient;
                _usbClient.DeviceDevNodeChange += OnUsbDeviceListChanged;
                _usbClient.DeviceRemoveEvent += OnUsbDeviceRemove;

                m_UsbDevices = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);

                _state.NotifyUsbDevicePlugIn(this, m_CachedUsbId);

                Logger.Logger.GetLogger(Global.g_logInfoLine[49]).Info(Global.g_logInfoLine[50]);
            }
        }
        /// <summary>
        /// Every device-node change triggers a full requery by id rather than using anything from
        /// the event arguments.
        /// </summary>
        private void OnUsbDeviceListChanged(object sender, EventArgs e)
        {
            NotifyUsbDeviceListChanged();
        }
        /// <summary>
        /// Assumes the event arguments are DeviceEventArgs. The as-cast yields null for any other
        /// type, and reading Device from null would throw.
        /// </summary>
        private void OnUsbDeviceRemove(object sender, EventArgs e)
        {
            USB.USBDevice usb_remove_device = (e as DeviceEventArgs).Device;

            lock (lockObject)
            {
                // Matches by substring, so a hardware id that merely contains the cached id counts
                // as removal of this phone. The removal is handled here only when the current
                // state's CanNotifyUsbDeviceRemove returns false.
                if ((usb_remove_device.HId.Contains(m_CachedUsbId)) && (!_state.CanNotifyUsbDeviceRemove(this)))
                {
                    HandleUsbDeviceRemoved(usb_remove_device.HId);
                }
            }
        }

        /// <summary>
        /// Also called by Active when no single USB device can be selected; the state receives the
        /// hardware id through its generic NotifyCustomEvent.
        /// </summary>
        internal void HandleUsbDeviceRemoved(string hId)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[51]).Info(Global.g_logInfoLine[52]);
                _state.NotifyCustomEvent(this, hId);//Presented target device is removed
                Logger.Logger.GetLogger(Global.g_logInfoLine[53]).Info(Global.g_logInfoLine[54]);
            }
        }
        /// <summary>
        /// Reached from device-node changes and from the StartUsbMonitoring poller.
        /// </summary>
        public void NotifyUsbDeviceListChanged()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[55]).Info(Global.g_logInfoLine[56]);
                var usbFindList = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);
                // A non-empty result replaces the cached list. An empty or null result keeps the
                // old list and asks the USBClient singleton, not the client stored from plug-in,
                // to update.
                if ((usbFindList != null) && (usbFindList.Count > 0))
                {
                    m_UsbDevices = usbFindList;

                    if (_isUsbPlugIn)
                    {
                        _state.NotifyUsbDeviceListChanged(this, m_UsbDevices);
                    }
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info(Global.g_logInfoLine[57]);
                    USBClient.GetInstance().update();
                }



                Logger.Logger.GetLogger(Global.g_logInfoLine[58]).Info(Global.g_logInfoLine[59]);
            }

        }
        /// <summary>
        /// This wrapper and the public Notify methods below follow one shape: take the lock, log,
        /// pass the call to the method of the same name on the current state, log again. The state
        /// object holds all the decision logic.
        /// </summary>
        public void NotifyUsbDriverInstallingSuccessful()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[60]).Info(Global.g_logInfoLine[61]);

                _state.NotifyUsbDriverInstallingSuccessful(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[62]).Info(Global.g_logInfoLine[63]);
            }

        }
        public void NotifyUsbDriverInstallingFailed()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[64]).Info(Global.g_logInfoLine[65]);

                _state.NotifyUsbDriverInstallingFailed(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[66]).Info(Global.g_logInfoLine[67]);
            }
        }
        public void NotifyAdbDriverInstallingSuccessful()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[68]).Info(Global.g_logInfoLine[69]);

                _state.NotifyAdbDriverInstallingSuccessful(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[70]).Info(Global.g_logInfoLine[71]);
            }
        }
        public void NotifyAdbDriverInstallingFailed()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[72]).Info(Global.g_logInfoLine[73]);

                _state.NotifyAdbDriverInstallingFailed(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[74]).Info(Global.g_logInfoLine[75]);
            }
        }
        public void NotifyWaitingForAdbDeviceTimeout()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[76]).Info(Global.g_logInfoLine[77]);

                _state.NotifyWaitingForAdbDeviceTimeout(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[78]).Info(Global.g_logInfoLine[79]);
            }
        }
        public void NotifyWaitingForAdbUsbDeviceTimeout()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[80]).Info(Global.g_logInfoLine[81]);

                _state.NotifyWaitingForAdbUsbDeviceTimeout(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[82]).Info(Global.g_logInfoLine[83]);
            }
        }
        /// <summary>
        /// Called from the StartMobileInfoRefresh worker thread; the lock serializes it with USB
        /// and ADB events that arrive at the same time.
        /// </summary>
        public void NotifyGettingMobileInfoSuccessful(AndroidFunction androidFunction, PhoneDescription Debug)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[84]).Info(Global.g_logInfoLine[85]);

                _state.NotifyGettingMobileInfoSuccessful(this, androidFunction, Debug);

                Logger.Logger.GetLogger(Global.g_logInfoLine[86]).Info(Global.g_logInfoLine[87]);
            }
        }
        public void NotifyGettingMobileInfoFailed()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[88]).Info(Global.g_logInfoLine[89]);

                _state.NotifyGettingMobileInfoFailed(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[90]).Info(Global.g_logInfoLine[91]);
            }
        }
        public void NotifyUserSureUsbDebugOpen()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[92]).Info(Global.g_logInfoLine[93]);

                _state.NotifyUserSureUsbDebugOpen(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[94]).Info(Global.g_logInfoLine[95]);
            }
        }
        public void NotifyGettingUsbInfoSuccessful()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[96]).Info(Global.g_logInfoLine[97]);
                _state.NotifyGettingUsbInfoSuccessful(this);
                Logger.Logger.GetLogger(Global.g_logInfoLine[98]).Info(Global.g_logInfoLine[99]);
            }
        }
        public void NotifyGettingUsbInfoFailed()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[100]).Info(Global.g_logInfoLine[101]);
                _state.NotifyGettingUsbInfoFailed(this);
                Logger.Logger.GetLogger(Global.g_logInfoLine[102]).Info(Global.g_logInfoLine[103]);
            }
        }
        /// <summary>
        /// Virtual, as are the other ADB notifications below. OnAdbDeviceAdd,
        /// OnAdbDeviceStateChanged and Active call them through this class, so an override changes
        /// how all of those paths reach the state.
        /// </summary>
        public virtual void NotifyAdbDeviceOnline(Adb.AdbDevice adbDevice)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[104]).Info(Global.g_logInfoLine[105]);

                _state.NotifyAdbDeviceOnline(this, adbDevice);

                Logger.Logger.GetLogger(Global.g_logInfoLine[106]).Info(Global.g_logInfoLine[107]);
            }

        }
        /// <summary>
        /// Active calls this with null when no ADB device can be selected, so a state handling it
        /// must accept a null device.
        /// </summary>
        public virtual void NotifyAdbDeviceRemoved(Adb.AdbDevice adbDevice)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[108]).Info(Global.g_logInfoLine[109]);

                _state.NotifyAdbDeviceRemoved(this, adbDevice);

                Logger.Logger.GetLogger(Global.g_logInfoLine[110]).Info(Global.g_logInfoLine[111]);
            }
        }
        public virtual void NotifyAdbDeviceOffline(Adb.AdbDevice adbDevice)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[112]).Info(Global.g_logInfoLine[113]);

                _state.NotifyAdbDeviceOffline(this, adbDevice);

                Logger.Logger.GetLogger(Global.g_logInfoLine[114]).Info(Global.g_logInfoLine[115]);
            }
        }
        public virtual void NotifyAdbDeviceUnauthorized(Adb.AdbDevice adbDevice)
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[116]).Info(Global.g_logInfoLine[117]);

                _state.NotifyAdbDeviceUnauthorized(this, adbDevice);

                Logger.Logger.GetLogger(Global.g_logInfoLine[118]).Info(Global.g_logInfoLine[119]);
            }
        }
        public virtual void NotifyWaitingForAdbDeviceOnlineTimeout()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[120]).Info(Global.g_logInfoLine[121]);

                _state.NotifyWaitingForAdbDeviceOnlineTimeout(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[122]).Info(Global.g_logInfoLine[123]);
            }
        }
        /// <summary>
        /// Private: raised only by StartUsbDriverCheck when the driver check does not pass, which
        /// tells the state that an install is needed.
        /// </summary>
        private void NotifyUsbDriverInstallingBegin()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[124]).Info(Global.g_logInfoLine[125]);

                _state.NotifyUsbDriverInstallingBegin(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[126]).Info(Global.g_logInfoLine[127]);
            }
        }
        /// <summary>
        /// Private: raised only by StartUsbDriverCheck when checkDriver returns 0 or -1.
        /// </summary>
        private void NotifyUsbDriverInstallingEnd()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[128]).Info(Global.g_logInfoLine[129]);

                _state.NotifyUsbDriverInstallingEnd(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[130]).Info(Global.g_logInfoLine[131]);
            }
        }
        /// <summary>
        /// Raised only by the AsyncWait attached in StartAdbDriverCheck when that wait ends with a
        /// false result.
        /// </summary>
        private void NotifyAdbDriverCheckingTimeout()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[261]).Info(Global.g_logInfoLine[262]);

                _state.NotifyAdbDriverCheckingTimeout(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[263]).Info(Global.g_logInfoLine[264]);
            }
        }
        /// <summary>
        /// Private: raised by StartAdbDriverCheck when checkDriver returns anything other than 0 or
        /// -1.
        /// </summary>
        private void NotifyAdbDriverInstallingBegin()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[265]).Info(Global.g_logInfoLine[266]);

                _state.NotifyAdbDriverInstallingBegin(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[267]).Info(Global.g_logInfoLine[268]);
            }
        }
        /// <summary>
        /// Private: raised by StartAdbDriverCheck when checkDriver returns 0 or -1, and also when
        /// the check throws.
        /// </summary>
        private void NotifyAdbDriverInstallingEnd()
        {
            lock (lockObject)
            {
                Logger.Logger.GetLogger(Global.g_logInfoLine[269]).Info(Global.g_logInfoLine[270]);

                _state.NotifyAdbDriverInstallingEnd(this);

                Logger.Logger.GetLogger(Global.g_logInfoLine[271]).Info(Global.g_logInfoLine[272]);
            }
        }
        #endregion
        /// <summary>
        /// Copies the delegate into a local before invoking it, so a handler removed between the
        /// null test and the call cannot cause a null invocation.
        /// </summary>
        protected void OnStateChanged(AndroidConnectionState preState, AndroidConnectionState currentState)
        {
            var stateChangedEvent = StateChanged;
            if (StateChanged != null)
            {
                stateChangedEvent(this, new AndroidConnectionStateArgs(preState, currentState));
            }
        }
        /// <summary>
        /// Picks the first device in the cached list whose IsAdbDevice is true. When the list is
        /// null or empty the field is left as it was, and its previous value is returned.
        /// </summary>
        internal USBDevice FindAdbUsbDevice()
        {
            if ((m_UsbDevices != null) && (m_UsbDevices.Count != 0))
            {
                mAdbUsbDevice = m_UsbDevices.Find(usbDevice => usbDevice.IsAdbDevice);
            }
            return mAdbUsbDevice;
        }
        /// <summary>
        /// Same search over a caller-supplied list, except that an empty or null list resets
        /// mAdbUsbDevice to null instead of keeping the old value.
        /// </summary>
        internal USBDevice FindAdbUsbDeviceInList(List<USB.USBDevice> list)
        {
            if ((list != null) && (list.Count != 0))
            {
                mAdbUsbDevice = list.Find(usbDevice => usbDevice.IsAdbDevice);
            }
            else
            {
                mAdbUsbDevice = null;
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[132] + m_CachedUsbId + Global.g_logInfoLine[133]);
            }
            return mAdbUsbDevice;
        }
        /// <summary>
        /// Queries by the cached id and builds two lists: exact hardware-id matches, and devices
        /// whose compatible id contains the keyword. With two or more in either list it returns
        /// null. With one in each it returns that device only when both are the same object. With
        /// one exact match and no keyword match it returns that match. mUsbDevice is written only
        /// when a device is returned.
        /// </summary>
        internal USB.USBDevice SelectUsbDevice()
        {
            USB.USBDevice usbDevice = null;
            var usbFindList = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);
            if ((usbFindList != null) && (usbFindList.Count > 0))
            {
                var plugList = usbFindList.FindAll(device => (device.HId == m_CachedUsbId));
                var hdList = usbFindList.FindAll(device => PhoneUsbDeviceHasHdBoot(device.CompatibleId));
                if (plugList.Count >= 2)
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[134] + m_CachedUsbId);
                    return usbDevice;
                }

                if (hdList.Count >= 2)
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[135] + m_CachedUsbId);
                    return usbDevice;
                }

                // Example: one exact match D and one keyword match D selects D; one exact match D
                // and one keyword match E logs the mismatch and returns null.
                if ((plugList.Count == hdList.Count) && (hdList.Count == 1))
                {
                    if (hdList[0] == plugList[0])
                    {
                        usbDevice = hdList[0];
                        mUsbDevice = usbDevice;
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[136] + m_CachedUsbId);
                    }

                    return usbDevice;
                }

                // Reached with zero or one keyword matches. Zero exact matches means no selection,
                // even if one device carries the keyword.
                if (plugList.Count == 0)
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[137]);
                    return usbDevice;
                }

                if (plugList.Count == 1)
                {
                    usbDevice = plugList[0];
                    mUsbDevice = usbDevice;
                }
            }
            else
            {
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[138] + m_CachedUsbId + Global.g_logInfoLine[139]);
            }
            return usbDevice;
        }
        /// <summary>
        /// Watcher list order decides ties. Example: [A state 0, B state 2, C state 2] returns B. A
        /// device whose state is not 0, 1 or 2 is never chosen.
        /// </summary>
        internal Adb.AdbDevice SelectAdbDevice()
        {
            Adb.AdbDevice result = null;
            var adbDevices = NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().getDeviceList();
            if ((adbDevices == null) || (adbDevices.Count == 0))
            {
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[140]);
                return null;
            }
            for (int i = 0; i < adbDevices.Count; i++)
            {
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[141] + i.ToString() + Global.g_logInfoLine[142] + adbDevices[i].SerialNumber);
            }
            result = adbDevices.Find(c => (c.State == 1));
            if (result == null)
            {
                result = adbDevices.Find(c => (c.State == 2));
                if (result == null)
                {
                    result = adbDevices.Find(c => (c.State == 0));
                }
            }

            return result;
        }
        /// <summary>
        /// Blocks the calling thread for up to three one-second passes while the tracked device
        /// still reports state 0. Each pass swaps adbDevice for the watcher's entry with the same
        /// InstanceId. It returns true only if the state is still 0 afterwards, and adbDevice must
        /// be non-null on entry.
        /// </summary>
        internal bool IsAdbDeviceStillOffline()
        {
            for (int i = 0; (adbDevice.State == 0) && (i < 3); i++)
            {
                foreach (Adb.AdbDevice adbdevice in NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().getDeviceList())
                {
                    if (adbDevice.InstanceId == adbdevice.InstanceId)
                    {
                        adbDevice = adbdevice;
                    }
                }

                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[143] + i);
                Thread.Sleep(1000);
            }

            if (adbDevice.State == 0)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 0, which is also the default, means the 5000 ms default; any other value sleeps exactly
        /// that long on the calling thread.
        /// </summary>
        internal void Pause(int milliSeconds = 0)
        {
            if (milliSeconds == 0)
            {
                Thread.Sleep(wiatingUsbQueryTime);
            }
            else
            {
                Thread.Sleep(milliSeconds);
            }
        }
        /// <summary>
        /// The worker polls the USB list once a second and pushes a change notification whenever
        /// the list is non-empty. It reports success only after _isActive turns false, so a stop
        /// through StopUsbMonitoring or Clean must come in time to avoid the timeout path.
        /// </summary>
        internal void StartUsbMonitoring()
        {
            _isActive = true;
            Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[159]);
            AsyncTransactionAtom atom = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
            {
                while (_isActive)
                {
                    var usbFindList = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);
                    if ((usbFindList != null) && (usbFindList.Count > 0))
                    {
                        NotifyUsbDeviceListChanged();
                    }
                    Thread.Sleep(1000);
                }
                t.Succeed();
            }));
            //if time out notify
            AsyncTransaction.AsyncWait(2500, atom, (result) =>
            {
                // A false result clears _isActive, which ends the polling loop at its next check,
                // and then passes the timeout to the state.
                if (!result)
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[144]);
                    _isActive = false;
                    NotifyWaitingForAdbUsbDeviceTimeout();
                }
            });
            atom.Commit();
        }
        internal void StopUsbMonitoring()
        {
            _isActive = false;
        }
        /// <summary>
        /// Returns an atom that has no work and is not committed; the caller must complete it
        /// before the 2000 wait runs out, or NotifyWaitingForAdbDeviceOnlineTimeout is raised.
        /// </summary>
        internal AsyncTransactionAtom CreateAdbWaitTransaction()
        {
            var atom = new AsyncTransactionAtom();
            AsyncTransaction.AsyncWait(2000, atom, (result) =>
            {
                if (!result)
                {
                    NotifyWaitingForAdbDeviceOnlineTimeout();
                }
            });
            return atom;
        }
        /// <summary>
        /// Sets the static InstallRobot.mUsbId before the worker starts. If adbDevice is null when
        /// the worker runs, it only logs, and the atom is neither succeeded nor failed.
        /// </summary>
        internal void StartMobileInfoRefresh(string usbId = null)
        {
            InstallRobot.mUsbId = usbId;
            AsyncTransactionAtom mobileInfoThread = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
            {
                try
                {
                    if (adbDevice != null)
                    {
                        AndroidFunction androidFunction = new AndroidFunction(adbDevice, AndroidDaemonConfig.GetBroadcastTarget());

                        // Runs active(null) on the thread pool at the same time as the description
                        // refresh below. Only CannotInstallDaemon is caught there; the outer try
                        // does not cover that thread.
                        ThreadPool.QueueUserWorkItem(Target =>
                        {
                            try
                            {
                                androidFunction.active(null);
                            }
                            catch (AndroidFunctionException.CannotInstallDaemon)
                            {
                                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[147]);
                            }
                        });

                        PhoneDescription Debug = androidFunction.RefreshPhoneDescription(usbId);
                        // A null description counts as failure. Success also stops the activity
                        // tracker, which is otherwise stopped only by Clean.
                        if (Debug == null)
                        {
                            Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[148] + adbDevice.SerialNumber);
                            t.Fail();
                            NotifyGettingMobileInfoFailed();
                        }
                        else
                        {
                            Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[149] + adbDevice.SerialNumber);
                            t.Succeed();
                            NotifyGettingMobileInfoSuccessful(androidFunction, Debug);
                            ActivityTracker.Stop();
                        }
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[150]);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[151], e);
                    t.Fail();
                    NotifyGettingMobileInfoFailed();
                }
            }));
            mobileInfoThread.Commit();
        }
        internal void OnConnectionIdle()
        {
        }
        //auto install driver
        internal void InstallUsbDriver()
        {
            if (mUsbDevice != null)
            {
                USB.USBDevice usbDevice = mUsbDevice;
                var installDriverThread = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
                {
                    // The returned path is relative to the application directory; a null or empty
                    // result ends the attempt with the failed notification before any file work.
                    string InfPath = InfOperater.Operater.GetInstance().GetDriverPathAndInstall(AppDomain.CurrentDomain.BaseDirectory + Global.g_driverPath, usbDevice.HId);
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[152] + InfPath);
                    if (string.IsNullOrEmpty(InfPath))
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[153]);
                        NotifyUsbDriverInstallingFailed();
                        return;
                    }

                    // Joined by plain string concatenation, so the returned relative path is
                    // appended directly after BaseDirectory.
                    InfPath = AppDomain.CurrentDomain.BaseDirectory + InfPath;

                    InfOperater.Operater.GetInstance().UnEncryptionFiles(InfPath);

                    // Drops the last three characters of the returned path, the same way the ADB
                    // install trims "dratenix.inf.lx" to "dratenix.inf". GetDriverPathAndInstall must
                    // therefore return a name with a three-character suffix.
                    InfPath = InfPath.Substring(0, InfPath.Length - 3);

                    RaiseBeginInstallingUsbDriverDetail();

                    // installDriverFromInf returning 0 is the only success case; any other value
                    // ends in the failed notification.
                    if (DriverFunction.installDriverFromInf(InfPath, usbDevice.HId, usbDevice.InstanceId) == 0)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[154]);
                        NotifyUsbDriverInstallingSuccessful();
                        return;
                    }
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[155]);
                    NotifyUsbDriverInstallingFailed();
                }));

                usbDriverInstallTransaction = installDriverThread;

                // Gives the install a 60000 wait; a false result raises the failed notification.
                AsyncTransaction.AsyncWait(60000, usbDriverInstallTransaction, (result) =>
                {
                    if (!result)
                    {
                        NotifyUsbDriverInstallingFailed();
                    }
                });
                usbDriverInstallTransaction.Commit();
            }
        }
        internal void DoNothing()
        {
        }
        //auto install driver
        internal void InstallAdbDriver(string driverPath = "USB Drivers\\driver0\\dratenix.inf.lx")
        {
            if (mAdbUsbDevice != null)
            {
                USB.USBDevice adbUsbDevice = mAdbUsbDevice;
                var installDriverThread = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[156] + driverPath);
                    if (!InfOperater.Operater.GetInstance().UnEncryptionFiles(driverPath))
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[258]);
                        NotifyAdbDriverInstallingFailed();
                        return;
                    }
                    // Drops the last three characters, so "dratenix.inf.lx" becomes "dratenix.inf". Any path
                    // passed in must carry a three-character suffix on top of the real inf name.
                    driverPath = driverPath.Substring(0, driverPath.Length - 3);

                    RaiseBeginInstallingAdbDriverDetail();

                    // 0 from installAdbDriverFromCommonInf is success; any other value ends in the
                    // failed notification.
                    if (DriverFunction.installAdbDriverFromCommonInf(driverPath, adbUsbDevice.HId, adbUsbDevice.InstanceId) == 0)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[157] + adbUsbDevice.HId);
                        NotifyAdbDriverInstallingSuccessful();
                        return;
                    }
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[158] + adbUsbDevice.HId);
                    NotifyAdbDriverInstallingFailed();
                }));
                adbDriverInstallTransaction = installDriverThread;
                // Same 60000 wait as the USB install, with a false result also reported as an
                // install failure.
                AsyncTransaction.AsyncWait(60000, adbDriverInstallTransaction, (result) =>
                {
                    if (!result)
                    {
                        NotifyAdbDriverInstallingFailed();
                    }
                });
                adbDriverInstallTransaction.Commit();
            }
        }

        internal void OnDriverStepComplete()
        {
        }

        /// <summary>
        /// Like CreateAdbWaitTransaction, but with a 5000 wait that raises
        /// NotifyWaitingForAdbDeviceTimeout, and the atom is returned uncommitted for the caller to
        /// complete.
        /// </summary>
        internal AsyncTransactionAtom CreateAdbDeviceWaitTransaction()
        {
            Logger.Logger.GetLogger(Global.g_logInfoLine[160]).Info(Global.g_logInfoLine[161]);
            var openUsbThread = new AsyncTransactionAtom();
            //if (time out notify user wait on device failed)
            AsyncTransaction.AsyncWait(5000, openUsbThread, (result) =>
            {
                if (!result)
                {
                    NotifyWaitingForAdbDeviceTimeout();
                }
            });
            return openUsbThread;
        }
        #region 驱动安装事务
        /// <summary>
        /// Commits the driver refresh and does not wait for it; an exception is logged and fails
        /// the atom, and no notification is sent.
        /// </summary>
        internal void RefreshDriverState()
        {
            AsyncTransactionAtom ArmedSetupApiCommitChanges_2 = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
            {
                try
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[166]);
                    DriverFunction.refresh();
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[167]);
                    t.Succeed();
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[168] + e.ToString());
                    t.Fail();
                }
            }));
            ArmedSetupApiCommitChanges_2.Commit();
        }
        /// <summary>
        /// Waits on pending Plug and Play installs, passing 0xFFFFFFFF (the Win32 INFINITE value)
        /// so the wait has no timeout, then pauses 100 ms and checks the selected device's driver.
        /// </summary>
        internal AsyncTransactionAtom StartUsbDriverCheck()
        {
            var checkThread = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
            {
                bool bResult = false;
                try
                {
                    var usbDevice = mUsbDevice;

                    SetupApi.CMP_WaitNoPendingInstallEvents(0xFFFFFFFF);

                    Thread.Sleep(100);

                    int result = DriverFunction.checkDriver(usbDevice.HId, usbDevice.InstanceId);
                    // checkDriver results 0 and -1 both count as a present driver; any other value
                    // means an install is needed.
                    if (result == 0)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[169] + usbDevice.USB_ID);
                        bResult = true;
                    }
                    else if (result == -1)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[170] + usbDevice.USB_ID);
                        bResult = true;
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[171] + usbDevice.USB_ID);
                        bResult = false;
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[172] + e.Message);
                    bResult = false;
                }
                if (bResult)
                {
                    NotifyUsbDriverInstallingEnd();
                }
                else
                {
                    NotifyUsbDriverInstallingBegin();
                }
            }));
            checkThread.Commit();
            return checkThread;
        }

        /// <summary>
        /// Same check as StartUsbDriverCheck but for mAdbUsbDevice, with an added 60000 wait that
        /// raises NotifyAdbDriverCheckingTimeout on a false result.
        /// </summary>
        internal AsyncTransactionAtom StartAdbDriverCheck()
        {
            var checkThread = new AsyncTransactionAtom(new Action<AsyncTransactionAtom>((t) =>
            {
                bool result = false;
                var usbDevice = mAdbUsbDevice;
                try
                {
                    SetupApi.CMP_WaitNoPendingInstallEvents(0xFFFFFFFF);

                    Thread.Sleep(100);

                    int driverStatus = DriverFunction.checkDriver(usbDevice.HId, usbDevice.InstanceId);
                    if (driverStatus == 0)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[173] + usbDevice.HId);
                        result = true;
                    }
                    else if (driverStatus == -1)
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[174] + usbDevice.HId);
                        result = true;
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[175] + usbDevice.HId);
                        result = false;
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[176] + usbDevice.HId + Global.g_logInfoLine[259] + usbDevice.InstanceId + Global.g_logInfoLine[260], e);
                    // Unlike the USB check, an exception is treated as a present driver, so the
                    // flow reaches NotifyAdbDriverInstallingEnd rather than Begin.
                    result = true;
                }
                if (result)
                {
                    NotifyAdbDriverInstallingEnd();
                }
                else
                {
                    NotifyAdbDriverInstallingBegin();
                }
            }));
            AsyncTransaction.AsyncWait(60000, checkThread, (result) =>
            {
                if (!result)
                {
                    NotifyAdbDriverCheckingTimeout();
                }
            });
            checkThread.Commit();
            return checkThread;
        }
        #endregion


        /// <summary>
        /// Removes the device found by the cached USB id while holding the lock; a false result and
        /// any exception both return false, and the exception is logged.
        /// </summary>
        internal bool RemoveUsbDevice()
        {
            try
            {
                lock (lockObject)
                {
                    if (DeviceFunction.RemoveDevice(m_CachedUsbId))
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[177] + m_CachedUsbId);
                        return true;
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[178] + m_CachedUsbId);
                        return false;
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Logger.GetLogger(this).Error(Global.g_logInfoLine[179] + exp.ToString());
                return false;
            }
        }

        /// <summary>
        /// Each Raise method copies its event into a local before the null test and the call, and
        /// passes a fixed message; the Begin and Detail variants differ only in that message.
        /// </summary>
        internal void RaiseBeginInstallingUsbDriver()
        {
            var handle = BeginInstallingUsbDriver;
            if (BeginInstallingUsbDriver != null)
            {
                handle(this, new InstallingUsbDriverArgs(Global.g_logInfoLine[180]));
            }
        }
        internal void RaiseBeginInstallingUsbDriverDetail()
        {
            var handle = BeginInstallingUsbDriver;
            if (BeginInstallingUsbDriver != null)
            {
                handle(this, new InstallingUsbDriverArgs(Global.g_logInfoLine[181]));
            }
        }
        internal void RaiseUsbDriverInstallSucceeded()
        {
            var handle = EndInstallingUsbDriver;
            if (EndInstallingUsbDriver != null)
            {
                handle(this, new InstallingUsbDriverArgs(Global.g_logInfoLine[182], InstallingUsbDriverResult.SUCCESSFUL));
            }
        }
        internal void RaiseUsbDriverInstallFailed()
        {
            var handle = EndInstallingUsbDriver;
            if (EndInstallingUsbDriver != null)
            {
                handle(this, new InstallingUsbDriverArgs(Global.g_logInfoLine[183], InstallingUsbDriverResult.FAILED));
            }
        }
        internal void RaiseBeginInstallingAdbDriver()
        {
            var handle = BeginInstallingAdbDriver;
            if (BeginInstallingAdbDriver != null)
            {
                handle(this, new InstallingAdbDriverArgs(Global.g_logInfoLine[184]));
            }
        }
        internal void RaiseBeginInstallingAdbDriverDetail()
        {
            var handle = BeginInstallingAdbDriver;
            if (BeginInstallingAdbDriver != null)
            {
                handle(this, new InstallingAdbDriverArgs(Global.g_logInfoLine[185]));
            }
        }
        internal void RaiseAdbDriverInstallSucceeded()
        {
            var handle = EndInstallingAdbDriver;
            if (EndInstallingAdbDriver != null)
            {
                handle(this, new InstallingAdbDriverArgs(Global.g_logInfoLine[186], InstallingAdbDriverResult.SUCCESSFUL));
            }
        }
        internal void RaiseAdbDriverInstallFailed()
        {
            var handle = EndInstallingAdbDriver;
            if (EndInstallingAdbDriver != null)
            {
                handle(this, new InstallingAdbDriverArgs(Global.g_logInfoLine[187], InstallingAdbDriverResult.FAILED));
            }
        }
        internal void RaiseNotifyUserOpenUsbDebug()
        {
            var handle = NotifyUserOpenUsbDebug;
            if (NotifyUserOpenUsbDebug != null)
            {
                handle(this, new MobileConnectionArgs(Global.g_logInfoLine[188]));
            }
        }
        internal void RaiseBeginGettingMobileInfo()
        {
            var handle = BeginGettingMobileInfo;
            if (BeginGettingMobileInfo != null)
            {
                handle(this, new GettingMobileInfoArgs(Global.g_logInfoLine[189]));
            }
        }
        internal void RaiseGettingMobileInfoSucceeded(AndroidFunction androidFunction, PhoneDescription Debug)
        {
            var handle = EndGettingMobileInfo;
            if (EndGettingMobileInfo != null)
            {
                handle(this, new GettingMobileInfoArgs(Global.g_logInfoLine[190], GettingMobileInfoResult.SUCCESSFUL, androidFunction, Debug));
            }
        }
        internal void RaiseGettingMobileInfoFailed()
        {
            var handle = EndGettingMobileInfo;
            if (EndGettingMobileInfo != null)
            {
                handle(this, new GettingMobileInfoArgs(Global.g_logInfoLine[191], GettingMobileInfoResult.FAILED, null, null));
            }
        }
        /// <summary>
        /// Stops the connection stopwatch even when ConnectingDone has no subscribers.
        /// </summary>
        internal void RaiseConnectingSucceeded()
        {
            mStopwatch.Stop();
            var handle = ConnectingDone;
            if (ConnectingDone != null)
            {
                handle(this, new ConnectingDoneArgs(Global.g_logInfoLine[192], MobileConnectorResult.SUCCESSFUL));
            }
        }
        /// <summary>
        /// The reason is appended directly to the fixed message with no separator.
        /// </summary>
        internal void RaiseConnectingFailed(string reason)
        {
            var handle = ConnectingDone;
            if (ConnectingDone != null)
            {
                handle(this, new ConnectingDoneArgs(Global.g_logInfoLine[193] + reason, MobileConnectorResult.FAILED));
            }
        }

        internal void RaiseAdbDeviceOnline()
        {
            var handle = AdbDeviceStatus;
            if (AdbDeviceStatus != null)
            {
                handle(this, new AdbDeviceStatusArgs(Global.g_logInfoLine[195], AdbDeviceStatusResult.ONLINE));
            }
        }

        internal void RaiseAdbDeviceUnauthorized()
        {
            var handle = AdbDeviceStatus;
            if (AdbDeviceStatus != null)
            {
                handle(this, new AdbDeviceStatusArgs(Global.g_logInfoLine[196], AdbDeviceStatusResult.UNAUTHORIZED));
            }
        }

        internal void RaiseAdbDeviceOffline()
        {
            var handle = AdbDeviceStatus;
            if (AdbDeviceStatus != null)
            {
                handle(this, new AdbDeviceStatusArgs(Global.g_logInfoLine[197], AdbDeviceStatusResult.OFFLINE));
            }
        }

        internal void RaiseAdbDeviceError()
        {
            var handle = AdbDeviceStatus;
            if (AdbDeviceStatus != null)
            {
                handle(this, new AdbDeviceStatusArgs(Global.g_logInfoLine[198], AdbDeviceStatusResult.ERROR));
            }
        }

        internal void RaiseUsbDeviceNotFound()
        {
            var handle = UsbDeviceNotFound;
            if (UsbDeviceNotFound != null)
            {
                handle(this, new MobileConnectionArgs(Global.g_logInfoLine[199]));
            }
        }

        /// <summary>
        /// Only asks the watcher to restart ADB and does not wait for it, so the return value is
        /// always true.
        /// </summary>
        public bool ReStartAdbServer()
        {
            Logger.Logger.GetLogger(Global.g_logInfoLine[243]).Info(Global.g_logInfoLine[244]);
            NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().RequestForRestartingAdb();
            Logger.Logger.GetLogger(Global.g_logInfoLine[247]).Info(Global.g_logInfoLine[248]);

            return true;
        }

        /// <summary>
        /// Reuses the automatic install path, so it does nothing when mUsbDevice is null.
        /// </summary>
        public void ReInstallUsbDriver()
        {

            InstallUsbDriver();
        }

        /// <summary>
        /// The configured path goes through the same three-character trim as the default one.
        /// </summary>
        public void ReInstallAdbDriver()
        {
            InstallAdbDriver(Global.g_adbDriverPath);
        }

        /// <summary>
        /// Lowercases only the input string, so a match requires Global.g_driverHdbootKeyWord to be
        /// lowercase. A null or empty compatible id never matches.
        /// </summary>
        private bool PhoneUsbDeviceHasHdBoot(string audio)
        {
            if (string.IsNullOrEmpty(audio))
            {
                return false;
            }

            return audio.ToLower().Contains(Global.g_driverHdbootKeyWord);
        }

        /// <summary>
        /// Selection also refreshes mUsbDevice as a side effect; the state is then told whether
        /// exactly one device could be selected.
        /// </summary>
        internal void CheckUsbInfo()
        {
            if (SelectUsbDevice() != null)
            {
                NotifyGettingUsbInfoSuccessful();
            }
            else
            {
                NotifyGettingUsbInfoFailed();
            }
        }

        /// <summary>
        /// Requires mUsbDevice. It returns true only when the returned path is non-null and
        /// contains the configured keyword.
        /// </summary>
        internal bool TryInstallDriver()
        {
            string path = InfOperater.Operater.GetInstance().GetDriverPathAndInstall(AppDomain.CurrentDomain.BaseDirectory + Global.g_driverDescribeFilePath, mUsbDevice.HId);
            if ((path != null) && path.Contains(Global.g_driverUninstalldFileKeyWord))
            {
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[252]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does not take lockObject itself; the State setter does. When a cached list exists, only
        /// a case-insensitive hardware-id match triggers a requery. Without a cached list the
        /// requery always runs. Either requery closes the connection and raises UsbDeviceNotFound
        /// when no device is left.
        /// </summary>
        internal void HandleUsbHidRemoved(string hId)
        {
            if (m_UsbDevices != null && m_UsbDevices.Count != 0)
            {
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[254] + m_UsbDevices.Count);
                USBDevice deviceComparoryTarget = m_UsbDevices.Find(device => device.HId.ToUpper() == hId.ToUpper());
                if (deviceComparoryTarget != null)
                {
                    Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[255] + hId + Global.g_logInfoLine[256]);
                    // A non-empty requery result replaces the cached list and the method returns
                    // without a transition.
                    m_UsbDevices = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);
                    if ((m_UsbDevices == null) || (m_UsbDevices.Count == 0))
                    {
                        State = new CloseState();
                        RaiseUsbDeviceNotFound();
                        return;
                    }
                }
            }
            else
            {
                m_UsbDevices = UsbDeviceHelper.GetUsbDeviceListByUsbId(m_CachedUsbId);
                Logger.Logger.GetLogger(this).Debug(Global.g_logInfoLine[257] + (m_UsbDevices == null ? 0 : m_UsbDevices.Count));
                if ((m_UsbDevices == null) || (m_UsbDevices.Count == 0))
                {
                    State = new CloseState();
                    RaiseUsbDeviceNotFound();
                }
            }
        }
        /// <summary>
        /// Resumes a connection for the cached id. It first enters IdleState so that the
        /// notifications below reach the idle state. Then it reports a removed USB device when no
        /// single device is selected, reports a removed ADB device when none is known, or reports
        /// the ADB device as offline if its state is 0. Any other ADB state leaves the connection
        /// in IdleState.
        /// </summary>
        public void Active()
        {
            if (string.IsNullOrEmpty(m_CachedUsbId))
            {
                return;
            }
            State = new IdleState();

            if (SelectUsbDevice() == null)
            {
                HandleUsbDeviceRemoved(m_CachedUsbId);
            }
            else
            {
                Adb.AdbDevice adbdevice;
                if ((adbdevice = SelectAdbDevice()) == null)
                {
                    NotifyAdbDeviceRemoved(null);
                }
                else
                {
                    if (adbdevice.State == 0)
                    {
                        NotifyAdbDeviceOffline(adbdevice);
                    }
                }
            }
        }
        /// <summary>
        /// Only switches to DisactiveState; handlers, polling and cached ids are left for Clean.
        /// </summary>
        public void Disactive()
        {
            State = new DisactiveState();
        }
    }
}
