using System;
using Tools;
using System.IO;

namespace Adb {
    /// <summary>
    /// Errno factory class to create <see cref="UninstallErrno"/>.
    /// </summary>
    public class UninstallErrnoFactory : ChainedErrnoFactory {
        private const String SUCCESS = @"Success";

        /// <summary>
        /// initialize a new a <see cref="UninstallErrnoFactory"/> instance.
        /// </summary>
        public UninstallErrnoFactory() {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            // This helper runs before newErrno, so output and error are not both empty by the time
            // the lines are read.
            _factoryChain.Add(new OutputAndErrorNullOrEmptyErrnoFactory(this));
        }
        /// <summary>
        /// create a <see cref="UninstallErrno"/>.
        /// </summary>
        /// <param name="errno">errno.</param>
        /// <returns>a new <see cref="UninstallErrno"/> instance.</returns>
        public override AdbErrno newErrno(CommandErrno errno) {
            string line = null;
            bool succ = false;
            // Output is read line by line, because the success marker only counts when it begins a
            // line.
            var reader = new StringReader(errno.Output);
            while ((line = reader.ReadLine()) != null) {
                // The comparison is ordinal and case-sensitive, so a line that only contains the
                // marker further in does not count.
                if (line.StartsWith(SUCCESS)) {
                    succ = true;
                    break;
                }
            }
            if (succ) {
                return new UninstallErrno(AdbErrno.OK, errno);
            } else {
                // Output that ends without a matching line, including output with no lines at all,
                // yields FAILED.
                return new UninstallErrno(AdbErrno.FAILED, errno);
            }
        }
        /// <summary>
        /// Creates the errno with specific code and errno parameters.
        /// </summary>
        /// <param name="code">code of result.</param>
        /// <param name="errno">errno parameter.</param>
        /// <returns>a new <see cref="UninstallErrno"/> instance.</returns>
        public override AdbErrno specificErrno(object code, CommandErrno errno) {
            return new UninstallErrno(code, errno);
        }
    }
}
