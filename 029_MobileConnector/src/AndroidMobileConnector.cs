/*
 * Connects to a single Android device through the shared AndroidConnection instance and
 * republishes that connection's progress as this connector's own events. Start takes the instance,
 * initialises it with IsOpenUsbDebug, subscribes one private handler per source event and then
 * reports DeviceInfo as plugged in; Stop removes the same handlers, cleans the connection and
 * drops the reference. Each handler converts the NewAndroidConnection argument and result enum
 * into this namespace's equivalents and raises the matching event with this connector as sender.
 * Finishing the mobile-info step also calls the base onConnectSucceeded or onConnectFailed, and
 * finishing the connection step records an analytics event. The public pass-through methods do
 * nothing until Start has set the connection.
 */
using System;
using NewAndroidConnection;
using System.IO;
using System.Text;
using AssistantDataProvider;
using CountlySDK;

namespace MobileConnector
{
    /// <summary>
    /// Android connector whose public events are re-raised from AndroidConnection, so subscribers
    /// see this connector rather than the shared connection as sender.
    /// </summary>
    public class AndroidMobileConnector : MobileConnector
    {
        /// <summary>
        /// Set by Start and cleared by Stop; null whenever the connector is not running, which the
        /// pass-through methods check before each call.
        /// </summary>
        AndroidConnection m_AndroidConnection;

        /// <summary>
        /// Raised by OnUsbDeviceRemove with this connector after UsbDeviceRemove, so an owner can
        /// drop the connector when the device disappears.
        /// </summary>
        public delegate void MobileRemoveHandler(AndroidMobileConnector connector);

        public event MobileRemoveHandler OnMobileRemoveEvent = null;

        /// <summary>
        /// Used both when the device is reported as plugged in and, through its UsbId, for
        /// analytics and the country lookup, so Start needs it set first.
        /// </summary>
        private DeviceInfo _deviceInfo;
        public DeviceInfo DeviceInfo
        {
            get { return _deviceInfo; }
            set { _deviceInfo = value; }
        }

        /// <summary>
        /// Passed to InitState when Start runs; changing it after Start has no effect on the
        /// current connection.
        /// </summary>
        private bool _openUsbDebug = false;
        public bool IsOpenUsbDebug
        {
            get { return _openUsbDebug; }
            set { _openUsbDebug = value; }
        }

		/// <summary>
		/// Private backing events for the public events below; each handler checks its field for
		/// null before raising.
		/// </summary>
		private  event EventHandler<InstallingUsbDriverArgs> installingUsbDriverEvent = null;
		private  event EventHandler<InstallingUsbDriverArgs> installingUsbDriverEventoo = null;
		private  event EventHandler<InstallingAdbDriverArgs> installingAdbDriverEvent = null;
		private  event EventHandler<InstallingAdbDriverArgs> installingAdbDriverEvent1 = null;
		private  event EventHandler<GettingMobileInfoArgs> gettingMobileInfoEvent = null;
		private  event EventHandler<GettingMobileInfoArgs> gettingMobileInfoEvent2 = null;
		private  event EventHandler<MobileConnectionArgs> userOpenUsbDebugEvent = null;
		private  event EventHandler<ConnectingDoneArgs> connectingDoneEvent = null;
		private  event EventHandler<AdbDeviceStatusArgs> adbDeviceStatusEvent = null;
		private  event EventHandler<MobileConnectionArgs> usbDevieRemoveEvent = null;
		private  event Action BeginIdleEvent = null;
		private  event Action EndIdleEvent = null;
		/// <summary>
		/// Raised once at the start of Start with a country code looked up from the UsbId, not with
		/// a model name.
		/// </summary>
		public  event EventHandler<MobileConnectionArgs> MobileModelName;
		/// <summary>
		/// Every public event uses explicit add and remove accessors that only forward to its
		/// private field, so subscriptions are kept on this instance.
		/// </summary>
		public  event EventHandler<InstallingUsbDriverArgs> BeginInstallingUsbDriver
		{
			add
			{
				installingUsbDriverEvent += value;
			}
	
			remove
			{
				installingUsbDriverEvent -= value;
			}
		}

