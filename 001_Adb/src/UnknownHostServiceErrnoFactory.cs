using System;
using Tools;

namespace Adb {
    /// <summary>
    /// Build an <see cref="AdbErrno"/> with the <see cref="AdbErrno.UNKNOWN_HOST_SERVICE"/> code.
    /// </summary>
    public class UnknownHostServiceErrnoFactory : HelperErrnoFactory {
        /// <summary>
        /// initialize a new a <see cref="UnknownHostServiceErrnoFactory"/> instance.
        /// </summary>
        public UnknownHostServiceErrnoFactory(ISpecificErrnoFactory factory) : base(factory) { }
        /// <summary>
        /// create an <see cref="AdbErrno"/> when the error names an unknown host service.
        /// </summary>
        /// <param name="errno">errno.</param>
        /// <returns>a new <see cref="AdbErrno"/> instance, or null.</returns>
        public override AdbErrno createErrno(CommandErrno errno) {
            // Only the error stream is checked; a null or empty Error falls through to null, which
            // hands the errno on to the next factory in the chain.
            if (!string.IsNullOrEmpty(errno.Error) &&
                errno.Error.Contains(@"host-serial")) {
                // The wrapped factory builds the result, so its code has the type that belongs to
                // that command.
                return theFactory.specificErrno(
                    AdbErrno.UNKNOWN_HOST_SERVICE, errno);
            }
            return null;
        }
    }
}
