/*
 * Installs a PC tool that needs its own setup program. installAction reports the start to the
 * listener, finds the executable beside the downloaded file, and unzips the download into that
 * folder if the executable is not there yet. It then hands the executable path to excuteCommand,
 * which runs a timestamped copy and waits for it to exit. isNeedToInstall uses the tool's process
 * name to decide whether an install is needed.
 */
using AssistantDataProvider;
using Downloader;
using Tools;
using System;
using System.Diagnostics;
using System.IO;
using WebDataType;
using USBUtil;
namespace USB
{
    public class NotGreenOsToolInstaller : Installer
    {
        private string mToolId;
        private string mProcessName;
        public NotGreenOsToolInstaller(PcToolInfo pcToolInfo)
        {
            mDownloadedPath = pcToolInfo.TOOL_RELATIVE_PATH;
            mFileName = pcToolInfo.TOOL_EXE_NAME;
            mName = pcToolInfo.TOOL_NAME;
            mDownloadUrl = pcToolInfo.TOOL_DL_ADDR;
            mMD5 = pcToolInfo.TOOL_FILE_MD5_VALUE.ToLower();
            mToolId = pcToolInfo.TOOL_ID;
            mProcessName = pcToolInfo.TOOL_PROCESS_NAME;
        }

        protected override void installAction()
        {
            bool bResult = false;

            if (mListener != null)
            {
                mListener.onInstallStart(mName);
            }
            // 解压zip文件
            int index = mDownloadedPath.LastIndexOf("\\");
            // A backslash after position 0 means the download sits in a folder: "tools\a.zip"
            // gives dirString "tools". A bare name, or one whose only backslash is at position 0,
            // skips unzipping, and the download itself is run.
            if (index > 0)
            {
                string dirString = mDownloadedPath.Substring(0, index);

                bool unzipFinished = false;
                // An executable already extracted on an earlier run is reused, and the zip is not
                // unpacked again.
                if (File.Exists(Path.Combine(dirString, mFileName)))
                {
                    unzipFinished = true;
                }
                else
                {
                    if (CommonHelper.unzipAsDir(mDownloadedPath, dirString))
                    {
                        unzipFinished = true;
                    }
                }

                if (unzipFinished)
                {
                    mPath = Path.Combine(dirString, mFileName);
                    bResult = excuteCommand();
                }
            }
            else
            {
                mPath = mDownloadedPath;
                bResult = excuteCommand();
            }
            if (mListener != null)
            {
                if (bResult) mListener.onInstallFinished(mName, true);
                else mListener.onInstallFinished(mName, false);
            }
        }

        protected override bool excuteCommand()
        {
            try
            {
                string destFileName = Path.Combine(CommonHelper.getCurrentDiskPath(), CommonHelper.getNowString() + CommonHelper.getPostfixWithDot(mPath));
                if (File.Exists(destFileName)) File.Delete(destFileName);
                File.Copy(mPath, destFileName);
                // WaitForExit blocks this thread until the installer closes, so the copy is not
                // deleted while it is still in use.
                Process.Start(new ProcessStartInfo(destFileName)).WaitForExit();     //启动执行文件进行安装。
                try
                {
                    File.Delete(destFileName);
                }
                catch (Exception ex)
                {
                    // If the copy cannot be deleted, the install counts as failed even though the
                    // installer ran.
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool isNeedToInstall()
        {
            // An empty path from OsToolUtil means no installed program was found for mProcessName,
            // so an install is needed.
            if (OsToolUtil.getProgramInstallPath(mProcessName) == "")
            {
                return true;
            }
            return false;
        }
    }
}
