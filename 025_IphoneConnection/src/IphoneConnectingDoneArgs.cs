/*
 * Event data for a finished connection attempt, holding the base message and optionally the
 * connected device.
 */
using IphoneMobileCore;

namespace IphoneConnection
{
    public class IphoneConnectingDoneArgs : IphoneConnecttionArgs
    {
        public iPhoneForXYSdk Iphone { get; private set; }

        /// <summary>
        /// Message-only form, which leaves Iphone null.
        /// </summary>
        public IphoneConnectingDoneArgs(string message)
            : base(message)
        {
        }

        public IphoneConnectingDoneArgs(string message, iPhoneForXYSdk iphone)
            : base(message)
        {
            Iphone = iphone;
        }
    }
}
