/*
 * Installs an APK by handing each request to the AdbClientCore given at construction, over one of
 * three routes: a local file, a push followed by an install, or a file already on the device.
 * Every route passes the same fixed flags around the caller's reinstall choice, and reports its
 * outcome only through the errno out parameter.
 */
using System;

namespace Adb
{
    public class MemoryInstallerWithLParameter : ApkInstaller
    {
        private AdbClientCore _core;

        public MemoryInstallerWithLParameter(AdbClientCore core)
        {
            _core = core;
        }

        public override void install(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
        {
            // The literal flags sit in the same positions in all three calls, so changing one here
            // without the others makes the routes behave differently.
            errno = _core.install(apkPath, false, isToReinstall,true,false, trigger, onActivityPulse);
        }

        public override void installByPush(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
        {
            errno = _core.installByPush(apkPath, false, isToReinstall, true, false,  trigger, onActivityPulse);
        }

        public override void installApkInMobile(string apkPathInMobile, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
        {
            errno = _core.installApkInMobile(apkPathInMobile, false, isToReinstall, true, false, trigger, onActivityPulse);
        }
    }
}
