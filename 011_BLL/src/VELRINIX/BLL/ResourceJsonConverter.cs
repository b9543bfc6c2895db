/*
 * Converts a JSON array of resource entries into NewTask download tasks, using the static XFolder
 * and SavePath that Init must set first. Parse deserializes the array and passes each entry to
 * resourceInfo2Task. That method saves to SavePath plus the entry's filename, picks the task type
 * and priority from resourceType, and creates an icon task when an icon URL is given. Entries that
 * fail the path check or throw are logged and left out. Icon tasks are collected for every
 * surviving entry, with no match filtering.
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
    /// Holds its own SavePath and XFolder, separate from AppJsonConverter's, so each class needs
    /// its own Init call.
    /// </summary>
    public class ResourceJsonConverter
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
        /// <param name="resourceInfoJson"></param>
        /// <param name="resourceTaskList"></param>
        /// <param name="error"></param>
        public static void Parse(string resourceInfoJson, out List<NewTask> resourceTaskList, out List<NewTask> iconTaskList, out string error)
        {
            resourceTaskList = null;
            iconTaskList = null;
            error = null;
            // XFolder must be set even though resource URLs are used exactly as given.
            if ( string.IsNullOrEmpty(ResourceJsonConverter.XFolder) )
            {
                error = "未初始化服务器xfolder地址";
                return;
            }

            List<NewTask> _resourceTaskList = new List<NewTask>();
            List<NewTask> _iconTaskList = new List<NewTask>();

            try
            {
                // The payload must be a top-level JSON array; an object throws into the catch, and
                // a JSON null gives the error below.
                List<ResourceInfo> resourceInfoList = JsonConvert.DeserializeObject<List<ResourceInfo>>(resourceInfoJson);
                if ( resourceInfoList != null )
                {
                    foreach ( ResourceInfo resourceInfo in resourceInfoList )
                    {
                        if ( resourceInfo != null )
                        {
                            NewTask resourceTask;
                            NewTask iconTask;
                            // Null results mean the entry was rejected and already logged.
                            resourceInfo2Task(resourceInfo, out resourceTask, out iconTask);

                            if ( resourceTask != null )
                            {
                                _resourceTaskList.Add(resourceTask);
                            }
                            // Icon tasks are added without regard to the resource task, which is
                            // already null whenever the icon was rejected.
                            if ( iconTask != null )
                            {
                                _iconTaskList.Add(iconTask);
                            }
                        }
                    }
                }
                else
                {
                    error = "解析不出JSON信息";
                    return;
                }
            }
            catch ( Exception ex )
            {
                error = ex.ToString();
                return;
            }

            resourceTaskList = _resourceTaskList;
            iconTaskList = _iconTaskList;
        }

        /// <summary>
        /// 将资源信息转成资源任务
        /// </summary>
        /// <param name="resourceInfo"></param>
        /// <param name="resourceTask"></param>
        private static void resourceInfo2Task(ResourceInfo resourceInfo, out NewTask resourceTask, out NewTask iconTask)
        {

            resourceTask = null;
            iconTask = null;
            try
            {
                // Example: filename "roms\a.zip" gives SavePath\roms\a.zip. A null filename throws
                // and the entry is dropped.
                string saveTempPath = Path.Combine(SavePath, resourceInfo.filename);
                if ( !isUnderSavePath(saveTempPath) )
                {
                    Logger.Logger.GetLogger(typeof(ResourceJsonConverter)).Error("资源保存路径不在保存目录内,filename：" + resourceInfo.filename);
                    return;
                }
                resourceTask = new NewTask(resourceInfo.taskId, resourceInfo.md5, resourceInfo.url, saveTempPath, false, NewTask.DownloadTaskType.Unknown);
                // Resources are always treated as matched.
                resourceTask.IsMatch = true;
                resourceTask.TemplateId = resourceInfo.dataId;
                resourceTask.AppIdForOrder = "";
                // Compared without regard to case, so "Firmware" becomes a low-priority Rom task.
                // A null resourceType throws and drops the entry.
                if ( resourceInfo.resourceType.Equals("firmware", StringComparison.OrdinalIgnoreCase) )
                {
                    resourceTask.TaskType = NewTask.DownloadTaskType.Rom;
                    resourceTask.PriorityType = NewTask.DownloadPriorityType.Low;
                }
                else if ( resourceInfo.resourceType.Equals("music", StringComparison.OrdinalIgnoreCase) )
                {
                    resourceTask.TaskType = NewTask.DownloadTaskType.Ringtone;
                    resourceTask.PriorityType = NewTask.DownloadPriorityType.Normal;
                }
                else
                {
                    // Unknown types are only logged; the task is still returned with the type
                    // given to the constructor.
                    Logger.Logger.GetLogger(typeof(ResourceJsonConverter)).Error("文件类型在这范围外,类型：" + resourceInfo.resourceType);
                }
                resourceTask.Version = resourceInfo.version;
                resourceTask.Name = resourceInfo.name;
                resourceTask.PhoneType = resourceInfo.phoneType;
                resourceTask.ResourceType = resourceInfo.resourceType;
                resourceTask.Size = resourceInfo.size;

                if ( !string.IsNullOrEmpty(resourceInfo.icon) )
                {
                    // Example: taskId "7" gives icon file SavePath\icon\7-icon.ico.
                    string iconTaskId = resourceInfo.taskId + "-icon";
                    string iconFileName = iconTaskId + ".ico";
                    string iconFilePath = Path.Combine(Path.Combine(SavePath, "icon"), iconFileName);
                    if ( !isUnderSavePath(iconFilePath) )
                    {
                        Logger.Logger.GetLogger(typeof(ResourceJsonConverter)).Error("图标保存路径不在保存目录内,taskId：" + resourceInfo.taskId);
                        // A rejected icon path drops the resource as well.
                        resourceTask = null;
                        return;
                    }
                    iconTask = new NewTask(iconTaskId, "", resourceInfo.icon, iconFilePath, true, NewTask.DownloadTaskType.Unknown);
                    iconTask.TaskType = NewTask.DownloadTaskType.Icon;
                    iconTask.PriorityType = NewTask.DownloadPriorityType.High;

                    // Copies the icon task's temp-file position, so it must come after that task
                    // is built.
                    resourceTask.IconTempFilePos = iconTask.TempFilePos;
                    resourceTask.IconRelativePath = @"icon\" + iconFileName;
                    resourceTask.IconFilePath = iconFilePath;
                    resourceTask.IconUrl = resourceInfo.icon;
                    resourceTask.IconTaskId = iconTaskId;
                }
            }
            catch ( Exception ex )
            {
                Logger.Logger.GetLogger(typeof(ResourceJsonConverter)).Error("转换资源信息出错", ex);
                // Both outputs are cleared, so a task half-built before the exception is never
                // returned.
                resourceTask = null;
                iconTask = null;
            }
        }

        /// <summary>
        /// The base path gets a trailing separator so that sibling folders sharing a name prefix
        /// with SavePath do not pass; the comparison ignores case.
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
        /// The field names are the JSON keys of each array element; dataId becomes the task's
        /// TemplateId.
        /// </summary>
        private class ResourceInfo
        {
            public string dataId;
            public string taskId;
            public string phoneType;
            public string resourceType;
            public string icon;
            public string name;
            public string size;
            public string url;
            public string filename;
            public string version;
            public string md5;
        }
    }
}
