/*
 * Checks the iPhone driver. Entering begins the check, and its outcome arrives later as
 * notifications. A successful check is handled by the base class, which switches to
 * CheckAppleMobileDeviceServiceState. A required update switches to DownLoadIphoneDriverState with
 * the requested mode. A connect notification reports the phone and settles in IdleState.
 */
namespace IphoneConnection
{
    using IphoneMobileCore;
    using Tools.AsyncTransaction;

    public class CheckIphoneDriverState : IphoneMobileConnectionState
    {
        private AsyncTransactionAtom mCheckIphoneDriverResult;
        private AsyncTransactionAtom startAppleMobileServiceResult;        

        internal override void Enter(IphoneMobileConnection mobileConnector)
        {
            base.Enter(mobileConnector);
            // Starts the asynchronous driver check; its result comes back through the Notify
            // overrides below.
            this.mCheckIphoneDriverResult = mobileConnector.beginCheckIphoneDriver();
        }

        internal override void NotifyCheckIphoneDriverFailed(IphoneMobileConnection mobileConnector)
        {
            // Only logs, so a failed check leaves this state in place and starts nothing new.
            base.NotifyCheckIphoneDriverFailed(mobileConnector);
        }

        internal override void NotifyCheckIphoneDriverSuccessful(IphoneMobileConnection mobileConnector)
        {
            // The base implementation is what advances to CheckAppleMobileDeviceServiceState, so
            // this call must stay.
            base.NotifyCheckIphoneDriverSuccessful(mobileConnector);
        }

        internal override void NotifyConnectSuccessful(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iphone)
        {
            base.NotifyConnectSuccessful(mobileConnector, iphone);
            mobileConnector.OnConnectSuccessful(iphone);
            mobileConnector.State = new IdleState();
        }

        internal override void NotifyNeedUpdateIphoneDriver(IphoneMobileConnection mobileConnector, InstallIphoneDriverMode mode)
        {
            base.NotifyNeedUpdateIphoneDriver(mobileConnector, mode);
            mobileConnector.State = new DownLoadIphoneDriverState(mode);
        }
    }
}