		public  event EventHandler<InstallingUsbDriverArgs> EndInstallingUsbDriver
		{
			add
			{
				installingUsbDriverEventoo += value;
			}

			remove
			{
				installingUsbDriverEventoo -= value;
			}
		}

		public  event EventHandler<InstallingAdbDriverArgs> BeginInstallingAdbDriver
		{
			add
			{
				installingAdbDriverEvent += value;
			}

			remove
			{
				installingAdbDriverEvent -= value;
			}
		}

		public  event EventHandler<InstallingAdbDriverArgs> EndInstallingAdbDriver
		{
			add
			{
				installingAdbDriverEvent1 += value;
			}

			remove
			{
				installingAdbDriverEvent1 -= value;
			}
		}
		public  event EventHandler<GettingMobileInfoArgs> BeginGettingMobileInfo
		{
			add
			{
				gettingMobileInfoEvent += value;
			}

			remove
			{
				gettingMobileInfoEvent -= value;
			}
		}

		public  event EventHandler<GettingMobileInfoArgs> EndGettingMobileInfo
		{
			add
			{
				gettingMobileInfoEvent2 += value;
			}

			remove
			{
				gettingMobileInfoEvent2 -= value;
			}
		}

		public  event EventHandler<MobileConnectionArgs> NotifyUserOpenUsbDebug
		{
			add
			{
				userOpenUsbDebugEvent += value;
			}

			remove
			{
				userOpenUsbDebugEvent -= value;
			}
		}

		public  event EventHandler<ConnectingDoneArgs> ConnectingDone
		{
			add
			{
				connectingDoneEvent += value;
			}

			remove
			{
				connectingDoneEvent -= value;
			}
		}

		public  event EventHandler<AdbDeviceStatusArgs> AdbDeviceStatus
		{
			add
			{
				adbDeviceStatusEvent += value;
			}

			remove
			{
				adbDeviceStatusEvent -= value;
			}
		}

		public  event EventHandler<MobileConnectionArgs> UsbDeviceRemove
		{
			add
			{
				usbDevieRemoveEvent += value;
			}

			remove
			{
				usbDevieRemoveEvent -= value;
			}
		}

		public  event Action BeginIdle
		{
			add
			{
				BeginIdleEvent += value;
			}

			remove
			{
				BeginIdleEvent -= value;
			}
		}

		public  event Action EndIdle
		{
			add
			{
				EndIdleEvent += value;
			}

			remove
			{
				EndIdleEvent -= value;
			}
		}

        /// <summary>
        /// Subscribed to UsbDeviceNotFound; raises UsbDeviceRemove first and OnMobileRemoveEvent
        /// second, so removal listeners run before the owner sees the connector as removed.
        /// </summary>
        private void OnUsbDeviceRemove(object sender, NewAndroidConnection.MobileConnectionArgs usbargs)
        {
            if (null != usbDevieRemoveEvent)
            {
                usbDevieRemoveEvent(this, new MobileConnectionArgs(usbargs.Message));
            }

            if (null != OnMobileRemoveEvent)
            {
                OnMobileRemoveEvent(this);
            }
        }

