/*
 * Static hub for resource paths and window icons. Several properties forward to ResourcesConfig,
 * which Init initializes from a base path. Handlers subscribed to OnResourceInitialized before
 * Init receive the exported taskbar and tray icon files on a thread-pool thread; with no
 * subscriber at that moment, no icons are written.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using Logger;
using ClientUtils;
using CefDependency;
using System.Threading;
namespace VELRINIX
{
    public static class InnerCommon
    {
        public delegate void SetWindowResource(WindowResourceType resourceType, string icon,string displayName);
        private static SetWindowResource resourceInited;

        private static readonly string m_browserContextName = "PreBrowserContext";

        public static string BrowserContextName
        {
            get
            {
                return m_browserContextName;
            }
        }

        public static string UiRootPath
        {
            get
            {
                string uiRootPath = string.Empty;
                DirectoryInfo drInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

                // Recomputed on each read; every VELRINIXClient\net45 segment becomes VELRINIX and
                // bin is appended, so ...\VELRINIXClient\net45\ gives ...\VELRINIX\bin. Without
                // that segment the result is the base directory plus bin.
                uiRootPath = drInfo.FullName.Replace("VELRINIXClient\\net45", "VELRINIX");

                uiRootPath = Path.Combine(uiRootPath, "bin");

                return uiRootPath;
            }
        }

        public static string UiIndexFile
        {
            get
            {
                return ResourcesConfig.UiIndexFile;
            }
        }

        /// <summary>
        /// This and TaskInfoConfigFilePath are rebuilt on each read from the Tools.CommonHelper
        /// folder and a ResourcesConfig file name.
        /// </summary>
        public static string WebConfigFilePath
        {
            get
            {
                return Path.Combine(Tools.CommonHelper.GetMyDocumentPathOrCurrentDrivePath(), ResourcesConfig.WebConfigFileName); ;
            }
        }

        public static string TaskInfoConfigFilePath
        {
            get
            {
                return Path.Combine(Tools.CommonHelper.GetMyDocumentPathOrCurrentDrivePath(), ResourcesConfig.HistoryTaskInfoConfigFileName); ;
            }
        }

        public static string StartMenuDirectoryName
        {
            get { return ResourcesConfig.StartMenuDirectoryName; }
        }

        /// <summary>
        /// Lock-free add and remove: each loop combines from a snapshot and retries if
        /// CompareExchange finds another thread changed the field, so concurrent subscriptions are
        /// not lost.
        /// </summary>
        public static event SetWindowResource OnResourceInitialized
        {
            add
            {
                for (SetWindowResource current = InnerCommon.resourceInited;;)
                {
                    SetWindowResource setWindowResource = current;
                    SetWindowResource value2 = (SetWindowResource)System.Delegate.Combine(setWindowResource, value);
                    current = System.Threading.Interlocked.CompareExchange<SetWindowResource>(ref InnerCommon.resourceInited, value2, setWindowResource);
                    if (current == setWindowResource)
                    {
                        break;
                    }
                }


            }
            remove
            {
                for (SetWindowResource current = InnerCommon.resourceInited;;)
                {
                    SetWindowResource setWindowResource = current;
                    SetWindowResource value2 = (SetWindowResource)System.Delegate.Remove(setWindowResource, value);
                    current = System.Threading.Interlocked.CompareExchange<SetWindowResource>(ref InnerCommon.resourceInited, value2, setWindowResource);
                    if (current == setWindowResource)
                    {
                        break;
                    }
                }

            }
        }

        public static void Init(string basePath)
        {
            ResourcesConfig.Init(basePath);
            // Checked once here; a handler subscribed later never gets these icons.
            if (resourceInited != null)
            {
                ThreadPool.QueueUserWorkItem(delegate(object task)
                {
                    // The index is part of the file names and drops on each IOException, such as a
                    // locked file: tries run from taskbar.5.ico down to taskbar.0.ico, six in all,
                    // before the error is logged and work stops.
                    int i = 5;
                    while (true)
                    {
                        try
                        {
                            string taskbarFilePath = String.Format(@"{0}\taskbar.{1}.ico", basePath, i);

                            using (FileStream fileStream = new FileStream(taskbarFilePath, FileMode.Create, FileAccess.Write))
                            {
                                ResourcesConfig.TaskbarIco.Save(fileStream);
                                fileStream.Flush();
                            }
                            string trayFilePath = String.Format(@"{0}\tray.{1}.ico", basePath, i);
                            using (FileStream fileStream = new FileStream(trayFilePath, FileMode.Create, FileAccess.Write))
                            {
                                ResourcesConfig.TrayIco.Save(fileStream);
                                fileStream.Flush();
                            }
                            // Handlers run on this pool thread; an IOException they throw also
                            // retries, rewriting both icons under a new index.
                            resourceInited(WindowResourceType.TaskBar, taskbarFilePath, ResourcesConfig.TaskbarName);
                            resourceInited(WindowResourceType.Tray, trayFilePath, ResourcesConfig.TrayName);
                        }
                        catch (IOException ex)
                        {
                            if (i-- > 0)
                            {
                                Logger.Logger.GetLogger(typeof(InnerCommon)).Warn("retry init protocol icon" + i, ex);
                                continue;
                            }
                            Logger.Logger.GetLogger(typeof(InnerCommon)).Error(ex);
                        }
                        catch (Exception ex)
                        {
                            Logger.Logger.GetLogger(typeof(InnerCommon)).Error(ex);
                        }
                        // Reached after success or a final failure; only the retry path skips it.
                        break;
                    }
                });
            }
        }


    }
}
