/*
 * Carries a code, the command result and a dictionary of package entries, which the factory leaves
 * null for permission-denied and chain-built results.
 */
using System.Collections.Generic;
using Tools;

namespace Adb
{
    public class PackageErrno : AdbErrno
    {
        const string PermissionDeniedString = "Permission denied";
        public Dictionary<string, string> Packages
        {
            get;
            private set;
        }

        public PackageErrno(object code, CommandErrno errno, Dictionary<string,string> packageNames)
            : base(code, errno)
        {
            Packages = packageNames;
        }
    }
}
