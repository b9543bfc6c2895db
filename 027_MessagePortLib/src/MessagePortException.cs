using System;
using Adb;

namespace MessagePortLib
{
    public class MessagePortException : Exception
    {
        public MessagePortException(string message)
            : base(message)
        {
        }

        /// <summary>The phone is not on the adb server.</summary>
        public class NotConnectedException : MessagePortException
        {
            public NotConnectedException()
                : base("the device is not connected")
            {
            }
        }

        /// <summary>An adb command of the port failed; Errno tells how.</summary>
        public class TemporaryNotAvailableException : MessagePortException
        {
            public AdbErrno Errno { get; private set; }

            public TemporaryNotAvailableException(AdbErrno errno)
                : base("the message port is not available now: " + errno.Code)
            {
                Errno = errno;
            }
        }

        /// <summary>Sending on a port that is not active.</summary>
        public class DisactivedException : MessagePortException
        {
            public DisactivedException()
                : base("the message port is not active")
            {
            }
        }
    }
}