        /// <summary>
        /// Re-raises ConnectingDone and, for success or failure only, records an analytics event
        /// tagged with the platform and the device's UsbId.
        /// </summary>
        private void m_AndroidConnection_ConnectingDone(object sender, NewAndroidConnection.ConnectingDoneArgs e)
        {
            // When Messages.Check(12) is true the result is dropped entirely: nothing is forwarded
            // and nothing is recorded.
            if (Messages.Check(12))
            {
                return;
            }
            // Analytics are recorded inside this check, so with no ConnectingDone subscriber no
            // analytics event is sent either.
            if (null != connectingDoneEvent)
            {
                Segmentation seg = new Segmentation();
                seg.Add(Messages.GetString(272), PhoneTypeEnum.Android.ToString());
                // Reads DeviceInfo.UsbId, so DeviceInfo must be set before a connection result
                // arrives.
                seg.Add(Messages.GetString(296), DeviceInfo.UsbId);
                switch (e.MobileConnectorResult)
                {
                    case NewAndroidConnection.MobileConnectorResult.SUCCESSFUL:
                        connectingDoneEvent(this, new ConnectingDoneArgs(e.Message, MobileConnectorResult.SUCCESSFUL));
                        // Subscribers are notified before the analytics call, so they run even if
                        // recording the event fails.
                        Countly.RecordEvent(CountlyEventEnum.ConnectSucceeded.ToString(), seg, false);
                        break;
                    case NewAndroidConnection.MobileConnectorResult.FAILED:
                        // Only failures add the error message to the segmentation, so a
                        // failed-connection event carries the reason while a successful one does
                        // not.
                        seg.Add(Messages.GetString(312), e.Message);
                        connectingDoneEvent(this, new ConnectingDoneArgs(e.Message, MobileConnectorResult.FAILED));
                        Countly.RecordEvent(CountlyEventEnum.ConnectFailed.ToString(), seg, false);
                        break;
                    // Timeouts and unknown results are forwarded but not recorded as analytics
                    // events.
                    case NewAndroidConnection.MobileConnectorResult.TIMEOUT:
                        connectingDoneEvent(this, new ConnectingDoneArgs(e.Message, MobileConnectorResult.TIMEOUT));
                        break;
                    default:
                        // An unknown result uses the message-only constructor, so no result value
                        // is passed on.
                        connectingDoneEvent(this, new ConnectingDoneArgs(e.Message));
                        break;
                }
                
            }

        }

        /// <summary>
        /// Forwards the request to turn on USB debugging; the caller answers through
        /// NotifyUserSureUsbDebugOpen.
        /// </summary>
        private void m_AndroidConnection_NotifyUserOpenUsbDebug(object sender,  NewAndroidConnection.MobileConnectionArgs e)
        {
            if (null != userOpenUsbDebugEvent)
            {
                userOpenUsbDebugEvent(this, new MobileConnectionArgs(e.Message));
            }
        }

