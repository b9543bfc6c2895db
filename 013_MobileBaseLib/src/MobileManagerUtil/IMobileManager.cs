using System;
using MobileUtil2;

namespace MobileManagerUtil
{
    /// <summary>
    /// Finds the phones and reports them: attached (found, not yet connected), connected (its
    /// information read) and the current phone's disconnect, each with MobileEventArgs.
    /// </summary>
    public interface IMobileManager
    {
        event EventHandler MobileAttached;
        event EventHandler MobileConnected;
        event EventHandler CurmobileDisconnected;
        event EventHandler MobileAuthorizing;
        event EventHandler MobileAuthSucceeded;
        event EventHandler MobileAuthFailed;

        void init(MOBILE_SENTRY sentry, bool isOpenIphone);

        void destroy();
    }

    /// <summary>
    /// The Android side of the phone finding: which detectors run.
    /// </summary>
    public interface IAndroidMobileManager
    {
        void SetMoibleSentry(MOBILE_SENTRY sentry);
    }

    /// <summary>
    /// The iPhone side: whether the iPhone components run (0 when they do) and their install.
    /// </summary>
    public interface IIphoneManager
    {
        int CheckRun();

        void install_iphone();
    }
}
