/*
 * Turns captured mount command output into a MountResult, with a device-exception factory added to
 * the inherited factory chain.
 */
using System;
using Tools;
using MountResult = Adb.Results.MountResult;

namespace Adb.Parsers {
    public class MountParser : ChainedErrnoFactory {
        public MountParser() {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        }
        public override AdbErrno newErrno(CommandErrno errno) {
            // Any case-insensitive occurrence of "read-only file system" in the output maps to
            // UNALLOWED_USER, and any other output, including empty output, maps to OK.
            if (errno.Output.IndexOf(@"read-only file system", StringComparison.OrdinalIgnoreCase) >= 0) {
                return new MountResult(AdbErrno.UNALLOWED_USER, errno);
            } else {
                return new MountResult(AdbErrno.OK, errno);
            }
        }
        public override AdbErrno specificErrno(Object code, CommandErrno errno) {
            return new MountResult(code, errno);
        }
    }
}