        /// <summary>
        /// Maps each ADB driver install result by name onto this namespace's enum; the four driver
        /// handlers below share this shape and differ only in event and argument types.
        /// </summary>
        private void installingAdbDriverEvent_EndInstallingAdbDriver(object sender, NewAndroidConnection.InstallingAdbDriverArgs e)
        {
            if (null != installingAdbDriverEvent1)
            {
                switch (e.InstallingAdbDriverResult)
                {
                    case NewAndroidConnection.InstallingAdbDriverResult.SUCCESSFUL:
                        installingAdbDriverEvent1(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.SUCCESSFUL));
                        break;
                    case NewAndroidConnection.InstallingAdbDriverResult.FAILED:
                        installingAdbDriverEvent1(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.FAILED));
                        break;
                    case NewAndroidConnection.InstallingAdbDriverResult.TIMEOUT:
                        installingAdbDriverEvent1(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.TIMEOUT));
                        break;
                    default:
                        installingAdbDriverEvent1(this,
                            new InstallingAdbDriverArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping as the end handler, applied to the start of the ADB driver install.
        /// </summary>
        private void installingAdbDriverEvent_BeginInstallingAdbDriver(object sender, NewAndroidConnection.InstallingAdbDriverArgs e)
        {
            if (null != installingAdbDriverEvent)
            {
                switch (e.InstallingAdbDriverResult)
                {
                    case NewAndroidConnection.InstallingAdbDriverResult.SUCCESSFUL:
                        installingAdbDriverEvent(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.SUCCESSFUL));
                        break;
                    case NewAndroidConnection.InstallingAdbDriverResult.FAILED:
                        installingAdbDriverEvent(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.FAILED));
                        break;
                    case NewAndroidConnection.InstallingAdbDriverResult.TIMEOUT:
                        installingAdbDriverEvent(this,
                            new InstallingAdbDriverArgs(e.Message, InstallingAdbDriverResult.TIMEOUT));
                        break;
                    default:
                        installingAdbDriverEvent(this,
                            new InstallingAdbDriverArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards the end of the USB driver install with the result mapped case by case.
        /// </summary>
        private void installingUsbDriverEvent_EndInstallingUsbDriver(object sender, NewAndroidConnection.InstallingUsbDriverArgs e)
        {
            if (null != installingUsbDriverEventoo)
            {
                switch (e.InstallingUsbDriverResult)
                {
                    case NewAndroidConnection.InstallingUsbDriverResult.SUCCESSFUL:
                        installingUsbDriverEventoo(this,
                            new InstallingUsbDriverArgs(e.Message,
                                InstallingUsbDriverResult.SUCCESSFUL));
                        break;
                    case NewAndroidConnection.InstallingUsbDriverResult.FAILED:
                        installingUsbDriverEventoo(this,
                            new InstallingUsbDriverArgs(e.Message,
                                InstallingUsbDriverResult.FAILED));
                        break;
                    case NewAndroidConnection.InstallingUsbDriverResult.TIMEOUT:
                        installingUsbDriverEventoo(this,
                            new InstallingUsbDriverArgs(e.Message,
                              InstallingUsbDriverResult.TIMEOUT));
                        break;
                    default:
                        installingUsbDriverEventoo(this,
                            new InstallingUsbDriverArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards the start of the USB driver install with the result mapped case by case.
        /// </summary>
        private void installingUsbDriverEvent_BeginInstallingUsbDriver(object sender, NewAndroidConnection.InstallingUsbDriverArgs e)
        {
            if (null != installingUsbDriverEvent)
            {
                switch (e.InstallingUsbDriverResult)
                {
                    case NewAndroidConnection.InstallingUsbDriverResult.SUCCESSFUL:
                        installingUsbDriverEvent(this,
                            new InstallingUsbDriverArgs(e.Message, InstallingUsbDriverResult.SUCCESSFUL));
                        break;
                    case NewAndroidConnection.InstallingUsbDriverResult.FAILED:
                        installingUsbDriverEvent(this,
                            new InstallingUsbDriverArgs(e.Message, InstallingUsbDriverResult.FAILED));
                        break;
                    case NewAndroidConnection.InstallingUsbDriverResult.TIMEOUT:
                        installingUsbDriverEvent(this,
                            new InstallingUsbDriverArgs(e.Message, InstallingUsbDriverResult.TIMEOUT));
                        break;
                    default:
                        installingUsbDriverEvent(this,
                            new InstallingUsbDriverArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the other forwarding handlers, this one also ends the connection attempt by
        /// calling the base success or failure callbacks.
        /// </summary>
        private void m_AndroidConnection_EndGettingMobileInfo(object sender, NewAndroidConnection.GettingMobileInfoArgs e)
        {
            // When Messages.Check(16) is true neither the event nor the base callbacks run, so the
            // attempt is left without a success or failure report.
            if (Messages.Check(16))
            {
                return;
            }
            // With no EndGettingMobileInfo subscriber an empty handler stands in, so
            // onConnectSucceeded and onConnectFailed still run.
            EventHandler<GettingMobileInfoArgs> gettingMobileInfoEvent2 = this.gettingMobileInfoEvent2 ?? delegate { };
            {
                // Timeout and unknown results only raise EndGettingMobileInfo; neither base
                // callback is called for them.
                var result = e.GettingMobileInfoResult;
                switch (result)
                {
                    case NewAndroidConnection.GettingMobileInfoResult.SUCCESSFUL:
                        // Subscribers hear about success before onConnectSucceeded runs.
                        gettingMobileInfoEvent2(this, new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.SUCCESSFUL, e.MobileInfo));
                        // The model name from the device is looked up with a null first argument;
                        // a null result or the NOT_SUPPORTED_PHONEINFO sentinel both lead to the
                        // generic Android profile below.
                        var defPhoneInfo = LocalDataProvider.getInstance().getPhoneInfo(null,e.MobileInfo.ModelName);
                        if (defPhoneInfo == null || defPhoneInfo == PhoneInfo.NOT_SUPPORTED_PHONEINFO)
                        {
                            defPhoneInfo = LocalDataProvider.getInstance().GetCommonAndroidPhoneInfo();
                        }
                        // The success arguments combine the device's reported info, the
                        // connection's AndroidFunction and the resolved phone profile.
                        var csarg = new ConnectSucceededArgs(e.MobileInfo, e.AndroidFunction, defPhoneInfo);
                        onConnectSucceeded(this, csarg);
                        break;
                    case NewAndroidConnection.GettingMobileInfoResult.FAILED:
                        gettingMobileInfoEvent2(this,
                            new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.FAILED, e.MobileInfo));
                        // Failures carry only the message to onConnectFailed; the MobileInfo is
                        // passed to EndGettingMobileInfo but not to the base callback.
                        var cfarg = new ConnectFailedArgs(e.Message);
                        onConnectFailed(this, cfarg);
                        break;
                    case NewAndroidConnection.GettingMobileInfoResult.TIMEOUT:
                        gettingMobileInfoEvent2(this, new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.TIMEOUT, e.MobileInfo));
                        break;
                    default:
                        gettingMobileInfoEvent2(this, new GettingMobileInfoArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards the start of the mobile-info step, passing MobileInfo along for all known
        /// results.
        /// </summary>
        private void m_AndroidConnection_BeginGettingMobileInfo(object sender, NewAndroidConnection.GettingMobileInfoArgs e)
        {
            if (null != gettingMobileInfoEvent)
            {
                switch (e.GettingMobileInfoResult)
                {
                    case NewAndroidConnection.GettingMobileInfoResult.SUCCESSFUL:
                        gettingMobileInfoEvent(this, new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.SUCCESSFUL, e.MobileInfo));
                        break;
                    case NewAndroidConnection.GettingMobileInfoResult.FAILED:
                        gettingMobileInfoEvent(this, new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.FAILED, e.MobileInfo));
                        break;
                    case NewAndroidConnection.GettingMobileInfoResult.TIMEOUT:
                        gettingMobileInfoEvent(this, new GettingMobileInfoArgs(e.Message, GettingMobileInfoResult.TIMEOUT, e.MobileInfo));
                        break;
                    default:
                        gettingMobileInfoEvent(this, new GettingMobileInfoArgs(e.Message));
                        break;
                }
            }
        }

        /// <summary>
        /// Maps each ADB device state (unauthorized, offline, online, error) onto this namespace's
        /// enum for AdbDeviceStatus subscribers.
        /// </summary>
        private void m_AndroidConnection_AdbDeviceStatus(object sender, NewAndroidConnection.AdbDeviceStatusArgs e)
        {
            // The gate here is inverted compared with the other handlers: status is forwarded only
            // when Messages.Check(20) is true.
            if (Messages.Check(20))
            {
                if (null != adbDeviceStatusEvent)
                {
                    switch (e.AdbDeviceStatusResult)
                    {
                        case NewAndroidConnection.AdbDeviceStatusResult.UNAUTHORIZED:
                            adbDeviceStatusEvent(this, new AdbDeviceStatusArgs(e.Message, AdbDeviceStatusResult.UNAUTHORIZED));
                            break;
                        case NewAndroidConnection.AdbDeviceStatusResult.OFFLINE:
                            adbDeviceStatusEvent(this, new AdbDeviceStatusArgs(e.Message, AdbDeviceStatusResult.OFFLINE));
                            break;
                        case NewAndroidConnection.AdbDeviceStatusResult.ONLINE:
                            adbDeviceStatusEvent(this, new AdbDeviceStatusArgs(e.Message, AdbDeviceStatusResult.ONLINE));
                            break;
                        case NewAndroidConnection.AdbDeviceStatusResult.ERROR:
                            adbDeviceStatusEvent(this, new AdbDeviceStatusArgs(e.Message, AdbDeviceStatusResult.ERROR));
                            break;
                        default:
                            adbDeviceStatusEvent(this, new AdbDeviceStatusArgs(e.Message));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Tells the connection that the user has confirmed USB debugging is on; ignored before
        /// Start or after Stop.
        /// </summary>
        public void NotifyUserSureUsbDebugOpen()
        {
            if (null != m_AndroidConnection)
            {
                m_AndroidConnection.NotifyUserSureUsbDebugOpen();
            }
        }

        /// <summary>
        /// Asks the connection to reinstall the USB driver; ignored when not started.
        /// </summary>
        public void ReInstallUsbDriver()
        {
            if (null != m_AndroidConnection)
            {
                m_AndroidConnection.ReInstallUsbDriver();
            }
        }

        /// <summary>
        /// Asks the connection to reinstall the ADB driver; ignored when not started.
        /// </summary>
        public void ReInstallAdbDriver()
        {
            if (null != m_AndroidConnection)
            {
                m_AndroidConnection.ReInstallAdbDriver();
            }
        }

        /// <summary>
        /// Returns the connection's own result, or false when the connector is not started.
        /// </summary>
        public bool ReStartAdbServer()
        {
            if (null != m_AndroidConnection)
            {
                return m_AndroidConnection.ReStartAdbServer();
            }
            return false;
        }

        public AndroidMobileConnector()
        {
            IsStoping = false;
        }

        /// <summary>
        /// Starts one connection attempt; the msg argument is not used, and base.Start is called
        /// without it.
        /// </summary>
        public override void Start(string msg = null)
        {

            // When Messages.Check(24) is true Start returns before anything runs, so no handler is
            // attached and m_AndroidConnection stays as it was.
            if (Messages.Check(24))return;
            base.Start();
            // Raises MobileModelName with the country code before any connection work starts.
            OnUsbDeviceRemoveEvent();
            // The connection is a shared singleton, so handlers are added to an object other
            // connectors may also use.
            m_AndroidConnection = AndroidConnection.Instance;
            m_AndroidConnection.InitState(IsOpenUsbDebug);
            // Every call to Start adds another copy of each handler, and Stop removes one copy, so
            // calls must be paired to avoid events being raised twice.
            m_AndroidConnection.BeginInstallingUsbDriver +=
                installingUsbDriverEvent_BeginInstallingUsbDriver;
            m_AndroidConnection.EndInstallingUsbDriver +=
                installingUsbDriverEvent_EndInstallingUsbDriver;
            m_AndroidConnection.BeginInstallingAdbDriver +=
                installingAdbDriverEvent_BeginInstallingAdbDriver;
            m_AndroidConnection.EndInstallingAdbDriver +=
                installingAdbDriverEvent_EndInstallingAdbDriver;

            m_AndroidConnection.NotifyUserOpenUsbDebug +=
                m_AndroidConnection_NotifyUserOpenUsbDebug;
            m_AndroidConnection.ConnectingDone += m_AndroidConnection_ConnectingDone;
            m_AndroidConnection.UsbDeviceNotFound +=
                OnUsbDeviceRemove;

            m_AndroidConnection.BeginGettingMobileInfo +=
                m_AndroidConnection_BeginGettingMobileInfo;
            m_AndroidConnection.EndGettingMobileInfo += m_AndroidConnection_EndGettingMobileInfo;

            m_AndroidConnection.AdbDeviceStatus += m_AndroidConnection_AdbDeviceStatus;

            m_AndroidConnection.StateChanged += m_AndroidConnection_StateChanged;
            // Called after all subscriptions so that events raised while handling the plug-in
            // reach this connector's handlers.
            m_AndroidConnection.NotifyUsbDevicePlugIn(DeviceInfo);
        }

        /// <summary>
        /// Only entry into IdleState is reported, as BeginIdle.
        /// </summary>
        private void m_AndroidConnection_StateChanged(object sender, AndroidConnectionStateArgs e)
        {
            if (e.CurrentState is IdleState)
            {
                // The delegate is copied to a local before the null check so an unsubscribe
                // between the check and the call cannot leave a null to invoke.
                var srecvent = BeginIdleEvent;
                if (srecvent != null)
                {
                    srecvent();
                }
            }
        }

        /// <summary>
        /// Stops only when Messages.Check(28) is true; otherwise the connection and every handler
        /// stay attached.
        /// </summary>
        public override void Stop()
        {
            if (Messages.Check(28))
            {


                // The base stop runs before the handlers are detached, so events raised meanwhile
                // are still forwarded.
                base.Stop();
                if (null != m_AndroidConnection)
                {
                    // Any exception from unsubscribing or from Clean is swallowed; the steps after
                    // the failing one are then skipped.
                    try
                    {

                        m_AndroidConnection.BeginInstallingUsbDriver -=
                            installingUsbDriverEvent_BeginInstallingUsbDriver;
                        m_AndroidConnection.EndInstallingUsbDriver -=
                            installingUsbDriverEvent_EndInstallingUsbDriver;
                        m_AndroidConnection.BeginInstallingAdbDriver -=
                            installingAdbDriverEvent_BeginInstallingAdbDriver;
                        m_AndroidConnection.EndInstallingAdbDriver -=
                            installingAdbDriverEvent_EndInstallingAdbDriver;

                        m_AndroidConnection.NotifyUserOpenUsbDebug -=
                            m_AndroidConnection_NotifyUserOpenUsbDebug;
                        m_AndroidConnection.ConnectingDone -=
                            m_AndroidConnection_ConnectingDone;
                        m_AndroidConnection.UsbDeviceNotFound -=
                            OnUsbDeviceRemove;

                        m_AndroidConnection.BeginGettingMobileInfo -=
                            m_AndroidConnection_BeginGettingMobileInfo;
                        m_AndroidConnection.EndGettingMobileInfo -=
                            m_AndroidConnection_EndGettingMobileInfo;

                        m_AndroidConnection.AdbDeviceStatus -= m_AndroidConnection_AdbDeviceStatus;

                        m_AndroidConnection.StateChanged -= m_AndroidConnection_StateChanged;
                        // IsStoping is true only while Clean runs and is reset once the reference
                        // is cleared.
                        IsStoping = true;
                        m_AndroidConnection.Clean();
                        // Clearing the reference makes the pass-through methods no-ops until the
                        // next Start.
                        m_AndroidConnection = null;
                        IsStoping = false;
                    }
                    catch
                    {
                    }

                }
            }
        }

        /// <summary>
        /// Raises MobileModelName with the country code from GetCountryIso, an empty string when no
        /// match is found.
        /// </summary>
        private void OnUsbDeviceRemoveEvent()
        {
            string countryIso = GetCountryIso();
            if (null != MobileModelName)
            {
                MobileModelName(this, new MobileConnectionArgs(countryIso));
            }
        }


        /// <summary>
        /// Looks up a country code in a text file under the application's base directory using the
        /// last four characters of the UsbId's first '&amp;'-separated segment.
        /// </summary>
        private string GetCountryIso()
        {
            string countryIso = string.Empty;
            try
            {
                // For a UsbId of "AB1234&X" the first segment is "AB1234" and the code searched
                // for is "1234".
                string[] lsmsg = DeviceInfo.UsbId.Split('&');
                // The whole file is read on each call, with UTF-8 encoding.
                var isos =
                    File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + Messages.GetString(358), Encoding.UTF8);
                // A first segment shorter than four characters makes Substring throw, which ends
                // in the catch with an empty result.
                var _code = lsmsg[0].Substring(lsmsg[0].Length - 4);
                foreach (var iso in isos)
                {
                    // The match is case-insensitive and can fall anywhere in the line; the first
                    // matching line wins.
                    if (iso.ToUpper().Contains(_code.ToUpper()))
                    {
                        // The country code is the text before the separator; if a matching line
                        // lacks it, IndexOf gives -1, Substring throws and the result stays empty.
                        int index = iso.IndexOf(Messages.GetString(392));
                        countryIso = iso.Substring(0, index);
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                // A DeviceInfo without a UsbId, a missing file and a malformed line all end here and are
                // logged at Info level, not as errors.
                Logger.Logger.GetLogger(this).Info(Messages.GetString(398) + exception);
            }
            // Empty when no line matches or when any step failed.
            return countryIso;
        }
    }
}
