using System;
using IphoneComponent;
using MobileSentry;

namespace MobileManagerUtil
{
    /// <summary>
    /// The iPhone side of the phone finding: the iPhone sentry, whose phones go to MobileManager,
    /// and the Apple components the iPhones need.
    /// </summary>
    public class IphoneManager : IIphoneManager
    {
        private static readonly IphoneManager sInstance = new IphoneManager();

        private readonly object mLock = new object();
        private IphoneMobileSentry mSentry;

        public static IphoneManager GetInstance()
        {
            return sInstance;
        }

        /// <summary>Starts the iPhone sentry; a second call while it runs does nothing.</summary>
        public void init()
        {
            lock (mLock)
            {
                if (mSentry != null)
                {
                    return;
                }
                mSentry = new IphoneMobileSentry();
                mSentry.OnMobileAdd += (s, mobile) => MobileManager.getInstance().onMobileAdd(mobile);
                mSentry.OnMobileRemove += (s, mobile) => MobileManager.getInstance().onMobileRemoved(mobile);
                mSentry.Start();
            }
        }

        public void destroy()
        {
            lock (mLock)
            {
                if (mSentry != null)
                {
                    mSentry.Stop();
                    mSentry = null;
                }
            }
        }

        /// <summary>0 (NO_NEED) when the Apple components are installed, else which of them are missing.</summary>
        public int CheckRun()
        {
            return (int)DetectIphoneComponent.GetInstance().CheckIphoneComponentSupport();
        }

        /// <summary>Installs the missing Apple components in the background.</summary>
        public void install_iphone()
        {
            IphoneDriverManager.GetInstance().Start();
        }
    }
}
