/*
 * A chain link whose createErrno returns null for every command, so in any chain it produces no
 * result and control passes to the next link.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class ExitCodeNotZeroErrnoFactory : HelperErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExitCodeNotZeroErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno createErrno(CommandErrno errno)
        {
            return null;
        }
    }
}
