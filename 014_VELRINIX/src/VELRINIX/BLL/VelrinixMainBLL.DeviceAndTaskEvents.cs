/*
 * Turns device and task events into JSON pushed to the embedded page, and serves local files for
 * custom-scheme requests. Each event handler fills a string dictionary, serializes it with
 * BuildResultJson(true, ...), and passes that one JSON string to InvokeJs under a named script
 * function. Several handlers depend on an AppConfig.AppStrings flag checked with IsSet, so the
 * same event may push nothing. The task handlers skip silent tasks and share one record layout of
 * id, progress, status and task metadata. They differ mainly in the status text and the script
 * function they call.
 */
namespace VELRINIX.BLL
{
    using CefDependency;
    using ClientUtils;
    using WelraLix;
    using FileManager;
    using IphoneComponent;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Tools;
    using UiResource.Common;
    using UiResource.Language;
    using UserLogin;

    public abstract partial class VelrinixMainBLL
    {
        #region UsbChange
        /// <summary>
        /// Pushes the driver uninstall outcome only when flag 64 is set. One entry is added in both
        /// branches, then the branch adds three more entries, the last with an empty value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIphoneDriverUninstallResult(object sender, UninstallingIphoneDriverArgs e)
        {
            if (AppConfig.AppStrings.IsSet(64))
            {
                Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(5320));
                string json = string.Empty;
                Dictionary<string, string> temp = new Dictionary<string, string>();
                temp.Add(AppConfig.AppStrings.Get(5394), AppConfig.AppStrings.Get(5406));
                // Only Succeed takes the first branch; every other result value falls to the else
                // branch, which reads a different set of string indexes.
                if (e.UninstallingPhoneDriverResult == UninstallingIphoneDriverResult.Succeed)
                {
                    temp.Add(AppConfig.AppStrings.Get(5416), AppConfig.AppStrings.Get(5432));
                    temp.Add(AppConfig.AppStrings.Get(5438), AppConfig.AppStrings.Get(5460));
                    temp.Add(AppConfig.AppStrings.Get(5472), "");
                }
                else
                {
                    temp.Add(AppConfig.AppStrings.Get(5500), AppConfig.AppStrings.Get(5516));
                    temp.Add(AppConfig.AppStrings.Get(5522), AppConfig.AppStrings.Get(5544));
                    temp.Add(AppConfig.AppStrings.Get(5556), "");
                }
                // The flag passed to BuildResultJson is true in both branches, so the outcome
                // reaches the page only through the dictionary entries.
                json = BuildResultJson(true, temp);
                InvokeJs(AppConfig.AppStrings.Get(5584), new object[] { json });
                Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(5682));
            }
        }
        
        /// <summary>
        /// Same pattern as the result handler but gated on flag 68, with four fixed entries.
        /// Nothing in e is read, so every qualifying event sends an identical payload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIphoneDriverUninstallDetails(object sender, UninstallingIphoneDriverArgs e)
        {
            if (AppConfig.AppStrings.IsSet(68))
            {
                Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(5752));
                string json = string.Empty;
                Dictionary<string, string> temp = new Dictionary<string, string>();
                temp.Add(AppConfig.AppStrings.Get(5830), AppConfig.AppStrings.Get(5842));
                temp.Add(AppConfig.AppStrings.Get(5852), AppConfig.AppStrings.Get(5868));
                temp.Add(AppConfig.AppStrings.Get(5874), AppConfig.AppStrings.Get(5896));
                temp.Add(AppConfig.AppStrings.Get(5908), "");
                json = BuildResultJson(true, temp);
                InvokeJs(AppConfig.AppStrings.Get(5936), new object[] { json });
                Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(6034));
            }
        }

        /// <summary>
        /// Not gated by any flag: every plug event logs, pushes a fixed two-entry payload and logs
        /// again. The PlugIPhoneArgs are not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIphonePlugged(object sender, PlugIPhoneArgs e)
        {
            Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(6108));
            string json = string.Empty;
            Dictionary<string, string> temp = new Dictionary<string, string>();
            temp.Add(AppConfig.AppStrings.Get(6196), AppConfig.AppStrings.Get(6208));
            temp.Add(AppConfig.AppStrings.Get(6218), AppConfig.AppStrings.Get(6234));
            json = BuildResultJson(true, temp);
            InvokeJs(AppConfig.AppStrings.Get(6242), new object[] { json });
            Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(6340));
        }

        /// <summary>
        /// Like the plug handler: no flag check, the RestartComputerArgs are ignored, and a fixed
        /// two-entry payload goes to its own script function.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnComputerRestartRequested(object sender, RestartComputerArgs e)
        {
            Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(6424));
            string json = string.Empty;
            Dictionary<string, string> temp = new Dictionary<string, string>();
            temp.Add(AppConfig.AppStrings.Get(6522), AppConfig.AppStrings.Get(6534));
            temp.Add(AppConfig.AppStrings.Get(6544), AppConfig.AppStrings.Get(6560));
            json = BuildResultJson(true, temp);
            InvokeJs(AppConfig.AppStrings.Get(6568), new object[] { json });
            Logger.Logger.GetLogger(this).Info(AppConfig.AppStrings.Get(6666));
        }

        #endregion


        #region cef_douINg_cs
        /// <summary>
        /// getActionName parses the URI into an action name and parameters; if it returns false the
        /// method returns null. The route is then chosen by uri.Authority, not by the parsed action
        /// name, and any other authority also yields null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionResult handleAction(Uri uri)
        {
            string actionName;
            IDictionary<string, string> parameters;
            if (!ActionResult.getActionName(uri, out actionName, out parameters))
                return null;

            switch (uri.Authority)
            {
                case "123":
                    return ResolveFileAction(parameters);
                case "456":
                    return ResolveFileWithExtension(parameters);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Reads the file name from the parameter key at AppStrings 6806; the indexer throws
        /// KeyNotFoundException if that key is absent. Path.GetFileName keeps only the last
        /// segment, so a value like a\b\x.png resolves to x.png inside the folder from AppStrings
        /// 6818. When the file exists, the stream opened by File.OpenRead stays open and goes out
        /// with the ActionResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ActionResult ResolveFileAction(IDictionary<string, string> parameters)
        {
            string fileName = parameters[AppConfig.AppStrings.Get(6806)];
            string path = Path.Combine(AppConfig.AppStrings.Get(6818), Path.GetFileName(fileName));
            if (File.Exists(path))
            {
                ActionResult data = new ActionResult(AppConfig.AppStrings.Get(6850), File.OpenRead(path));
                return data;
            }
            return null;
        }

        /// <summary>
        /// Appends the suffix from AppStrings 6942 before taking the file name, then combines it
        /// with an empty base, which leaves a relative path resolved against the process working
        /// directory. For FileName "report" the candidate is report plus that suffix in the current
        /// directory; a missing file gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ActionResult ResolveFileWithExtension(IDictionary<string, string> parameters)
        {
            string fileName = parameters["FileName"];
            string path = Path.Combine("", Path.GetFileName(fileName + AppConfig.AppStrings.Get(6942)));
            if (File.Exists(path))
            {
                ActionResult data = new ActionResult("", File.OpenRead(path));
                return data;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Base implementation ignores its arguments and returns null; overriding classes supply
        /// the dispatch by method name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual object InvokeMethod(string method, params object[] args)
        {
            return null;
        }
        /// <summary>
        /// Does nothing in this class; it is the no-result counterpart of InvokeMethod and exists
        /// to be overridden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void ApplyMethod(string method, params object[] args)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetApkInstallLocation(int apkInstallLocation)
        {
            // The int is cast to ApkInstallLocationMode without a range check, so a number with no
            // defined member reaches velrinixClient unchanged.
            this.velrinixClient.SetApkInstallLocation((ApkInstallLocationMode)apkInstallLocation);
        }

        #region CloseEventHandle

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPictureRefreshRequested(object sender, EventArgs e)
        {
            // A null or empty deviceSerial means no device is recorded, and the request is dropped
            // instead of refreshing.
            if (!string.IsNullOrEmpty(this.deviceSerial))
            {
                RefreshMobilePicture(this.deviceSerial);
            }
        }


        #endregion

        #region MusicTaskEventHandle

        /// <summary>
        /// The music task handlers have empty bodies, so raising these events changes nothing on
        /// the page.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMusicTaskStarted(object sender, MusicTaskArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMusicTaskProgress(object sender, MusicTaskArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMusicTaskCompleted(object sender, MusicTaskArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMusicTaskFailed(object sender, MusicTaskArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMusicTaskCancelled(object sender, MusicTaskArgs e)
        {
        }

        #endregion

        #region TaskManagerEventHandle

        /// <summary>
        /// Sends nothing when flag 72 is set. Otherwise a non-silent new task is wrapped in a
        /// one-element list, so the page gets the same array shape as the batch progress update.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTaskAdded(object sender, TaskArgs e)
        {
            #region Conditional Block A
            if (AppConfig.AppStrings.IsSet(72))
            {                
            }
            else
            {
                NewTask tempTask = e.Task;
                if (!tempTask.IsSilent)
                {
                    Dictionary<string, string> temp = new Dictionary<string, string>();
                    temp.Add("id", tempTask.ID);
                    temp.Add("errorInfo", "");
                    // The status value carries a trailing space and Progress is empty at this
                    // stage; the page receives both exactly as written.
                    temp.Add("status", "msg_not_start ");

                    //下载的相关信息
                    temp.Add("Progress", "");

                    temp.Add("appTaskId", tempTask.TemplateId);
                    temp.Add("name", tempTask.Name);
                    temp.Add("phone", tempTask.PhoneType);
                    temp.Add("resourceType", tempTask.ResourceType);
                    temp.Add("version", tempTask.Version);
                    temp.Add("size", tempTask.Size);

                    temp.Add("iconurl", tempTask.IconUrl);
                    temp.Add("filePath", tempTask.FilePath);

                    List<Dictionary<string, string>> result = new List<Dictionary<string, string>> { temp };
                    string json = BuildResultJson(true, result);

                    InvokeJs("onDownloadAndRunList_not_start", new object[] { json });
                }
                #endregion
            }
        }

        /// <summary>
        /// When flag 76 is off, each non-silent task in e.Tasks becomes one record and all records
        /// go out in a single call. If every task is silent or the list is empty, nothing is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTasksProgressUpdated(object sender, TasksArgs e)
        {
            #region Conditional Block A
            if (AppConfig.AppStrings.IsSet(76))
            {
            }
            else
            {
                List<NewTask> tempTask = e.Tasks;
                List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
                foreach (NewTask task in tempTask)
                {
                    if (!task.IsSilent)
                    {
                        string speed = string.Empty;
                        // At 1024 or more the speed is divided by 1024 and rounded to two
                        // decimals, midpoints away from zero, e.g. 2048 gives 2KB/s. Below that
                        // the raw value is shown in B/s. There is no larger unit, so 5242880 shows
                        // as 5120KB/s.
                        if (task.DownloadSpeed >= 1024)
                        {
                            double tempSpeed = 0;
                            tempSpeed = System.Math.Round(task.DownloadSpeed / 1024, 2, MidpointRounding.AwayFromZero);
                            speed = tempSpeed + "KB/s";
                        }
                        else
                        {
                            speed = task.DownloadSpeed + "B/s";
                        }

                        Dictionary<string, string> temp = new Dictionary<string, string>();
                        temp.Add("id", task.ID);
                        // Progress is the raw DownloadProgres value with a percent sign appended;
                        // no clamping is applied here.
                        temp.Add("Progress", task.DownloadProgres + "%");
                        temp.Add("speed", speed);
                        temp.Add("errorInfo", "");
                        temp.Add("status", "loading");

                        temp.Add("appTaskId", task.TemplateId);
                        temp.Add("name", task.Name);
                        temp.Add("phone", task.PhoneType);
                        temp.Add("resourceType", task.ResourceType);
                        temp.Add("version", task.Version);
                        temp.Add("size", task.Size);
                        temp.Add("iconurl", task.IconUrl);
                        temp.Add("filePath", task.FilePath);
                        result.Add(temp);
                    }
                }
                if (result.Count != 0)
                {
                    string json = BuildResultJson(true, result);
                    InvokeJs("onDownloadAndRunList_loading", new object[] { json });
                }
                #endregion
            }
        }

        /// <summary>
        /// Unlike the add and batch handlers, this one sends only when its flag, 80, is set. It
        /// calls the same loading function as the batch update but uses a status with a trailing
        /// space, adds an empty DownloadType and has no speed entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTaskProgressChanged(object sender, TaskArgs e)
        {
            #region Conditional Block A
            if (AppConfig.AppStrings.IsSet(80))
            {
                NewTask tempTask = e.Task;
                if (!tempTask.IsSilent)
                {
                    Dictionary<string, string> temp = new Dictionary<string, string>();
                    temp.Add("id", tempTask.ID);
                    temp.Add("Progress", tempTask.DownloadProgres + "%");
                    temp.Add("errorInfo", "");
                    temp.Add("status", "loading ");
                    temp.Add("DownloadType", "");

                    temp.Add("appTaskId", tempTask.TemplateId);
                    temp.Add("name", tempTask.Name);
                    temp.Add("phone", tempTask.PhoneType);
                    temp.Add("resourceType", tempTask.ResourceType);
                    temp.Add("version", tempTask.Version);
                    temp.Add("size", tempTask.Size);
                    temp.Add("iconurl", tempTask.IconUrl);
                    temp.Add("filePath", tempTask.FilePath);

                    List<Dictionary<string, string>> result = new List<Dictionary<string, string>> { temp };
                    string json = BuildResultJson(true, result);
                    InvokeJs("onDownloadAndRunList_loading", new object[] { json });
                }
                #endregion
            }
        }

        /// <summary>
        /// Sends only when flag 84 is set, with a fixed status to the uncurrent function. The error
        /// text goes under the key from AppStrings 8120 beside the empty errorInfo entry. That key
        /// must differ from every key already added, since Dictionary.Add throws ArgumentException
        /// on a duplicate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTaskFinished(object sender, TaskArgs e)
        {
            #region Conditional Block A
            if (AppConfig.AppStrings.IsSet(84))
            {
                NewTask tempTask = e.Task;
                if (!tempTask.IsSilent)
                {
                    Dictionary<string, string> temp = new Dictionary<string, string>();
                    temp.Add("id", tempTask.ID);
                    temp.Add("Progress", tempTask.DownloadProgres + "%");
                    temp.Add("errorInfo", "");
                    temp.Add("status", "msg_canceled_failed");
                    // ErrorInfo is added as it stands; if it is null, the entry's value is null.
                    temp.Add(AppConfig.AppStrings.Get(8120), tempTask.ErrorInfo);

                    temp.Add("appTaskId", tempTask.TemplateId);
                    temp.Add("name", tempTask.Name);
                    temp.Add("phone", tempTask.PhoneType);
                    temp.Add("resourceType", tempTask.ResourceType);
                    temp.Add("version", tempTask.Version);
                    temp.Add("size", tempTask.Size);
                    temp.Add("iconurl", tempTask.IconUrl);
                    temp.Add("filePath", tempTask.FilePath);

                    List<Dictionary<string, string>> result = new List<Dictionary<string, string>> { temp };
                    string json = BuildResultJson(true, result);
                    InvokeJs("onDownloadAndRunList_uncurrent", new object[] { json });
                    // Only tasks whose TaskType is Tasking also record a resDownError event
                    // through Countly. It carries the user id under resVerId, the order app id,
                    // the client type, the phone type and the error text. It is recorded after the
                    // page has already been notified, so the script call happens whether or not
                    // the analytics call succeeds.
                    if (tempTask.TaskType == NewTask.DownloadTaskType.Tasking)
                    {
                        CountlySDK.Segmentation segmentation = new CountlySDK.Segmentation();
                        segmentation.Add("resVerId", MonitorInfo.GetInstance().UserId);
                        segmentation.Add("appUid", tempTask.AppIdForOrder);
                        segmentation.Add("moduleType", MonitorInfo.GetInstance().ClientTypeId);
                        segmentation.Add("phoneType", tempTask.PhoneType);
                        segmentation.Add("errorInfo", e.Task.ErrorInfo);
                        CountlySDK.Countly.RecordEvent(CountlySDK.CountlyEventEnum.resDownError.ToString(), segmentation, false);
                    }
                }
                #endregion
            }
        }
        #endregion
    }
}
