/*
 * Groups the not-found, disconnected and offline checks into one chain link. createErrno tries
 * them in that fixed order and returns the first result, so when error text fits several patterns
 * the not-found code wins. If none matches, it returns null.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class DeviceExceptionErrnoFactory : HelperErrnoFactory
    {
        private DeviceNotFoundErrnoFactory _deviceNotFoundFactory = null;
        private DeviceDisconnectedErrnoFactory _deviceDisConnectedFactory = null;
        private DeviceOfflineErrnoFactory _deviceOfflineFactory = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceExceptionErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {
            // All three share the caller's factory, so a detected error is built as that factory's
            // own result type.
            _deviceNotFoundFactory = new DeviceNotFoundErrnoFactory(factory);
            _deviceDisConnectedFactory = new DeviceDisconnectedErrnoFactory(factory);
            _deviceOfflineFactory = new DeviceOfflineErrnoFactory(factory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno createErrno(CommandErrno errno)
        {
            AdbErrno adbErrno = _deviceNotFoundFactory.createErrno(errno);
            if (adbErrno != null)
                return adbErrno;

            adbErrno = _deviceDisConnectedFactory.createErrno(errno);
            if (adbErrno != null)
                return adbErrno;

            return _deviceOfflineFactory.createErrno(errno);
        }
    }
}
