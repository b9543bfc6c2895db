/*
 * Wraps a code and a command result with one extracted string, exposed read-only as IMEI.
 */
using Tools;

namespace Adb
{
    public class NIErrno : AdbErrno
    {
        const string PermissionDeniedString = "Permission denied";
        public string IMEI
        {
            get;
            private set;
        }
        public NIErrno(object code, CommandErrno errno, string mie)
            : base(code, errno)
        {
            IMEI = mie;
        }
    }
}
