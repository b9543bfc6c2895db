using System;
using System.Collections.Generic;
using MobileUtil2;

namespace MobileManagerUtil
{
    /// <summary>
    /// The phones the sentries find, as the client sees them. A found phone is announced
    /// (MobileAttached, so that the connection wizard can follow it) and then connected; once
    /// connected it becomes the current phone (MobileConnected). CurmobileDisconnected tells that
    /// the current phone went away. Every event is raised with this manager as sender and a
    /// MobileEventArgs.
    /// </summary>
    public class MobileManager : IMobileManager
    {
        private static readonly object sInstanceLock = new object();
        private static MobileManager sInstance;

        private readonly object mLock = new object();
        private readonly List<Mobile> mMobiles = new List<Mobile>();
        private Mobile mCurMobile;

        public event EventHandler MobileAttached;
        public event EventHandler MobileConnected;
        public event EventHandler CurmobileDisconnected;
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;

        public static MobileManager getInstance()
        {
            if (sInstance == null)
            {
                lock (sInstanceLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new MobileManager();
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Starts the Android sentries, and the iPhone sentry when isOpenIphone.
        /// </summary>
        public void init(MOBILE_SENTRY sentry, bool isOpenIphone)
        {
            AndroidMobileManager.getInstance().init(sentry);
            if (isOpenIphone)
            {
                IphoneManager.GetInstance().init();
            }
        }

        public void destroy()
        {
            AndroidMobileManager.getInstance().destroy();
            IphoneManager.GetInstance().destroy();
        }

        /// <summary>A sentry found the phone: it is announced, then its connecting starts.</summary>
        public void onMobileAdd(Mobile mobile)
        {
            lock (mLock)
            {
                if (mMobiles.Contains(mobile))
                {
                    return;
                }
                mMobiles.Add(mobile);
            }
            mobile.PhoneConnected += OnPhoneConnected;
            mobile.PhoneDisconnected += OnPhoneDisconnected;
            mobile.PhoneUSBDisconnected += OnPhoneUSBDisconnected;
            mobile.MobileAuthorizing += OnMobileAuthorizing;
            mobile.MobileAuthSucceeded += OnMobileAuthSucceeded;
            mobile.MobileAuthFailed += OnMobileAuthFailed;
            Raise(MobileAttached, mobile);
            mobile.connect();
        }

        /// <summary>The phone is gone: it is let go, and reported when it was the current one.</summary>
        public void onMobileRemoved(Mobile mobile)
        {
            lock (mLock)
            {
                if (!mMobiles.Remove(mobile))
                {
                    return;
                }
            }
            mobile.PhoneConnected -= OnPhoneConnected;
            mobile.PhoneDisconnected -= OnPhoneDisconnected;
            mobile.PhoneUSBDisconnected -= OnPhoneUSBDisconnected;
            mobile.MobileAuthorizing -= OnMobileAuthorizing;
            mobile.MobileAuthSucceeded -= OnMobileAuthSucceeded;
            mobile.MobileAuthFailed -= OnMobileAuthFailed;
            mobile.disconnect();
            onMobileOffline(mobile);
        }

        /// <summary>The phone can no longer be used: reported when it was the current one.</summary>
        public void onMobileOffline(Mobile mobile)
        {
            lock (mLock)
            {
                if (mCurMobile != mobile)
                {
                    return;
                }
                mCurMobile = null;
            }
            Raise(CurmobileDisconnected, mobile);
        }

        private void OnPhoneConnected(object sender, EventArgs e)
        {
            Mobile mobile = (Mobile)sender;
            lock (mLock)
            {
                mCurMobile = mobile;
            }
            Raise(MobileConnected, mobile);
        }

        private void OnPhoneDisconnected(object sender, EventArgs e)
        {
            onMobileOffline((Mobile)sender);
        }

        private void OnPhoneUSBDisconnected(object sender, EventArgs e)
        {
            onMobileRemoved((Mobile)sender);
        }

        private void OnMobileAuthorizing(object sender, EventArgs e)
        {
            Raise(MobileAuthorizing, (Mobile)sender);
        }

        private void OnMobileAuthSucceeded(object sender, EventArgs e)
        {
            Raise(MobileAuthSucceeded, (Mobile)sender);
        }

        private void OnMobileAuthFailed(object sender, EventArgs e)
        {
            Raise(MobileAuthFailed, (Mobile)sender);
        }

        private void Raise(EventHandler handler, Mobile mobile)
        {
            if (handler != null)
            {
                handler(this, new MobileEventArgs(mobile));
            }
        }
    }
}
