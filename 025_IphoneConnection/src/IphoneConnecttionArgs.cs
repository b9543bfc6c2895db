/*
 * Event data that holds one text message, such as the prompt asking the user to tap the trust
 * button on the phone.
 */
using System;
using IphoneMobileCore;

namespace IphoneConnection
{
    public class IphoneConnecttionArgs : EventArgs
    {
        public string Message { get; private set; }

        public IphoneConnecttionArgs(string message)
        {
            Message = message;
        }
    }
}
