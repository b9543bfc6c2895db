using System;
using System.Collections.Generic;
using MobileUtil2;

namespace DynaimicInterface {
    /// <summary>
    /// Confirms installs by watching the phone's package list for the names added.
    /// </summary>
    public interface IInstallChecker {
        event EventHandler<SucceededEventArgs> InstallSucceeded;
        event EventHandler<FailedEventArgs> InstallFailed;

        void Start(IAndroidMobile mobile);

        void Stop();

        void AddPackageName(string packageName);

        List<String> GetPackageName();
    }
}
