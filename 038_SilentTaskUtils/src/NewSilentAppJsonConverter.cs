/*
 * Turns a JSON app list into silent download tasks, resolving each app's server URL and a local
 * save path. Init must run first, because Parse reads the static XFolder and SavePath it sets.
 * Parse deserializes the document into the private nested DTOs and walks every app entry whose
 * match flag is "1". It pairs each such entry with the first extension entry that has the same
 * template id and builds one SilentTask from the pair. A failure on one pair is logged and
 * skipped, while a failure on the whole document returns null with an error message.
 */
using System;
using System.Collections.Generic;
using Logger;
using Newtonsoft.Json;
using DynaimicInterface.SilentUtils;
using System.IO;


namespace SilentTaskUtils
{
    /// <summary>
    /// 新样式app.info 解析至静默任务
    /// </summary>
    public class NewSilentAppJsonConverter
    {

        /// <summary>
        /// Root of the JSON document, in which every flag is a string; isOrderly set to "1" turns
        /// on sorting for every task.
        /// </summary>
        class SilentJsonInfo
        {
            [JsonProperty("dlAppInfo")]
            public List<AppInfo> AppInfoList { get; set; }

            [JsonProperty("phoneType")]
            public string PhoneType { get; set; }

            [JsonProperty("isOrderly")]
            public string IsOrderly { get; set; }

            [JsonProperty("exInfo")]
            public List<SilentExInfo> ExInfoList { get; set; }

        }


        /// <summary>
        /// One downloadable app; its "id" links it to an extension entry, and only entries whose
        /// "match" is "1" become tasks.
        /// </summary>
        class AppInfo
        {
            [JsonProperty("appid")]
            public string AppId { get; set; }

            [JsonProperty("id")]
            public string TemplateId { get; set; }

            [JsonProperty("appname")]
            public string AppName { get; set; }

            [JsonProperty("cmd")]
            public string Cmd { get; set; }

            [JsonProperty("match")]
            public string Match { get; set; }

            [JsonProperty("md5")]
            public string MD5 { get; set; }

            [JsonProperty("path")]
            public string RelativePath { get; set; }

            [JsonProperty("size")]
            public string Size { get; set; }

            [JsonProperty("url")]
            public string URL { get; set; }

            [JsonProperty("version")]
            public string Version { get; set; }

            /// <summary>
            /// A public field rather than a property, which Json.NET still fills through the
            /// JsonProperty attribute.
            /// </summary>
            [JsonProperty("appIdmark")]
            public string PackageName;

            [JsonProperty("appleId")]
            public string AppleId { get; set; }

            [JsonProperty("iosAppType")]
            public string IosAppType { get; set; }
        }

        /// <summary>
        /// Joins an app entry, by TemplateId, to the install options held in "package".
        /// </summary>
        class SilentExInfo
        {
            [JsonProperty("appTemplateId")]
            public string TemplateId { get; set; }

            [JsonProperty("package")]
            public SilentConfigInfo SilentConfigInfo { get; set; }
        }

        /// <summary>
        /// Flags are strings in which "1" means on, except workOrder, where only "0" turns ticket
        /// submission off.
        /// </summary>
        class SilentConfigInfo
        {
            /// <summary>
            ///  唯一TemplateId，作为静默ID
            /// </summary>
            [JsonProperty("id")]
            public string TemplateId { get; set; }

            /// <summary>
            /// 只下载
            /// </summary>
            [JsonProperty("dlOnly")]
            public string DownloadOnly { get; set; }

            /// <summary>
            /// 创建快捷方式
            /// </summary>
            [JsonProperty("shortcut")]
            public string ShortCut { get; set; }

            /// <summary>
            /// 安装Android
            /// </summary>
            [JsonProperty("instAndroid")]
            public string InstAndroid { get; set; }

            /// <summary>
            /// 安装IOS
            /// </summary>
            [JsonProperty("instIos")]
            public string InstIos { get; set; }

            /// <summary>
            /// 0工单禁用下，屏幕上存活应用 1工单启动，屏幕上不存活应用 2工单启用，屏幕上存活应用
            /// </summary>
            [JsonProperty("workOrder")]
            public string WorkOrder { get; set; }

