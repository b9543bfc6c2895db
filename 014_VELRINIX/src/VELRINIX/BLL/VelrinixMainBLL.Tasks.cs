/*
 * Provides the JSON-driven task entry points of the main business class: uninstalling preinstalled
 * apps, updating a daemon, checking app MD5s, and queuing app, resource and silent downloads. Most
 * public entry points first look up a SingleInstanceGate by key. If the gate is not yet done, the
 * call re-queues itself on the thread pool, with no delay, and checks again; once it is done, a
 * private worker parses the JSON and adds tasks to taskManager or silentManager. The workers share
 * velrinixClient, basePath, the downloadState lock and the isSessionActive flag. Progress and
 * results go back to the page through BuildResultJson and CallJsFunction.
 */
using System;
using System.Collections.Generic;
using Logger;
using WelraLix;
using Tools;
using DynaimicInterface;
using System.Windows.Forms;
using Newtonsoft.Json;
using DynaimicInterface.SolidTaskUtils;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using DynaimicInterface.SilentUtils;
using SilentTaskUtils;
using Synchronization;

namespace VELRINIX.BLL
{
    public abstract partial class VelrinixMainBLL
    {
        #region 静默升级安装、删除系统预装。
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UninstallSystemApp(String json_app_names)
        {
            // There is no try/catch here, so malformed JSON or a null array throws to the caller,
            // and no completion report is sent.
            String[] names = JsonConvert.DeserializeObject<String[]>(json_app_names);
            foreach (String packageName in names)
            {
                // Each package is reported twice: once with a fixed status before the attempt, and
                // once with one of two statuses chosen by the client's boolean result.
                ReportAppStatus(packageName, AppConfig.AppStrings.Get(19166));
                bool ret = this.velrinixClient.UninstallSystemApp(packageName);
                ReportAppStatus(packageName, ret ? AppConfig.AppStrings.Get(19228) : AppConfig.AppStrings.Get(19194));
            }
            // The completion report is sent once after the loop, even when the array is empty.
            ReportUninstallComplete();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDaemon(string json)
        {
            // Any exception, such as malformed JSON or a missing key, is logged and swallowed; a
            // null or empty json does nothing.
            try
            {
                if (!String.IsNullOrEmpty(json))
                {
                    Dictionary<string, string> jsonData = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    string daemon = jsonData[AppConfig.AppStrings.Get(19264)];
                    string gldesperate = jsonData[AppConfig.AppStrings.Get(19286)];
                    string sshPath = jsonData[AppConfig.AppStrings.Get(19296)];
                    string sshDesPath = jsonData[AppConfig.AppStrings.Get(19306)];
                    string ssh = jsonData[AppConfig.AppStrings.Get(19316)];
                    // The value read under the second key is itself a JSON string, so it is parsed
                    // again to get the three daemon fields.
                    Dictionary<string, string> daemonData = JsonConvert.DeserializeObject<Dictionary<string, string>>(gldesperate);
                    string address = daemonData[AppConfig.AppStrings.Get(19334)];
                    string remoteDir = daemonData[AppConfig.AppStrings.Get(19354)];
                    string localDir = daemonData[AppConfig.AppStrings.Get(19376)];
                    // The destination path is built by plain string concatenation, not
                    // Path.Combine, so one side must carry the separator. For example, basePath
                    // "C:\app\" plus "ssh\k" gives "C:\app\ssh\k".
                    sshDesPath = basePath + sshDesPath;
                    velrinixClient.UpdateDaemon(daemon, address, remoteDir, localDir, sshPath, sshDesPath, ssh);
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.Get(19392), e);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportAppStatus(string packageName, string state)
        {
            // Builds a one-element list holding a dictionary of package, state and a fixed third
            // value, wraps it with BuildResultJson(true, ...), and passes it as the only argument
            // to a page function.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(AppConfig.AppStrings.Get(19422), packageName);
            data.Add(AppConfig.AppStrings.Get(19448), state);
            data.Add(AppConfig.AppStrings.Get(19464), AppConfig.AppStrings.Get(19496));
            List<Dictionary<string, string>> obj = new List<Dictionary<string, string>>();
            obj.Add(data);
            String ret = BuildResultJson(true, obj);
            object[] param = new Object[] { ret };
            CallJsFunction(AppConfig.AppStrings.Get(19510), param);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportUninstallComplete()
        {
            // Follows the same shape as ReportAppStatus, but with the first two values empty and a
            // fixed marker in the third, sent to a different page function.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(AppConfig.AppStrings.Get(19582), string.Empty);
            data.Add(AppConfig.AppStrings.Get(19608), string.Empty);
            data.Add(AppConfig.AppStrings.Get(19624), AppConfig.AppStrings.Get(19656));
            List<Dictionary<string, string>> obj = new List<Dictionary<string, string>>();
            obj.Add(data);
            String ret = BuildResultJson(true, obj);
            object[] param = new Object[] { ret };
            CallJsFunction(AppConfig.AppStrings.Get(19668), param);
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRoot()
        {
            // Returns the client's InitRoot result unchanged.
            return this.velrinixClient.InitRoot();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private String GetTempImagePath()
        {
            try
            {
                // Locking downloadState serializes creating and fetching the image with any other
                // code that locks the same object.
                lock (this.downloadState)
                {
                    String tempPath = Path.GetTempPath();
                    String imgDirPath = Path.Combine(tempPath, AppConfig.AppStrings.Get(19740));
                    // CreateDirectory does nothing if the folder already exists, so repeated calls
                    // reuse it.
                    Directory.CreateDirectory(imgDirPath);
                    // A new GUID in the name gives every call its own file; nothing here deletes
                    // earlier files.
                    String imgFileName = AppConfig.AppStrings.Get(19770) + Guid.NewGuid().ToString(AppConfig.AppStrings.Get(19794)) + AppConfig.AppStrings.Get(19800);
                    String imgPath = Path.Combine(imgDirPath, imgFileName);
                    if (this.velrinixClient.FetchImage(imgPath))
                    {
                        return imgPath;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.Get(19812), e);
            }
            // Null is returned both when FetchImage reports failure and when an exception was
            // logged.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckDownloadTaskMD5(string json)
        {
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(19832));
            // Until the gate reports done, the call puts itself back on the thread pool and the
            // new call checks again, so the work runs only after the gate opens.
            if (invoker.IsDone())
                this.VerifyAppMd5List(json);
            else
                ThreadPool.QueueUserWorkItem(state =>
                { this.CheckDownloadTaskMD5(json); });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VerifyAppMd5List(String json)
        {
            try
            {
                // Each entry must have both keys. One try wraps the whole loop, so a missing key
                // stops the remaining entries.
                List<Dictionary<string, string>> datas = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);
                foreach (Dictionary<string, string> data in datas)
                {
                    String appName = data[AppConfig.AppStrings.Get(19858)];
                    String packageId = data[AppConfig.AppStrings.Get(19874)];
                    this.taskManager.CheckAppMD5(appName, packageId);
                }
            }
            catch (Exception e)
            {
                // The raw json is appended to the log message so the failing input can be seen.
                Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.Get(19884) + json, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckOldAppResult(Object sender, CheckOldAppResultEventArgs e)
        {
            // The handler hands ProcessOldApp to the thread pool so the thread raising the event
            // is not blocked; the event args are captured by the lambda.
            ThreadPool.QueueUserWorkItem(state =>
            {
                this.ProcessOldApp(e);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadApps(string json)
        {
            // Null or empty input is dropped before the gate is consulted, so it is never
            // re-queued.
            if (string.IsNullOrEmpty(json))
                return;
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(19928));
            if (invoker.IsDone())
                this.DownloadAppsActiveInSingle(json);

            else
                ThreadPool.QueueUserWorkItem(state =>
                {
                    this.DownloadApps(json);
                }
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadAppsActiveInSingle(string json)
        {
            String packageId = "";
            String packageExInfo = "";
            List<NewTask> appTasks = null;
            List<NewTask> noMatchAppTasks = null;
            List<NewTask> iconTasks = null;
            String err = null;
            // The converter is configured statically on every call with basePath and the current
            // app save path before Parse uses them.
            AppJsonConverter.Init(this.basePath, this.velrinixClient.GetVelrinixSetting().AppSavePath);
            AppJsonConverter.Parse(json, out appTasks, out noMatchAppTasks, out iconTasks, out packageId,
                out packageExInfo, out err);

            if (err == null)
            {
                // The package id is registered only when Parse returned a non-empty one.
                if (!string.IsNullOrEmpty(packageId))
                    this.taskManager.AddPackageId(packageId);
                // The icons and the matched apps are queued, icons first; the unmatched apps and
                // the package's extra info are parsed but not queued here.
                this.taskManager.AddTask(iconTasks, true);
                this.taskManager.AddTask(appTasks, true);
            }
            else
            {
                // A non-null err means nothing was queued; the error and the full json are logged
                // as a warning.
                Logger.Logger.GetLogger(this).Warn(AppConfig.AppStrings.Get(19954) +
                    err.ToString() + AppConfig.AppStrings.Get(19992) + json + AppConfig.AppStrings.Get(20016));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadXYAppleApp(string json, String callback)
        {
            if (string.IsNullOrEmpty(json))
                return;
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(20022));
            if (invoker.IsDone())
                this.ProcessXYAppleApps(json, callback);
            else
                ThreadPool.QueueUserWorkItem(state =>
                { this.DownloadXYAppleApp(json, callback); });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessXYAppleApps(string json, String callback)
        {
            List<Dictionary<string, Object>> rets = new List<Dictionary<string, object>>();
            try
            {
                // The outer try covers parsing. If the json or its Apps list cannot be read, the
                // error is logged and the callback is never called.
                XYAppBatch appJson = JsonConvert.DeserializeObject<XYAppBatch>(json);
                foreach (Dictionary<string, string> data in appJson.Apps)
                {
                    // Each app has its own try, so one bad entry is logged and skipped while the
                    // rest continue.
                    try
                    {
                        Dictionary<string, Object> infoDict = new Dictionary<string, object>();
                        String id = data[AppConfig.AppStrings.Get(20048)];
                        String ruleID = data[AppConfig.AppStrings.Get(20056)];
                        infoDict.Add(AppConfig.AppStrings.Get(20076), id);
                        infoDict.Add(AppConfig.AppStrings.Get(20084), ruleID);
                        string err = null;
                        NewTask taskModel = null;
                        NewTask appModel = null;
                        this.taskManager.RequestXYAppInfoToNewTask(id, this.velrinixClient.GetVelrinixSetting().AppSavePath, ruleID, out err, out taskModel, out appModel, this.velrinixClient.IphoneUDID);
                        // On success the app model is queued before the task model, both with the
                        // flag false, unlike the true used by the batch queues in this file.
                        if (err == null)
                        {
                            this.taskManager.AddTask(appModel, false);
                            this.taskManager.AddTask(taskModel, false);
                        }
                        else
                        {
                            // Only failed apps are added to rets with their id, rule id, a fixed
                            // status and the error text, so a fully successful batch reports an
                            // empty list.
                            infoDict.Add(AppConfig.AppStrings.Get(20104), AppConfig.AppStrings.Get(20120));
                            infoDict.Add(AppConfig.AppStrings.Get(20140), err);
                            rets.Add(infoDict);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.Get(20162), e);
                    }
                }
                // The callback is called once, after every app has been tried.
                Object[] param = new Object[] { BuildResultJson(true, rets) };
                this.CallJsFunction(callback, param);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.Get(20186), e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SilentDownloadApps(string json)
        {
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(20210));
            if (invoker.IsDone())
            {
                this.ScheduleSilentApps(json);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(
                    state =>
                    {
                        this.SilentDownloadApps(json);
                    }
                    );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScheduleSilentApps(string json)
        {
            // The empty check comes after the gate here, so empty input still waits for the gate
            // before it is dropped.
            if (String.IsNullOrEmpty(json))
                return;
            // When isSessionActive is set, the first batch clears the existing silent task list
            // and resets the flag, so later batches are appended instead.
            if (this.isSessionActive)
            {
                this.isSessionActive = false;
                silentManager.ClearSilentTaskList();
            }
            String parentPath = null;
            NewSilentAppJsonConverter.Init(this.basePath, this.velrinixClient.GetVelrinixSetting().AppSavePath);
            List<ISilentTask> tasks = NewSilentAppJsonConverter.Parse(json, out parentPath);

            // parentPath serves as the error signal: null means the parse succeeded and the tasks
            // are queued; otherwise it is logged and the parsed tasks are discarded.
            if (parentPath == null)
            {
                silentManager.AddSilentTask(tasks);
            }
            else
            {
                Logger.Logger.GetLogger(this).Warn(AppConfig.AppStrings.Get(20240) +
                    parentPath.ToString() + AppConfig.AppStrings.Get(20278) + json + AppConfig.AppStrings.Get(20302));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadResource(string json)
        {
            if (string.IsNullOrEmpty(json))
                return;
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(20308));
            if (invoker.IsDone())
                this.ScheduleResourceDownloads(json);
            else
                ThreadPool.QueueUserWorkItem(state =>
                { this.DownloadResource(json); });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScheduleResourceDownloads(string json)
        {
            List<NewTask> tasks = null;
            List<NewTask> resultRefreshTasks = null;
            String err = null;
            // Resources are configured with the firmware save path rather than the app save path.
            ResourceJsonConverter.Init(this.basePath, this.velrinixClient.GetVelrinixSetting().FirmwareSavePath);
            ResourceJsonConverter.Parse(json, out tasks, out resultRefreshTasks, out err);
            if (err == null)
            {
                // Refresh tasks are queued before the download tasks, and both only when Parse
                // reported no error.
                this.taskManager.AddTask(resultRefreshTasks, true);
                this.taskManager.AddTask(tasks, true);
            }
            else
            {
                Logger.Logger.GetLogger(this).Warn(AppConfig.AppStrings.Get(20334) +
                    err.ToString() + AppConfig.AppStrings.Get(20372) + json + AppConfig.AppStrings.Get(20396));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DelayCurAllTask(bool isDelay)
        {
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(20402));
            if (invoker.IsDone())
            {
                // Once the gate is open, the delay flag is passed straight to the task manager for
                // all current tasks.
                this.taskManager.DelayCurAllTask(isDelay);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    this.DelayCurAllTask(isDelay);
                }
                );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetAllDownloadList()
        {
            var invoker = SingleInstanceGate.Get(AppConfig.AppStrings.Get(20428));
            if (invoker.IsDone())
                this.PushTaskStatusUpdates();
            else
                ThreadPool.QueueUserWorkItem(state =>
                { this.GetAllDownloadList(); }
            );
        }

    }

}
