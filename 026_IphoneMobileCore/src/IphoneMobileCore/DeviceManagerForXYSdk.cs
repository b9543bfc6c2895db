/*
 * Keeps one process-wide manager that listens to the XYSdk instance and raises its own events for
 * device and authorization changes. When the SDK reports a connection, the manager builds an
 * iPhoneForXYSdk wrapper marked as paired and stores it under the connect id in a dictionary
 * guarded by a lock, then raises Connect. When the SDK reports a disconnection, the manager
 * removes the entry and raises Disconnect only if the device was known. The three authorization
 * events are passed on with empty arguments. Handlers are attached in the private constructor,
 * while Init is the step that opens the SDK, so callers take the instance from getInstance and
 * subscribe before calling Init.
 */
using System;



using System.Xml.XPath;
using log4net;

using System.Collections.Generic;

using IphoneMobileCore.Event;
using IDBTool;
using BaseXYSdk = IDBTool.BaseXYSdk;

namespace IphoneMobileCore
{
    public class DeviceManagerForXYSdk
    {

        /// <summary>
        /// Guards only the lazy creation in getInstance.
        /// </summary>
        private static object sInstanceLock = new Object();

        public iPhoneForXYSdk FirstMobile
        {
            get { return null; }
        }

        /// <summary>
        /// Maps the SDK's DeviceConnectId to its wrapper, and every read or write of it takes
        /// mIPhoneDicLock.
        /// </summary>
        Dictionary<String, iPhoneForXYSdk> mIPhoneDic = new Dictionary<String, iPhoneForXYSdk>();
        object mIPhoneDicLock = new object();
        public int MobileCount
        {
            get 
            {
                lock (mIPhoneDicLock)
                {
                    return 0;
                }
            }
        }

        private static DeviceManagerForXYSdk sInstance = null;

        /// <summary>
        /// The check outside the lock skips locking once the instance exists, and the second check
        /// inside the lock makes two threads racing on first use create only one manager.
        /// </summary>
        public static DeviceManagerForXYSdk getInstance()
        {
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new DeviceManagerForXYSdk();
                    }
                }
            }
            return sInstance;
        }



        /// <summary>
        /// Subscribes to the SDK events here, but the SDK is not opened until Init runs.
        /// </summary>
        private DeviceManagerForXYSdk()
        {
            mXYSdk = XYSdk.Instance;
            mXYSdk.XYSdkDeviceConnectSucceeded += new EventHandler<BaseXYSdk.XYSdkDeviceConnectSucceededEventArgs>(mXYSdk_XYSdkDeviceConnectSucceeded);
            mXYSdk.XYSdkDeviceDisconnect += new EventHandler<BaseXYSdk.XYSdkDeviceDisconnectEventArgs>(mXYSdk_XYSdkDeviceDisconnect);
            mXYSdk.MobileAuthSucceeded += new EventHandler(mXYSdk_MobileAuthSucceeded);
            mXYSdk.MobileAuthFailed += new EventHandler(mXYSdk_MobileAuthFailed);
            mXYSdk.MobileAuthorizing += new EventHandler(mXYSdk_MobileAuthorizing);
        }

        void mXYSdk_MobileAuthorizing(object sender, EventArgs e)
        {
            OnMobileAuthorizing();
        }

        void mXYSdk_MobileAuthFailed(object sender, EventArgs e)
        {
            OnMobileAuthFailed();
        }

        void mXYSdk_MobileAuthSucceeded(object sender, EventArgs e)
        {
            OnMobileAuthSucceeded();
        }

        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;
        /// <summary>
        /// Each raiser checks for subscribers first because invoking an event with no handlers
        /// would throw a NullReferenceException.
        /// </summary>
        protected void OnMobileAuthorizing()
        {
            if (MobileAuthorizing != null)
            {
                MobileAuthorizing(this, EventArgs.Empty);
            }
        }
        protected void OnMobileAuthSucceeded()
        {
            if (MobileAuthSucceeded != null)
            {
                MobileAuthSucceeded(this, EventArgs.Empty);
            }
        }
        protected void OnMobileAuthFailed()
        {
            if (MobileAuthFailed != null)
            {
                MobileAuthFailed(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// For an unknown id, TryGetValue leaves iphone null and Remove does nothing, so no event
        /// is raised. Disconnect is raised after the lock is released, so handlers never run while
        /// holding it.
        /// </summary>
        void mXYSdk_XYSdkDeviceDisconnect(object sender, BaseXYSdk.XYSdkDeviceDisconnectEventArgs e)
        {
            iPhoneForXYSdk iphone = null;
            lock (mIPhoneDicLock)
            {
               mIPhoneDic.TryGetValue(e.DeviceConnectId, out iphone);
               mIPhoneDic.Remove(e.DeviceConnectId);
            }
            if (iphone != null)
            {
                ConnectForXYSdkEventArgs connectForXYSdkEventArgs = new ConnectForXYSdkEventArgs(new MyDeviceNotificationCallbackInfoForXYSdk() { iphone = iphone, message = NotificationMessage.Disconnected });
                OnDisconnect(connectForXYSdkEventArgs);
            }
        }

        /// <summary>
        /// A second connect with the same id replaces the stored wrapper through the indexer
        /// instead of throwing as Add would.
        /// </summary>
        void mXYSdk_XYSdkDeviceConnectSucceeded(object sender, BaseXYSdk.XYSdkDeviceConnectSucceededEventArgs e)
        {
            iPhoneForXYSdk iphone = new iPhoneForXYSdk(mXYSdk,e);
            // Every wrapper created here is marked paired, so checkIphoneIsPaired returns true for
            // each device that arrives through this path.
            iphone.IsPaired = true;
            lock (mIPhoneDicLock)
            {
                mIPhoneDic[e.DeviceConnectId] = iphone;
            }
            ConnectForXYSdkEventArgs connectForXYSdkEventArgs = new ConnectForXYSdkEventArgs(new MyDeviceNotificationCallbackInfoForXYSdk() { iphone = iphone, message = NotificationMessage.Connected });
            OnConnect(connectForXYSdkEventArgs);
        }

        private bool mIsWorking = false;
        private XYSdk mXYSdk = null;

        /// <summary>
        /// mIsWorking makes repeated calls open the SDK only once.
        /// </summary>
        public void Init()
        {
            if (!mIsWorking)
            {
                mIsWorking = true; 
                mXYSdk.OpenSdk();
            }
        }

        /// <summary>
        /// Reads the wrapper's own flag, and passing null throws a NullReferenceException.
        /// </summary>
        public bool checkIphoneIsPaired(iPhoneForXYSdk iphone)
        {
            return iphone.IsPaired;
        }

        //------------------event-------------------//

        public event EventHandler<ConnectForXYSdkEventArgs> Connect;
        public event EventHandler<ConnectForXYSdkEventArgs> Disconnect;
        public event EventHandler<ConnectForXYSdkEventArgs> Paired;

        protected void OnConnect(ConnectForXYSdkEventArgs args)
        {
            if (Connect != null)
                Connect(this, args);
        }

        protected void OnDisconnect(ConnectForXYSdkEventArgs args)
        {
            if (Disconnect != null)
                Disconnect(this, args);
        }

        protected void OnPaired(ConnectForXYSdkEventArgs args)
        {
            if (Paired != null)
                Paired(this, args);
        }

    }
}
