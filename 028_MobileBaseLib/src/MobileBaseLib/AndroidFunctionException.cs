/*
 * Defines one exception hierarchy for failures of operations on an Android device: a base type
 * that carries an optional error value of any type, and nested subclasses that name the specific
 * failure. Callers can catch one subclass, or catch the base to get them all. Every subclass only
 * forwards to the base constructor, passing either a fixed null or the value it was given, so the
 * base holds all state and builds all message text. Message and ToString return the same text,
 * made from the runtime type and the error value.
 */
using System;

namespace MobileBaseLib
{
    // A logical function fails on the device
    public class AndroidFunctionException : Exception
    {
        /// <summary>
        /// Kept as object so that any error value, such as a code, some text or another object, can
        /// be carried; it is null when the thrower gave none.
        /// </summary>
        private object errno;
        public object Errno
        {
            // NoInlining on every member keeps each accessor and constructor a real call, so the
            // JIT never folds it into its callers and it keeps its own stack frame.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return errno;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AndroidFunctionException(object errno = null)
        {
            this.errno = errno;
        }

        /// <summary>
        /// No message is ever passed to the Exception constructor, so this override replaces the
        /// default base message with the same text as ToString for handlers and loggers.
        /// </summary>
        public override string Message
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ToString();
            }
        }

        /// <summary>
        /// Fills a resource string, looked up by numeric key, with the concrete exception type as
        /// argument 0 and the error value as argument 1, so each subclass name appears without any
        /// override of its own. A null error value formats as empty text. This must not call
        /// base.ToString, because that reads Message, which calls back into this method and would
        /// recurse without end. The stack trace is not part of the result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format(ResourceStrings.StringLookup.aVaR0aaJej(6116), this.GetType(), errno);
        }

        /// <summary>
        /// Subclasses that always pass null are told apart only by their type, so their text shows
        /// an empty error value.
        /// </summary>
        public class NotConnectedException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public NotConnectedException() : base(null)
            {
            }
        }

        public class PhoneDescriptionNotAvailableException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PhoneDescriptionNotAvailableException() : base(null)
            {
            }
        }

        /// <summary>
        /// Unlike the null-only subclasses, this one takes an optional error value that defaults to
        /// null, so a cause can be attached when one is known.
        /// </summary>
        public class TemporaryNotAvailableException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public TemporaryNotAvailableException(object errno = null) : base(errno)
            {
            }
        }

        // file transfer exception
        public class PushException : AndroidFunctionException
        {
            /// <summary>
            /// The Push and Pull exceptions make each throw site supply the error argument, though
            /// null is still accepted.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PushException(object errno) : base(errno)
            {
            }
        }

        public class PullException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PullException(object errno) : base(errno)
            {
            }
        }

        public class PullNoSuchFileOrDirectoryException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PullNoSuchFileOrDirectoryException(object errno) : base(errno)
            {
            }
        }

        public class CatPermissionDeniedException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CatPermissionDeniedException() : base(null)
            {
            }
        }

        // logical exceptions

        public class CannotInstallDaemon : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CannotInstallDaemon() : base(null)
            {
            }
        }


        // adb implementation detail
        // file port can't be activated.
        public class FilePortNotAvailableException : AndroidFunctionException
        {
            /// <summary>
            /// The port and device I/O exceptions take an optional error value that defaults to
            /// null, in the same way as TemporaryNotAvailableException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public FilePortNotAvailableException(object errno = null) : base(errno)
            {
            }
        }

        public class MessagePortNotAvailableException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MessagePortNotAvailableException(object errno = null) : base(errno)
            {
            }
        }

        public class MadbDeviceNotAvailableException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MadbDeviceNotAvailableException() : base(null)
            {
            }
        }

        public class SyncServiceNotAvailableException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public SyncServiceNotAvailableException() : base(null)
            {
            }
        }

        public class MadbDeviceIOException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MadbDeviceIOException(object errno = null) : base(errno)
            {
            }
        }

        public class MadbDeviceException : AndroidFunctionException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MadbDeviceException() : base(null)
            {
            }
        }
    }
}
