/*
 * Builds results for commands whose output is not parsed. Only device errors are detected, and any
 * other run yields OK. The result also exposes the CommandErrno it was built from through Errno,
 * so callers can still read the raw command data.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class CommonNotOutputErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommonNotOutputErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new CommonNotOutputErrno(AdbErrno.OK, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new CommonNotOutputErrno(code, errno);
        }
    }

    public class CommonNotOutputErrno : AdbErrno
    {
        object m_Extra = null;
        CommandErrno m_Errno = null;

        /// <summary>
        /// Holds the same CommandErrno that was passed to the constructor, for OK and error codes
        /// alike. It is set only there.
        /// </summary>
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
        public CommonNotOutputErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
            Errno = errno;
        }
    }
}
