/*
 * Resting state once a phone is reported connected; entering and stopping only log through the
 * base class.
 */
namespace IphoneConnection
{ 
    public  class IdleState:IphoneMobileConnectionState 
    {

        internal override void Enter(IphoneMobileConnection mobileConnector)
        {
            base.Enter(mobileConnector);
        }

        internal override void Stop()
        {
            base.Stop();
        }
    }
}
