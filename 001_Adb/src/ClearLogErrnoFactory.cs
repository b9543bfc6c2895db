/*
 * Builds ClearLogErrno results for a log-clearing command. Device errors, an unfinished shell and
 * a nonzero exit code are checked in that order. If none applies, the result is OK regardless of
 * the output.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class ClearLogErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClearLogErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new ShellNotFinishedErrnoFactory(this));
            _factoryChain.Add(new ExitCodeNotZeroErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new ClearLogErrno(AdbErrno.OK, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new ClearLogErrno(code, errno);
        }
    }

    /// <summary>
    /// Adds nothing to AdbErrno, so callers tell outcomes apart only by its code.
    /// </summary>
    public class ClearLogErrno : AdbErrno
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClearLogErrno(object code, CommandErrno errno)
            : base(code, errno)
        {

        }
    }
}
