/*
 * Chain helper that asks the owning factory for a SHELL_ERROR result when standard output and
 * error are both null or empty, and returns null otherwise; whitespace-only text counts as
 * present.
 */
using Tools;

namespace Adb
{
    public class OutputAndErrorNullOrEmptyErrnoFactory : HelperErrnoFactory
    {
        public OutputAndErrorNullOrEmptyErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {
        }

        public override AdbErrno createErrno(CommandErrno errno)
        {
            if (string.IsNullOrEmpty(errno.Output) && string.IsNullOrEmpty(errno.Error))
            {
                return theFactory.specificErrno(AdbErrno.SHELL_ERROR, errno);
            }
            return null;
        }
    }
}
