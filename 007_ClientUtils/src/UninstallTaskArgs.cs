/*
 * Event data for Uninstaller events: a snapshot of a PackageTask's names and status when the event
 * is raised, plus whether it was the last queued task.
 */
using System;

namespace ClientUtils
{
    public class UninstallTaskArgs : EventArgs
    {
        public string PackageName { get; internal set; }
        public string AppName { get; internal set; }
        public Uninstaller.TaskStatus TaskStatus { get; internal set; }
        public bool IsAllCompleted { get; internal set; }
        public UninstallTaskArgs(PackageTask task, bool isAllCompleted = false)
        {
            PackageName = task.PackageName;
            AppName = task.AppName;
            TaskStatus = task.TaskStatus;
            IsAllCompleted = isAllCompleted;
        }
    }
}
