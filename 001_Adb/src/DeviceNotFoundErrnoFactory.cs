/*
 * A chain link that reports DEVICE_NOT_FOUND through the owning factory when the command's error
 * text contains the not-found message.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    public class DeviceNotFoundErrnoFactory : HelperErrnoFactory
    {
        /// <summary>
        /// Unanchored, so text such as "error: device not found" matches at any position; the
        /// leading colon is required.
        /// </summary>
        private static readonly Regex DEVICE_NOT_FOUND = new Regex(@": device not found");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceNotFoundErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno createErrno(CommandErrno errno)
        {
            // Output is not inspected here; without error text the link returns null.
            if (!string.IsNullOrEmpty(errno.Error) && DEVICE_NOT_FOUND.Match(errno.Error).Success)
                return theFactory.specificErrno(AdbErrno.DEVICE_NOT_FOUND, errno);

            return null;
        }
    }
}
