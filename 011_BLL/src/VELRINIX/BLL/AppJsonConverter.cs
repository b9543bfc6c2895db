/*
 * Turns a JSON description of an app package into NewTask download tasks, using the static XFolder
 * and SavePath that Init must set before Parse is called. Parse deserializes the payload, copies
 * the package id and extra info, and passes each app entry to appInfo2AppTask. That method builds
 * the download URL from XFolder, a local save path under SavePath named after the MD5, and an
 * optional icon task. Parse then sorts the results into matched apps with their icons and
 * unmatched apps. Entries whose paths fall outside SavePath, or that throw while converting, are
 * logged and dropped.
 */
using Logger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using Tools;

namespace VELRINIX.BLL
{
    /// <summary>
    /// 应用信息JSON转换类
    /// </summary>
    public class AppJsonConverter
    {
        /// <summary>
        /// 文件保存位置
        /// </summary>
        public static string SavePath { get; set; }

        /// <summary>
        /// XFolder地址
        /// </summary>
        public static string XFolder { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="xfolder"></param>
        public static void Init(string xfolder, string savePath)
        {
            XFolder = xfolder;
            SavePath = savePath;
        }

        /// <summary>
        /// 将资源信息JSON解析成NewTask信息
        /// </summary>
        /// <param name="appInfoJson"></param>
        /// <param name="appTaskList"></param>
        /// <param name="noMatchAppTaskList"></param>
        /// <param name="packageId"></param>
        /// <param name="error"></param>
        public static void Parse(string appInfoJson, out List<NewTask> appTaskList, out List<NewTask> noMatchAppTaskList, out List<NewTask> iconTaskList, out string packageId, out string packageExInfo, out string error)
        {
            // Every output is reset first, so any early return leaves the lists null and the
            // package strings empty; callers must check error.
            appTaskList = null;
            noMatchAppTaskList = null;
            iconTaskList = null;
            packageId = string.Empty;
            packageExInfo = string.Empty;
            // Only XFolder is checked here; an unset SavePath is not caught until path building
            // fails for each entry.
            if ( string.IsNullOrEmpty(AppJsonConverter.XFolder) )
            {
                error = "未初始化服务器xfolder地址";
                return;
            }

            // A null error means success.
            error = null;
            // Results are collected locally and only published at the end, so a failure partway
            // through never hands out partial lists.
            List<NewTask> _appTaskList = new List<NewTask>();
            List<NewTask> _noMatchAppTaskList = new List<NewTask>();
            List<NewTask> _iconTaskList = new List<NewTask>();
            try
            {
                // Malformed JSON throws and is reported through the catch below, along with the
                // raw input.
                AppTaskJsonInfo appTaskJsonInfo = JsonConvert.DeserializeObject<AppTaskJsonInfo>(appInfoJson);
                if ( appTaskJsonInfo != null )
                {
                    // A missing package block is not an error; packageId and packageExInfo simply
                    // stay empty.
                    if ( appTaskJsonInfo.dlPackageInfo != null )
                    {
                        packageId = appTaskJsonInfo.dlPackageInfo.id;
                        packageExInfo = appTaskJsonInfo.dlPackageInfo.exInfo;
                    }
                    if ( appTaskJsonInfo.dlAppInfo != null )
                    {
                        foreach ( AppInfo appInfo in appTaskJsonInfo.dlAppInfo )
                        {
                            if ( appInfo != null )
                            {
                                NewTask appTask;
                                NewTask iconTask;
                                // appTask comes back null when the path check fails or the
                                // conversion throws; such entries are skipped here because they
                                // were already logged.
                                appInfo2AppTask(appInfo, out appTask, out iconTask);

                                if ( appTask != null )
                                {
                                    // Icon tasks are queued only for matched apps; an unmatched
                                    // app keeps its icon fields but its icon is never downloaded.
                                    if ( appTask.IsMatch == true )
                                    {
                                        _appTaskList.Add(appTask);
                                        if ( iconTask != null )
                                        {
                                            _iconTaskList.Add(iconTask);
                                        }
                                    }
                                    else
                                    {
                                        _noMatchAppTaskList.Add(appTask);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A payload with no app list is an error even if the package id was
                        // already read, and the task lists stay null.
                        error = "解析不出JSON信息,appInfoJson=" + appInfoJson;
                        return;
                    }
                }
                else
                {
                    error = "没有获取到应用信息,appInfoJson=" + appInfoJson;
                    return;
                }
            }
            catch ( Exception ex )
            {
                error = ex.ToString() + ", appInfoJson=" + appInfoJson;
                return;
            }

            appTaskList = _appTaskList;
            noMatchAppTaskList = _noMatchAppTaskList;
            iconTaskList = _iconTaskList;
        }

        private static void appInfo2AppTask(AppInfo appInfo, out NewTask appTask, out NewTask iconTask)
        {
            appTask = null;
            iconTask = null;

            try
            {
                // Only the exact string "1" marks a match; null, "true" or any other value means
                // not matched.
                bool match = appInfo.match == "1" ? true : false;
                string resourceUrl = string.Empty;
                string packageName = appInfo.appIdmark;
                string newFileName = string.Empty;
                string saveTempPath = string.Empty;

                string appinfoUrl = appInfo.url;
                resourceUrl = combineUrl(AppJsonConverter.XFolder, appinfoUrl);

                //如果是.lx，带.apk等
                string extension = Path.GetExtension(appInfo.path);
                string xinfo = string.Empty;
                // Example: path "apps/foo.apk.lx" gives extension ".lx" and xinfo ".apk", so the
                // file becomes md5 + ".apk.lx"; without ".lx", xinfo stays empty.
                if ( extension.Equals(".lx", StringComparison.OrdinalIgnoreCase) )
                {
                    xinfo = Path.GetExtension(appInfo.path.Substring(0, appInfo.path.Length - extension.Length));
                }
                // Naming by MD5 ties the file name to its content. Entries without an MD5 in the
                // same directory share the name "undefined…" and would overwrite each other.
                if ( !string.IsNullOrEmpty(appInfo.md5) )
                {
                    newFileName = appInfo.md5 + xinfo + extension;
                }
                else
                {
                    newFileName = "undefined" + xinfo + extension;
                }

                // A path with no directory part, such as "foo.apk", gives an empty saveDir, so the
                // file lands directly in SavePath.
                string saveDir = System.IO.Path.GetDirectoryName(appInfo.path);
                // A leading backslash is stripped because Path.Combine would treat a rooted second
                // part as absolute and discard SavePath (under Mono's path mapping it reads "/").
                if ( saveDir.StartsWith("\\") || saveDir.StartsWith("/") )
                {
                    saveDir = saveDir.Substring(1);
                }
                string relativePath = Path.Combine(saveDir, newFileName);

                // The check runs on the combined path, so ".." segments or a rooted directory that
                // resolve outside SavePath are rejected, and appTask stays null.
                saveTempPath = Path.Combine(SavePath, relativePath);
                if ( !isUnderSavePath(saveTempPath) )
                {
                    Logger.Logger.GetLogger(typeof(AppJsonConverter)).Error("应用保存路径不在保存目录内,path：" + appInfo.path);
                    return;
                }

                appTask = new NewTask(appInfo.taskId, appInfo.md5, resourceUrl, saveTempPath, false, NewTask.DownloadTaskType.Unknown);
                appTask.IsMatch = match;
                appTask.TemplateId = appInfo.id;
                appTask.AppIdForOrder = appInfo.appid;
                // Replaces the Unknown type given to the constructor.
                appTask.TaskType = NewTask.DownloadTaskType.Tasking;
                appTask.PriorityType = NewTask.DownloadPriorityType.Normal;
                appTask.PackageName = packageName;
                appTask.Version = appInfo.version;
                appTask.Name = appInfo.appname;
                appTask.PhoneType = appInfo.phoneType;
                appTask.ResourceType = appInfo.resourceType;
                appTask.ExtraMessage = appInfo.exInfo;
                appTask.Size = appInfo.size;
                if ( !string.IsNullOrEmpty(appInfo.iconUrl) )
                {
                    // Example: taskId "42" gives icon id "42-icon" and file
                    // SavePath\icon\42-icon.ico.
                    string iconTaskId = appInfo.taskId + "-icon";
                    string iconFileName = iconTaskId + ".ico";
                    string iconFilePath = Path.Combine(Path.Combine(SavePath, "icon"), iconFileName);
                    // A rejected icon path drops the whole app, not just its icon.
                    if ( !isUnderSavePath(iconFilePath) )
                    {
                        Logger.Logger.GetLogger(typeof(AppJsonConverter)).Error("图标保存路径不在保存目录内,taskId：" + appInfo.taskId);
                        appTask = null;
                        return;
                    }
                    iconTask = new NewTask(iconTaskId, "", appInfo.iconUrl, iconFilePath, true, NewTask.DownloadTaskType.Unknown);
                    iconTask.TaskType = NewTask.DownloadTaskType.Icon;
                    iconTask.PriorityType = NewTask.DownloadPriorityType.High;

                    // Must follow the icon task's construction, because the app task copies that
                    // task's temp-file position.
                    appTask.IconTempFilePos = iconTask.TempFilePos;
                    // Relative to SavePath, written with a backslash separator.
                    appTask.IconRelativePath = @"icon\" + iconFileName;
                    appTask.IconFilePath = iconFilePath;
                    appTask.IconUrl = appInfo.iconUrl;
                    appTask.IconTaskId = iconTaskId;
                }
            }
            catch ( Exception ex )
            {
                // Outputs are left as they were when the exception hit, so an app task built
                // before a failure in the icon step is still returned.
                Logger.Logger.GetLogger(typeof(AppJsonConverter)).Error("转换APP信息出错", ex);
            }
        }

        /// <summary>
        /// Example: with SavePath "D:\dl", the path "D:\dl\..\x.apk" resolves to "D:\x.apk", which
        /// does not start with "D:\dl\", so it is rejected. The trailing separator stops "D:\dl2\a"
        /// from passing, and the comparison ignores case.
        /// </summary>
        private static bool isUnderSavePath(string filePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(SavePath) ? "." : SavePath);
            if ( !basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) )
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Trims one trailing slash from the base and adds a leading slash to the tail when it is
        /// missing, so single-slash inputs join with exactly one slash. A null argument throws.
        /// </summary>
        private static string combineUrl(string url1, string url2)
        {
            string _url1 = url1;
            string _url2 = url2;
            if ( url1.EndsWith("/") )
            {
                _url1 = url1.Substring(0, url1.Length - 1);
            }
            if ( !url2.StartsWith("/") )
            {
                _url2 = "/" + url2;
            }
            return _url1 + _url2;
        }



        /// <summary>
        /// The field names are the JSON keys of the top-level payload.
        /// </summary>
        private class AppTaskJsonInfo
        {
            public PackageInfo dlPackageInfo;
            public List<AppInfo> dlAppInfo;
        }

        /// <summary>
        /// Every field is read as a string, so flags and sizes such as match and size arrive as
        /// text and are copied or compared as is.
        /// </summary>
        private class AppInfo
        {
            public string id;           //所在系统中的应用id
            public string appid;        //q8应用的id
            public string taskId;
            public string phoneType;    //品牌id
            public string resourceType; //资源类型
            public string appname;      //应用名
            public string match;        //是否匹配
            public string md5;          //应用的MD5
            public string appIdmark;    //应用的包名
            public string rate;         //应用的评分
            public string size;         //应用的大小
            public string url;          //应用的地址
            public string iconUrl;      //图片的地址
            public string version;      //应用的版本
            public string path;         //应用相对另存路径
            public string exInfo;       //额外信息
            public string appleId;      //苹果应用id，苹果应用此字段用来上报信息
            public string iosAppType;   //ios应用类型
        }

        /// <summary>
        /// Only these two values are passed back to Parse's caller.
        /// </summary>
        private class PackageInfo
        {
            public string id;
            public string exInfo;
        }
    }
}
