/*
 * Holds one process entry as settable strings: user, package name, process name and pid, with the
 * pid kept as text rather than a number.
 */
namespace Adb
{
    public class MobileProcessData
    {
        public string User
        {
            get;
            set;
        }
        public string PakcageName
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Pid
        {
            get;
            set;
        }
    }
}
