using System;
using MobileUtil2;

namespace NewAndroidConnectionGui
{
    /// <summary>
    /// The connection wizard as the client uses it: it follows a phone's connecting and hands each
    /// step to the page through CallJSMethedHandler, and passes the page's fixes to the phone.
    /// </summary>
    public interface IConnectionWizard
    {
        Action<string, object> CallJSMethedHandler { get; set; }

        void StartConnectionWizard(IMobile mobile);

        void NotifyUserSureUsbDebugOpen();

        void ReInstallUsbDriver();

        void ReInstallAdbDriver();

        void ReStartAdbServer();
    }
}
