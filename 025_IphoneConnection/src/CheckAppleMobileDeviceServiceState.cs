/*
 * Drives the step that starts the Apple mobile device service. Entering begins a start attempt. A
 * failure fails that attempt's transaction and, while retries remain, begins another. A success
 * marks the attempt done, initializes the device and hands control to InitialState. A connect
 * notification arriving meanwhile reports the phone and moves straight to IdleState.
 */
namespace IphoneConnection
{
    using Tools.AsyncTransaction;
    public class CheckAppleMobileDeviceServiceState : IphoneMobileConnectionState
    {
        /// <summary>
        /// Counts retries left and is checked before it is decremented, so 3 allows four attempts
        /// in all: failures leave 2, 1, 0, then -1 with no restart.
        /// </summary>
        private int retryMax = 3;
        /// <summary>
        /// Handle for the attempt in flight; each retry replaces it only after the previous one has
        /// been failed.
        /// </summary>
        private AsyncTransactionAtom startAppleMobileServiceResult;

        internal override void Enter(IphoneMobileConnection mobileConnector)
        {
            base.Enter(mobileConnector);
            this.startAppleMobileServiceResult = mobileConnector.beginStartAppleMobileService();
        }

        internal override void NotifyConnectSuccessful(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iphone)
        {
            base.NotifyConnectSuccessful(mobileConnector, iphone);
            mobileConnector.OnConnectSuccessful(iphone);
            mobileConnector.State = new IdleState();
        }

        internal override void NotifyStartAppleMobileServiceFailed(IphoneMobileConnection mobileConnector)
        {
            base.NotifyStartAppleMobileServiceFailed(mobileConnector);
            // Fails the attempt that just ended before the field is overwritten, so that
            // transaction still gets an outcome.
            this.startAppleMobileServiceResult.Fail();
            if (this.retryMax > 0)
            {
                this.startAppleMobileServiceResult = mobileConnector.beginStartAppleMobileService();
            }
            this.retryMax--;
        }

        internal override void NotifyStartAppleMobileServiceSuccessful(IphoneMobileConnection mobileConnector)
        {
            base.NotifyStartAppleMobileServiceSuccessful(mobileConnector);
            this.startAppleMobileServiceResult.Succeed();
            // Initialization runs before the switch to InitialState, whose Enter then calls
            // OnNotifyUserPressIphoneTrust.
            mobileConnector.InitIphoneMobileDevice();
            mobileConnector.State = new InitialState();
        }
    }
}
