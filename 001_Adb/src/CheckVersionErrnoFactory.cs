/*
 * Builds CheckVersionErrno results for a version query. Empty-output and unknown-host-service
 * checks run first. Otherwise the raw output is taken as the version string.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class CheckVersionErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckVersionErrnoFactory()
            : base()
        {
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
            // No device-error link is added, so only these two checks can turn the result into an
            // error code.
            _factoryChain.Add(new UnknownHostServiceErrnoFactory(this));
        }

        #region Faclitiy

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new CheckVersionErrno(code, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new CheckVersionErrno(AdbErrno.OK, errno);
        }

        #endregion
    }

    public class CheckVersionErrno : AdbErrno
    {
        string m_VersionCode = null;

        public string VersionCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_VersionCode;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckVersionErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
            // Compares references, since both sides are object. Only the AdbErrno.OK instance
            // stores Output, and every error code leaves VersionCode null. The output is kept
            // untrimmed.
            if (code == AdbErrno.OK)
            {
                m_VersionCode = errno.Output;
            }
        }
    }
}
