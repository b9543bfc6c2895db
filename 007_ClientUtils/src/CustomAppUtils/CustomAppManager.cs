/*
 * Turns local .apk and .ipa files into NewTask download tasks for importing apps. Each AppToTask
 * overload runs on a pool thread. It hashes the file, copies it into the save folder under an
 * MD5-based name and extracts its icon with AppInfoTool's Apk or Ipa helper. It then fills a
 * temporary, normal-priority NewTask and passes the list to the callback. GetAppInfo and GetAppIco
 * expose the parsing and icon steps on their own, and the second AppToTask takes already-parsed
 * info instead of reading the package again. One AppInfoTool, created with the single instance,
 * serves every call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tools;
using Tools.AppInfoUtils;

namespace ClientUtils.CustomAppUtils
{
    public class CustomAppManager
    {
        private static CustomAppManager sInstance =null;
        private static object sInstanceLock = new object();

        private AppInfoTool mAppInfoTool;

        /// <summary>
        /// Double-checked locking: the lock is taken only while the instance is still null, and the
        /// inner check stops two threads that both passed the outer check from creating two
        /// instances.
        /// </summary>
        public static CustomAppManager Instance
        {
            get
            {               
                if (sInstance == null)
                {
                    lock (sInstanceLock)
                    {
                        if (sInstance == null)
                        {
                            sInstance = new CustomAppManager();
                        }
                    }
                }
                return sInstance;
            }
        }

        private CustomAppManager()
        {
            mAppInfoTool = new AppInfoTool();
        }

        /// <summary>
        /// Processes paths in order and calls the callback once at the end with every task built.
        /// error holds only the most recent failure message, so the callback can receive tasks and
        /// an error together when only some files failed.
        /// </summary>
        public void AppToTask(List<string> appPathList, string appSaveDirPath, Action<List<NewTask>, object> callback)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                object error = null;

                DateTime time = DateTime.Now;
                string date = time.ToString("yyyyMMddHHmmss");
                List<NewTask> tasks = new List<NewTask>();
                int index = 0;

                foreach (string appPath in appPathList)
                {
                    // index is incremented before the empty-path check, so each task name carries
                    // the file's 1-based position in the original list. For example, the third
                    // entry gives the timestamp followed by "3-android-app-import".
                    index++;
                    if (string.IsNullOrEmpty(appPath))
                        continue;

                    try
                    {
                        // Paths that do not exist are skipped without setting error.
                        if (System.IO.File.Exists(appPath))
                        {
                            NewTask task = null;
                            ApkOrIpaInfo appInfo = null;

                            string md5 = MD5Helper.GetMd5OfFile(appPath);
                            string ext = System.IO.Path.GetExtension(appPath);
                            // The copy is named by content hash plus extension, so two paths with
                            // identical content map to the same copy, which the overwrite flag
                            // below replaces.
                            string appname = md5 + ext;
                            string tempApp = System.IO.Path.Combine(appSaveDirPath, appname);
                            string tempAppName = appname;

                            System.IO.Directory.CreateDirectory(appSaveDirPath);
                            // The copy is made before the extension check, so a file with another
                            // extension is still copied even though no task is created for it.
                            System.IO.File.Copy(appPath, tempApp, true);

                            if (appPath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
                            {
                                // Package info is read from the original path, not from the copy.
                                appInfo = mAppInfoTool.Apk.GetApkInfo(appPath);
                                if (appInfo != null)
                                {
                                    string savePath = mAppInfoTool.Apk.ExtractApkIcon(appPath, appInfo.AppIcon, appSaveDirPath, tempAppName);
                                    task = new NewTask(date + index.ToString() + "-android-app-import", //操作模板名称 
                                                    md5,//操作模板内容md5
                                                    "",
                                                    tempApp, false, NewTask.DownloadTaskType.Temporary);
                                    task.PhoneType = "android";
                                    task.IconFilePath = savePath ?? "";
                                }
                                else
                                {
                                    // A failed parse reports an error, but the copied file stays
                                    // in the save folder.
                                    error = "获取应用信息出错";
                                }
                            }
                            else if (appPath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
                            {
                                appInfo = mAppInfoTool.Ipa.GetIpaInfo(appPath);
                                if (appInfo != null)
                                {
                                    string savePath = mAppInfoTool.Ipa.ExtractIpaIcon(appPath, appInfo.AppIcon, appSaveDirPath, tempAppName);
                                    task = new NewTask(date + index.ToString() + "-iphone-app-import", //操作模板名称 
                                                    md5,//操作模板内容md5
                                                    "",
                                                    tempApp, false, NewTask.DownloadTaskType.Temporary);
                                    task.PhoneType = "iphone";
                                    task.IconFilePath = savePath ?? "";
                                }
                                else
                                {
                                    error = "获取应用信息出错";
                                }
                            }
                            else
                            {
                                Logger.Logger.GetLogger(this).Info("导入的是非App扩展名的文件。文件路径为:" + appPath);
                            }

                            // task is only ever created in a branch where appInfo was non-null, so
                            // the appInfo fields used below are available.
                            if (task != null)
                            {

                                task.IsMatch = true;
                                task.TemplateId = "";
                                task.AppIdForOrder = "";
                                task.TaskType = NewTask.DownloadTaskType.Temporary;
                                task.PriorityType = NewTask.DownloadPriorityType.Normal;
                                task.PackageName = appInfo.PackageName;
                                task.Version = appInfo.AppVersion;
                                task.Name = appInfo.AppName;
                                task.ResourceType = "app";
                                task.ExtraMessage = "";
                                // Size is the original file's length in bytes, as a decimal
                                // string.
                                task.Size = new System.IO.FileInfo(appPath).Length.ToString();
                                tasks.Add(task);
                            }
                        } 
                    }
                    catch(Exception exx)
                    {
                        // An exception affects only the current file; the loop continues with the
                        // next path.
                        error = "获取应用信息出错";
                        Logger.Logger.GetLogger(this).Error("导入App异常,app路径为：" + appPath, exx);
                    }
                }

                if (callback != null)
                    callback(tasks, error);
            });
        }

        /// <summary>
        /// Chooses the parser by a case-insensitive extension check; any other extension returns
        /// null.
        /// </summary>
        public ApkOrIpaInfo GetAppInfo(string appPath)
        {
            ApkOrIpaInfo appInfo = null;
            if (appPath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
            {
                appInfo = mAppInfoTool.Apk.GetApkInfo(appPath);
            }
            else if (appPath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
            {
                appInfo = mAppInfoTool.Ipa.GetIpaInfo(appPath);
            }

            return appInfo;
        }

        /// <summary>
        /// Extracts the icon of the package at appInfo.ApkOrIpaPath into appSaveDirPath under the
        /// MD5-plus-extension name. It replaces AppIcon, the reference the parser read, with the
        /// value returned by the extraction and returns the same object. For other extensions
        /// AppIcon is left as it was, though the folder is still created and the file hashed.
        /// </summary>
        public ApkOrIpaInfo GetAppIco(ref ApkOrIpaInfo appInfo, string appSaveDirPath)
        {
            string appPath = appInfo.ApkOrIpaPath;
            System.IO.Directory.CreateDirectory(appSaveDirPath);

            string md5 = MD5Helper.GetMd5OfFile(appPath);
            string ext = System.IO.Path.GetExtension(appPath);
            string appname = md5 + ext;
            if (appPath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
            {             
                appInfo.AppIcon = mAppInfoTool.Apk.ExtractApkIcon(appInfo.ApkOrIpaPath, appInfo.AppIcon, appSaveDirPath, appname);                             
            }
            else if (appPath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
            {                
                appInfo.AppIcon = mAppInfoTool.Ipa.ExtractIpaIcon(appPath, appInfo.AppIcon, appSaveDirPath, appname);
            }

            return appInfo;
        }

        /// <summary>
        /// Single-file variant with no error argument: failures are only logged, and the callback
        /// then receives an empty list. The callback is invoked exactly once on every path,
        /// including the early return for a missing path.
        /// </summary>
        public void AppToTask(ApkOrIpaInfo appInfo, string appSaveDirPath, Action<List<NewTask>> callback)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                DateTime time = DateTime.Now;
                string date = time.ToString("yyyyMMddHHmmss");
                List<NewTask> tasks = new List<NewTask>();
                // A null appInfo is handled like an empty path, so the later null checks on it can never be false.
                string appPath = appInfo != null ? appInfo.ApkOrIpaPath : null;
                if (string.IsNullOrEmpty(appPath))
                {
                    if (callback != null)
                        callback(tasks);
                    return;
                }

                try
                {
                    if (System.IO.File.Exists(appPath))
                    {
                        NewTask task = null;
                        string md5 = MD5Helper.GetMd5OfFile(appPath);
                        string ext = System.IO.Path.GetExtension(appPath);
                        string appname = md5 + ext;
                        string tempApp = System.IO.Path.Combine(appSaveDirPath, appname);
                        string tempIco;
                        // If a copy with this name already exists, a GUID is appended
                        // (hash_guid.apk) so that the earlier import's file is not overwritten.
                        if (System.IO.File.Exists(tempApp))
                        {
                            string id = Guid.NewGuid().ToString();
                            appname = md5 + "_" + id + ext;
                            tempApp = System.IO.Path.Combine(appSaveDirPath, appname);
                        }                            

                        // The icon base name follows the possibly suffixed name, so the icon and
                        // the copied package share one name.
                        tempIco = appname;

                        System.IO.Directory.CreateDirectory(appSaveDirPath);
                        System.IO.File.Copy(appPath, tempApp, true);

                        if (appPath.EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
                        {
                            if (appInfo != null)
                            {
                                string savePath = mAppInfoTool.Apk.ExtractApkIcon(appPath, appInfo.AppIcon, appSaveDirPath, tempIco);
                                // Since only one file is handled, the position part of the task
                                // name is always "1".
                                task = new NewTask(date + "1-android-app-import", //操作模板名称 
                                                md5,//操作模板内容md5
                                                "",
                                                tempApp, false, NewTask.DownloadTaskType.Temporary);
                                task.PhoneType = "android";
                                task.IconFilePath = savePath ?? "";
                               
                            }                            
                        }
                        else if (appPath.EndsWith(".ipa", StringComparison.OrdinalIgnoreCase))
                        {
                            if (appInfo != null)
                            {
                                string savePath = mAppInfoTool.Ipa.ExtractIpaIcon(appPath,appInfo.AppIcon, appSaveDirPath, tempIco);
                                task = new NewTask(date + "1-iphone-app-import", //操作模板名称 
                                                md5,//操作模板内容md5
                                                "",
                                                tempApp, false, NewTask.DownloadTaskType.Temporary);
                                task.PhoneType = "iphone";
                                task.IconFilePath = savePath ?? "";
                            }
                               
                        }
                        else
                        {
                            Logger.Logger.GetLogger(this).Info("导入的是非App扩展名的文件。文件路径为:" + appPath);
                        }

                        if (task != null)
                        {
                            task.IsMatch = true;
                            task.TemplateId = "";
                            task.AppIdForOrder = "";
                            task.TaskType = NewTask.DownloadTaskType.Temporary;
                            task.PriorityType = NewTask.DownloadPriorityType.Normal;
                            task.PackageName = appInfo.PackageName;
                            task.Version = appInfo.AppVersion;
                            task.Name = appInfo.AppName;
                            task.ResourceType = "app";
                            task.ExtraMessage = "";
                            task.Size = new System.IO.FileInfo(appPath).Length.ToString();
                            tasks.Add(task);
                        }
                    }
                }
                catch (Exception exx)
                {
                    Logger.Logger.GetLogger(this).Error("导入App异常,app路径为：" + appPath, exx);
                }

                if (callback != null)
                    callback(tasks);
            });
        }
    }
}
