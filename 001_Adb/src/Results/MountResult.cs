/*
 * Wraps a mount code and running state, adding nothing to AdbErrno.
 */
using LxErrno = Tools.LxErrno;
using Object = System.Object;

namespace Adb.Results {
    public class MountResult : AdbErrno {
        public MountResult(Object code, LxErrno errno) : base(code, errno) { }
    }
}
