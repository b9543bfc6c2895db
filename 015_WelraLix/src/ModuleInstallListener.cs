/*
 * Adapts the OnDriverInstallListener callbacks to optional delegate fields. Each interface method
 * checks its matching field and invokes it with the same arguments, so an unassigned handler
 * silently drops that notification. Download has start, progress and finish hooks, while install
 * has only start and finish.
 */
using USB;

namespace WelraLix
{
    public class ModuleInstallListener : OnDriverInstallListener
    {
        internal delegate void StartHandler(string name);
        internal delegate void FinishHandler(string name, bool isSuccess);
        internal delegate void ProgressHandler(string name, long finished, long total);

        /// <summary>
        /// Internal, so only code in this assembly can assign these; any of them may stay null.
        /// </summary>
        internal StartHandler DownloadStartHandler;
        internal StartHandler InstallStartHandler;
        internal FinishHandler DownloadFinishHandler;
        internal FinishHandler InstallFinishHandler;
        internal ProgressHandler DownloadProgressHandler;

        public void onDownloadStart(string name)
        {
            if (DownloadStartHandler != null)
                DownloadStartHandler(name);
        }

        public void onDownloadFinish(string name, bool isSuccess)
        {
            if (DownloadFinishHandler != null)
                DownloadFinishHandler(name, isSuccess);
        }

        /// <summary>
        /// finished and total pass through unchanged; no percentage is computed here.
        /// </summary>
        public void onDownloadProgress(string name, long finished, long total)
        {
            if (DownloadProgressHandler != null)
                DownloadProgressHandler(name, finished, total);
        }

        public void onInstallStart(string name)
        {
            if (InstallStartHandler != null)
                InstallStartHandler(name);
        }

        public void onInstallFinished(string name, bool isSuccess)
        {
            if (InstallFinishHandler != null)
                InstallFinishHandler(name, isSuccess);
        }
    }
}
