/*
 * Copies a PcToolInfo's relative path, executable name, tool name, download URL and lowercased MD5
 * into the shared Installer fields; the install step runs no program and reports success to any
 * listener at once.
 */
using AssistantDataProvider;
using Downloader;
using Tools;
using System;
using WebDataType;
using USBUtil;
namespace USB
{
    public class GreenOsToolInstaller : Installer
    {
        public GreenOsToolInstaller(PcToolInfo pcToolInfo)
        {
            mDownloadedPath = pcToolInfo.TOOL_RELATIVE_PATH;
            mFileName = pcToolInfo.TOOL_EXE_NAME;
            mName = pcToolInfo.TOOL_NAME;
            mDownloadUrl = pcToolInfo.TOOL_DL_ADDR;
            mMD5 = pcToolInfo.TOOL_FILE_MD5_VALUE.ToLower();
        }

        protected override void installAction()
        {
            if (mListener != null)
            {
                mListener.onInstallFinished(mName, true);
            }
        }
        /// <summary>
        /// Returns true without running anything; installAction in this class does not call it.
        /// </summary>
        protected override bool excuteCommand()
        {
            return true;
        }
    }
}
