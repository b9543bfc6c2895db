/*
 * Copies an UpgradePackageInfo's path, executable name, name, download URL and lowercased MD5 into
 * the Installer fields. The install step counts as done: installAction only reports success to any
 * listener, and excuteCommand runs nothing and returns true.
 */
using AssistantDataProvider;
using Downloader;
using Tools;
using System;
using WebDataType;
using USBUtil;
namespace USB
{
    public class OsUpgradePackageInstaller : Installer
    {
        public OsUpgradePackageInstaller(UpgradePackageInfo package)
        {
            mDownloadedPath = package.PG_RELATIVE_PATH;
            mFileName = package.PG_EXE_NAME;
            mName = package.PG_NAME;
            mDownloadUrl = package.PG_DL_ADDR;
            mMD5 = package.PG_FILE_MD5_VALUE.ToLower();
        }

        protected override void installAction()
        {
            if (mListener != null)
            {
                mListener.onInstallFinished(mName, true);
            }
        }

        protected override bool excuteCommand()
        {
            return true;
        }
    }
}
