/*
 * Builds DumpUIErrno results for a UI dump command. Device errors and empty output are mapped to
 * error codes first, and any other run is OK. Output is not parsed here; the result keeps the
 * whole CommandErrno in Errno for callers to read.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class DumpUIErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DumpUIErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            // Placed after the device check, so a device error that comes with empty output gets
            // the device code.
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new DumpUIErrno(AdbErrno.OK, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new DumpUIErrno(code, errno);
        }
    }

    public class DumpUIErrno : AdbErrno
    {
        object m_Extra = null;
        CommandErrno m_Errno = null;

        public CommandErrno Errno
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_Errno;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                m_Errno = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DumpUIErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
            // Stored for every code, including errors. The setter is private and called only here,
            // so Errno is fixed after construction.
            Errno = errno;
        }
    }
}
