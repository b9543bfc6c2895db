/*
 * Chain helper that asks the owning factory for a SHELL_ERROR result when standard output is null,
 * empty or only whitespace, regardless of the error stream, and returns null otherwise.
 */
using System;
using Tools;

namespace Adb
{
    public class OutputNullOrEmptyOrJustSpaceErrnoFactory : HelperErrnoFactory
    {
        public OutputNullOrEmptyOrJustSpaceErrnoFactory(ISpecificErrnoFactory factory)
            :base(factory)
        {
        }
        
        public override AdbErrno createErrno(CommandErrno errno)
        {
            // The null check comes first, so Trim is never called on a null output.
            if (string.IsNullOrEmpty(errno.Output)||string.IsNullOrEmpty(errno.Output.Trim()))
            {
                return theFactory.specificErrno(AdbErrno.SHELL_ERROR, errno);
            }
            return null;
        }
    }
}
