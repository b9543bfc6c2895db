/*
 * First step of finding a phone. Entering asks the user to press Trust on the iPhone. A found or
 * connected phone is reported through OnConnectSuccessful, and the machine then settles in
 * IdleState. If no phone is found, it falls back to CheckIphoneDriverState. From there a
 * successful driver check and service start lead back here.
 */
namespace IphoneConnection
{
    using IphoneMobileCore;

    public class InitialState : IphoneMobileConnectionState
    {
        internal override void Enter(IphoneMobileConnection mobileConnector)
        {
            base.Enter(mobileConnector);
            mobileConnector.OnNotifyUserPressIphoneTrust();
        }

        internal override void NotifyConnectSuccessful(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iPhone)
        {
            base.NotifyConnectSuccessful(mobileConnector, iPhone);
            mobileConnector.OnConnectSuccessful(iPhone);
            mobileConnector.State = new IdleState();
        }

        internal override void NotifyFindIphoneFailed(IphoneMobileConnection mobileConnector)
        {
            base.NotifyFindIphoneFailed(mobileConnector);
            mobileConnector.State = new CheckIphoneDriverState();
        }

        internal override void NotifyFindIphoneSuccessful(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iPhone)
        {
            base.NotifyFindIphoneSuccessful(mobileConnector, iPhone);
            // Finding the phone is handled exactly like a connect: both report the phone and go
            // idle.
            mobileConnector.OnConnectSuccessful(iPhone);
            mobileConnector.State = new IdleState();
        }
    }
}