            /// <summary>
            /// 屏幕上隐藏应用
            /// </summary>
            [JsonProperty("hidden")]
            public string Hidden { get; set; }
        }


        /// <summary>
        /// Set by Init to the given folder plus a "Silent" subfolder; every task file path must
        /// resolve under it.
        /// </summary>
        public static string SavePath { get; set; }

        /// <summary>
        /// Server base that every app's relative URL is appended to; Parse refuses to run while it
        /// is null or empty.
        /// </summary>
        public static string XFolder { get; set; }

        /// <summary>
        /// Path.Combine throws if savePath is null, so a valid folder is required here.
        /// </summary>
        public static void Init(string xfolder, string savePath)
        {
            XFolder = xfolder;
            SavePath = Path.Combine(savePath, "Silent");
        }






        /// <summary>
        /// Returns null with error set when not initialized, on invalid JSON, or when the root
        /// lacks either list or the phone type. Otherwise it returns a list, possibly empty, with
        /// error null, and per-app failures appear only in the log.
        /// </summary>
        public static List<ISilentTask> Parse(string appInfoJson, out string error)
        {
            if (string.IsNullOrEmpty(XFolder))
            {
                error = "未初始化服务器xfolder地址";
                return null;
            }

            List<ISilentTask> taskList = new List<ISilentTask>();
            error = null;

            SilentJsonInfo silentJsonInfo = null;
            try
            {
                silentJsonInfo = JsonConvert.DeserializeObject<SilentJsonInfo>(appInfoJson);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(NewSilentAppJsonConverter)).Error($"解析静默信息出错,Json数据为({appInfoJson})", ex);
                error = ex.ToString();
                return null;
            }

