/*
 * Holds one package queued for removal by Uninstaller, with its display name and a status that
 * starts at WAITING so the worker picks it up.
 */
namespace ClientUtils
{
    public class PackageTask
    {
        public string PackageName { get; internal set; }
        public string AppName { get; set; }
        public Uninstaller.TaskStatus TaskStatus { get; internal set; }
        public PackageTask(string packageName, string appName = "")
        {
            PackageName = packageName;
            AppName = appName;
            TaskStatus = Uninstaller.TaskStatus.WAITING;
        }
    }
}
