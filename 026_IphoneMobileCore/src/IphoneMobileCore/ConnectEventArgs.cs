/*
 * Moves a notification message and an iPhone object from a callback info holder into event
 * arguments, copying both references once at construction and then exposing them read-only.
 */
using System;

namespace IphoneMobileCore
{
    public class MyDeviceNotificationCallbackInfo
    {
        public NotificationMessage message;
        public iPhone iphone;
    }

    public class ConnectEventArgs: EventArgs
    {
        NotificationMessage message;
        iPhone iphone;

        /// <summary>
        /// Only this assembly can build these; a null cbi throws, and later reassigning cbi's
        /// fields does not change this object.
        /// </summary>
        internal ConnectEventArgs(MyDeviceNotificationCallbackInfo cbi)
        {
            message = cbi.message;
            iphone = cbi.iphone;
        }

        public NotificationMessage Message
        {
            get
            {
                return message;
            }
        }

        public iPhone Iphone
        {
            get
            {
                return iphone;
            }
        }
    }
}
