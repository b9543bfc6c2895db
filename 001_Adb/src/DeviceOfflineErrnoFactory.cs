/*
 * A chain link that reports DEVICE_OFFLINE through the owning factory when the command's error
 * text names an offline device.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    public class DeviceOfflineErrnoFactory : HelperErrnoFactory
    {
        /// <summary>
        /// Any count of spaces may separate the words, so both "error: device offline" and "error:
        /// deviceoffline" match. Other whitespace, such as a tab, does not.
        /// </summary>
        private static readonly Regex DEVICE_OFFLINE = new Regex(@"error: device([ ]*)offline");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceOfflineErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno createErrno(CommandErrno errno)
        {
            // Null or empty error text returns null, passing control to the next link.
            if (!string.IsNullOrEmpty(errno.Error) && DEVICE_OFFLINE.Match(errno.Error).Success)
                return theFactory.specificErrno(AdbErrno.DEVICE_OFFLINE, errno);

            return null;
        }
    }
}
