/*
 * A chain link that recognizes a disconnected device in the command's error text. It reports this
 * with the DEVICE_DISCONNECTED code through the owning factory.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    public class DeviceDisconnectedErrnoFactory : HelperErrnoFactory
    {
        /// <summary>
        /// Matched anywhere in the text, for example "error: device abc123 disconnected". The
        /// serial must be one run of word characters.
        /// </summary>
        private static readonly Regex DEVICE_DISCONNECTED = new Regex(@"error: device ([\w]+) disconnected");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceDisconnectedErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno createErrno(CommandErrno errno)
        {
            // Null or empty error text never matches, and null is returned so the chain moves on.
            if (!string.IsNullOrEmpty(errno.Error) && DEVICE_DISCONNECTED.Match(errno.Error).Success)
                return theFactory.specificErrno(AdbErrno.DEVICE_DISCONNECTED, errno);

            return null;
        }
    }
}
