/*
 * Builds CaptureScreenErrno results for a screen capture command. Device errors found by the
 * single chain link become error codes through specificErrno. Any other run is reported as OK
 * without looking at the output.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class CaptureScreenErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CaptureScreenErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        }

        #region Facility

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new CaptureScreenErrno(AdbErrno.OK, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new CaptureScreenErrno(code, errno);
        }

        #endregion
    }
}