            // Empty lists pass this check and yield an empty task list rather than an error.
            if (silentJsonInfo != null && silentJsonInfo.AppInfoList != null && silentJsonInfo.ExInfoList != null && !string.IsNullOrEmpty(silentJsonInfo.PhoneType) )
            {
                var appInfos = silentJsonInfo.AppInfoList;
                var exInfos = silentJsonInfo.ExInfoList;
                // Any value other than "android", in any letter case, becomes IOS, for example
                // "ios" or "" after trimming is not done.
                var appType = silentJsonInfo.PhoneType.Equals("android", StringComparison.OrdinalIgnoreCase) ? AppType.Android : AppType.IOS;
                bool isSort = silentJsonInfo.IsOrderly == null ? false : (silentJsonInfo.IsOrderly == "1");
                foreach (var appInfo in appInfos)
                {
                    // Only an exact "1" counts; "true" or " 1" are skipped.
                    if (appInfo != null && !string.IsNullOrEmpty(appInfo.Match) && appInfo.Match == "1")
                    {
                        // The break after a successful build means the first matching exInfo wins;
                        // an app with no matching exInfo produces no task.
                        foreach (var exInfo in exInfos)
                        {
                            try
                            {
                                // Two null TemplateIds compare equal here, so an app and an exInfo
                                // that both lack an id will pair.
                                if (exInfo != null && appInfo.TemplateId == exInfo.TemplateId)
                                {
                                    string downloadUrl = combineUrl(XFolder, appInfo.URL);
                                    string appSavePath = appInfo.RelativePath ?? "";
                                    // The leading slash is stripped because Path.Combine would
                                    // treat "/apk/a.apk" as rooted and drop SavePath; "apk/a.apk"
                                    // gives SavePath/apk/a.apk.
                                    if (appSavePath.StartsWith("/"))
                                    {
                                        appSavePath = appSavePath.Substring(1);
                                    }
                                    string fullSavePath = Path.Combine(SavePath, appSavePath);
                                    string ext = Path.GetExtension(fullSavePath);
                                    string dirctory = Path.GetDirectoryName(fullSavePath);
                                    string saveFileName = string.Empty;
                                    // The server file name is replaced but its folder and
                                    // extension are kept: path "apk/a.apk" with md5 "abc" becomes
                                    // SavePath/apk/abc.silent.apk.
                                    if (!string.IsNullOrEmpty(appInfo.MD5))
                                    {
                                        saveFileName = appInfo.MD5 + ".silent" + ext;
                                    }
                                    else
                                    {
                                        saveFileName = "undefined" + ".silent" + ext;
                                    }
                                    string fileFullPath = Path.Combine(dirctory, saveFileName);
                                    // Rejects paths such as "../x.apk" that resolve outside
                                    // SavePath; the exception is caught below and the next exInfo
                                    // is tried.
                                    if (!isUnderFolder(SavePath, fileFullPath))
                                    {
                                        throw new InvalidOperationException($"保存路径不在静默目录内（path={appInfo.RelativePath};md5={appInfo.MD5}）");
                                    }
                                    // The ID has the form "12-Android-silent". A missing "package"
                                    // object makes these initializers throw a null reference,
                                    // which is caught below so no task is added.
                                    SilentTask silentTask = new SilentTask($"{appInfo.TemplateId}-{appType.ToString()}-silent", appInfo.MD5, downloadUrl, fileFullPath)
                                    {
                                        AppIdForOrder = appInfo.AppId,
                                        Cmd = appInfo.Cmd,
                                        Name = appInfo.AppName,
                                        PackageName = appInfo.PackageName,
                                        TemplateId = appInfo.TemplateId,
                                        Type = appType,
                                        AppleId = appInfo.AppleId,
                                        IosAppType = appInfo.IosAppType,
                                        IsCreateIcon = !string.IsNullOrEmpty(exInfo.SilentConfigInfo.ShortCut) && exInfo.SilentConfigInfo.ShortCut == "1" ? true : false,
                                        IsOnlyDownload = !string.IsNullOrEmpty(exInfo.SilentConfigInfo.DownloadOnly) && exInfo.SilentConfigInfo.DownloadOnly == "1" ? true : false,
                                        IsSubmitOrder = string.IsNullOrEmpty(exInfo.SilentConfigInfo.WorkOrder) || exInfo.SilentConfigInfo.WorkOrder != "0" ? true : false
                                    };

                                    // The install flag comes from the field that matches the
                                    // document's phone type; the other field is ignored.
                                    if (appType == AppType.Android)
                                    {
                                        silentTask.IsInstall = !string.IsNullOrEmpty(exInfo.SilentConfigInfo.InstAndroid) && exInfo.SilentConfigInfo.InstAndroid == "1" ? true : false;
                                    }
                                    else
                                    {
                                        silentTask.IsInstall = !string.IsNullOrEmpty(exInfo.SilentConfigInfo.InstIos) && exInfo.SilentConfigInfo.InstIos == "1" ? true : false;
                                    }
                                    // Set after construction because the constructor resets IsSort
                                    // to false.
                                    silentTask.IsSort = isSort;
                                    taskList.Add(silentTask);
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // After this log entry the inner loop goes on, so a later exInfo
                                // with the same template id can still produce the task.
                                Logger.Logger.GetLogger(typeof(NewSilentAppJsonConverter)).Error($"组装静默任务信息时出错,当前appInfo.TemplateId ={appInfo.TemplateId},exInfo.TemplateId={exInfo.TemplateId}", ex);
                            }
                        }
                    }
                }
            }
            else
            {
                error = "解析后，静默信息为null";
                Logger.Logger.GetLogger(typeof(NewSilentAppJsonConverter)).Error(error + $",Json数据为({appInfoJson})");
                return null;
            }
            return taskList;
        }


        private static bool isUnderFolder(string baseFolder, string path)
        {
            // GetFullPath resolves ".." segments, and appending one separator keeps a sibling such
            // as "...\Silent2" from matching the base "...\Silent". The comparison ignores letter
            // case.
            string baseFull = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        private static string combineUrl(string url1, string url2)
        {
            string url = string.Empty;
            string url1r = url1;
            string url2r = url2;
            try
            {
                if (url1.EndsWith("/"))
                {
                    url1r = url1.Substring(0, url1.Length - 1);
                }
                if (!url2.StartsWith("/"))
                {
                    url2r = "/" + url2;
                }
                url = url1r + url2r;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(NewSilentAppJsonConverter)).Error($"拼接下载地址出错（url1={url1};url2={url2}）", ex);
            }
            return url;
        }
    }
}
