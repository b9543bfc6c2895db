using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AutoUpgradeUtils;
using Tools;

namespace NewAutoUpgrade.FromUI {
    /// <summary>
    /// The upgrade behind MainForm2's page. The program runs two folder levels below the install folder
    /// (update\client\); the configuration.xml beside it is the current version. The latest one is read
    /// from http://{upgradeServer}/configuration.xml (app setting upgradeServer) and kept in
    /// &lt;install&gt;\UpgradeFile\. An upgrade sends the begin notice, downloads each listed package that is
    /// newer than the current one of its type from http://{upgradeServer}/{type}_{versioncode}.zip
    /// (resumable, MD5 checked), kills the listed processes, unpacks the packages over the install
    /// folder (their entries are paths under it; one that does not unzip ends the upgrade as a failed
    /// download does), makes the latest configuration the current one, runs the listed apps (paths under
    /// the install folder) and sends the finish notice. The notices' serial number is the latest
    /// configuration's clientVersionId.
    /// </summary>
    public class UpgradeManager {
        public VersionInfo mLatestVersionInfo;

        /// <summary>(download task, bytes done, bytes in all, package file name)</summary>
        public event Action<object, long, long, string> UpgradeProgress;
        public event Action DownloadUpgradeFinished;
        public event Action DownloadUpgradeFailed;
        public event Action DownloadConfigFailed;

        private readonly string mServer = ConfigurationManager.AppSettings["upgradeServer"];
        private readonly string mCurrentConfigFile = AppDomain.CurrentDomain.BaseDirectory + "configuration.xml";
        private readonly string mInstallPath;
        private readonly string mUpgradePath;
        private readonly object mLock = new object();
        // Each run keeps the number it started with; stopping moves the number on.
        private int mRunId;
        private Thread mThread;
        private DownloadTask mDownloadTask;

        public UpgradeManager() {
            mInstallPath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.FullName + "\\";
            mUpgradePath = mInstallPath + "UpgradeFile\\";
            mLatestVersionInfo = GetLatestVersionInfo();
        }

        /// <summary>Ends the running upgrade; its download is resumed by the next start.</summary>
        public void StopUpgrading() {
            lock(mLock) {
                mRunId++;
                if(mDownloadTask != null) {
                    mDownloadTask.Stop();
                }
            }
        }

        /// <summary>Starts the upgrade anew, once a run still going has stopped.</summary>
        public void RestartUpgrading() {
            lock(mLock) {
                StopUpgrading();
                int runId = mRunId;
                Thread previous = mThread;
                mThread = new Thread(() => {
                    if(previous != null) {
                        previous.Join();
                    }
                    Upgrade(runId);
                });
                mThread.IsBackground = true;
                mThread.Start();
            }
        }

        private VersionInfo GetLatestVersionInfo() {
            try {
                string error;
                VersionInfo versionInfo = VersionInfo.GetRemoteVersionInfo(string.Format("http://{0}/configuration.xml", mServer), out error);
                if(versionInfo != null) {
                    VersionInfo.SaveVersionInfo(versionInfo, mUpgradePath + "configuration.xml");
                }
                return versionInfo;
            } catch(Exception e) {
                Logger.Logger.GetLogger(this).Error("GetLatestVersionInfo", e);
                return null;
            }
        }

        private void Upgrade(int runId) {
            try {
                if(mLatestVersionInfo == null) {
                    mLatestVersionInfo = GetLatestVersionInfo();
                }
                VersionInfo latest = mLatestVersionInfo;
                if(latest == null) {
                    DownloadConfigFailed?.Invoke();
                    return;
                }
                bool isPublic = latest.IsPub == "1";
                VersionInfo.UpgradeBegin(latest.ClientVersionId, isPublic);
                VersionInfo current = VersionInfo.GetCurrentVersionInfo(mCurrentConfigFile);
                List<PackageVersionInfo> packages = latest.PackageConfigInfo.Where(package => current == null
                    || !current.PackageConfigInfo.Any(installed => installed.Type == package.Type && installed.VersionCode >= package.VersionCode)).ToList();
                foreach(PackageVersionInfo package in packages) {
                    if(!Download(package, runId)) {
                        if(runId == mRunId) {
                            DownloadUpgradeFailed?.Invoke();
                        }
                        return;
                    }
                }
                DownloadUpgradeFinished?.Invoke();
                if(!Install(latest, packages)) {
                    DownloadUpgradeFailed?.Invoke();
                    return;
                }
                VersionInfo.Upgradefinish(latest.ClientVersionId, isPublic);
            } catch(Exception e) {
                Logger.Logger.GetLogger(this).Error("Upgrade", e);
            }
        }

        private bool Download(PackageVersionInfo package, int runId) {
            string fileName = package.Type + "_" + package.VersionCode + ".zip";
            package.PackagePath = mUpgradePath + fileName;
            var task = new DownloadTask(package.MD5, string.Format("http://{0}/{1}", mServer, fileName), package.PackagePath,
                                        package.PackagePath + ".tmp", package.PackagePath + ".req", package.Size);
            bool isSucceeded = false;
            task.ProgressChanged += (already, total) => UpgradeProgress?.Invoke(task, already, total, fileName);
            task.DownloadSucceeded += (sender, e) => isSucceeded = true;
            lock(mLock) {
                if(runId != mRunId) {
                    return false;
                }
                mDownloadTask = task;
                task.Start();
            }
            task.Join();
            return isSucceeded;
        }

        private bool Install(VersionInfo latest, List<PackageVersionInfo> packages) {
            foreach(string processName in latest.KillProcessList) {
                foreach(Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processName))) {
                    try {
                        process.Kill();
                        process.WaitForExit(5000);
                    } catch(Exception e) {
                        Logger.Logger.GetLogger(this).Error("Kill " + processName, e);
                    }
                }
            }
            foreach(PackageVersionInfo package in packages) {
                string unpackPath = mUpgradePath + package.Type;
                if(!CommonHelper.unzipAsDir(package.PackagePath, unpackPath)) {
                    return false;
                }
                FileDirectory.MoveDirectory(unpackPath, mInstallPath);
            }
            File.Copy(mUpgradePath + "configuration.xml", mCurrentConfigFile, true);
            foreach(string app in latest.RunAppList) {
                Process.Start(mInstallPath + app);
            }
            return true;
        }
    }
}
