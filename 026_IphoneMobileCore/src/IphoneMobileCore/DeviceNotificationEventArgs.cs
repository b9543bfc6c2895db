/*
 * Wraps an AMRecoveryDevice for event handlers; both the constructor and the Device getter are
 * internal, so only this assembly reaches it.
 */
using System;

namespace IphoneMobileCore
{
    public class DeviceNotificationEventArgs : EventArgs
    {
        private AMRecoveryDevice device;

        internal DeviceNotificationEventArgs(AMRecoveryDevice device)
        {
            this.device = device;
        }

        internal AMRecoveryDevice Device
        {
            get
            {
                return device;
            }
        }
    }
}
