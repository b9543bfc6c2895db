/*
 * Result type for app-move commands, carrying a code and the wrapped LxErrno.
 */
using Tools;

namespace Adb
{
    public class MoveAppErrno : AdbErrno
    {
        public MoveAppErrno(object code, LxErrno errno)
            : base(code, errno)
        {
        }
    }
}
