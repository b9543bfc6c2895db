/*
 * Event data for a state change, carrying the state that was left and the state that was entered.
 * Both are set once in the constructor and are read-only outside it.
 */
namespace IphoneConnection
{
    using System;
    public class IphoneMobileConnecttionStateArgs : EventArgs
    {
        public IphoneMobileConnecttionStateArgs(IphoneMobileConnectionState preState, IphoneMobileConnectionState currentState)
        {
            this.PreState = preState;
            this.CurrentState = currentState;
        }

        public IphoneMobileConnectionState CurrentState { get; private set; }
        public IphoneMobileConnectionState PreState { get; private set; }
    }
}
