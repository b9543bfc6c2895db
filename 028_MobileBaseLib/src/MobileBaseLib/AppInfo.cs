/*
 * Plain data holders for a list of installed apps: AppInfoResult wraps the list, and each AppInfo
 * carries one app's name, package, version and whether it is a system app.
 */
using System;
using System.Collections.Generic;

namespace MobileBaseLib
{
    public class AppInfoResult
    {
        public List<AppInfo> Apps;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AppInfoResult()
        {
        }
    }

    public class AppInfo
    {
        public string AppName;
        public string PakcageName;
        public string Version;
        public bool IsSysApp;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AppInfo()
        {
        }
    }
}
