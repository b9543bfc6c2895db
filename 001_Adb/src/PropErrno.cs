/*
 * Carries a code, the command result and a dictionary of property names to values, which the
 * factory leaves null for permission-denied and chain-built results.
 */
using System.Collections.Generic;
using Tools;

namespace Adb
{
    public class PropErrno : AdbErrno
    {
        const string PermissionDeniedString = "Permission denied";
        public Dictionary<string, string> Props
        {
            get;
            private set;
        }

        public PropErrno(object code, CommandErrno errno, Dictionary<string,string> packageNames)
            : base(code, errno)
        {
            Props = packageNames;
        }
    }
}
