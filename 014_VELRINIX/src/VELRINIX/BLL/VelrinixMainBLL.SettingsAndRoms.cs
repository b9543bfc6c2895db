/*
 * Handles settings and ROM-download requests from a host page. Each public method reads JSON or
 * plain arguments, then updates a shared setting, a key-value store or a manager. When a callback
 * name is given, it passes back one result string built by BuildResultJson through ApplyMethod.
 * Save paths go from SetDownloadPath into the velrinixClient setting and taskManager, and
 * BuildDownloadTasks later reads AppSavePath from that setting to place app and icon files.
 * InitMobileManager and SetReceiver wait for the SingleInstanceGate of this type by requeueing
 * themselves on the thread pool. SetUserLoginInfo starts a five-second DelayedAction once that
 * brings the managers up, then records login data and builds the order channel id for taskManager.
 */
using ClientUtils;
using ClientUtils.AutoClick;
using CountlySDK;
using DynaimicInterface;
using DynaimicInterface.SolidTaskUtils;
using WelraLix;
using Logger;
using NewAndroidConnectionGui;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Synchronization;
using Timing;
using Tools;
using Tools.KeyValueDbUtils;
using Tools.XYApi;
using UserLogin;

namespace VELRINIX.BLL
{
    /// <summary>
    /// VELRINIX 抽象类
    /// </summary>
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// 创建实体
        /// </summary>
        /// <param name="appInfo">应用信息</param>
        /// <param name="newTask">实际下载任务</param>
        /// <param name="newIconTask">图标下载任务</param>
        private void BuildDownloadTasks(
            Dictionary<string, string> appInfo,
            out NewTask newTask,
            out NewTask newIconTask)
        {
            // Both outputs are cleared first, so every path that is not completed below, including
            // an early exception, leaves them null.
            newTask = null;
            newIconTask = null;

            try
            {
                // Each field is read with the indexer, so all nine keys must be present: a missing
                // one throws KeyNotFoundException, which the catch turns into two null tasks.
                var matchId = appInfo[E("e3n6amY5M2xqMWx2", "3b299ec3b")];
                var downloadUrl = appInfo[E("e3JvZA==", "ba5d2e54b7c")];
                var phoneType = appInfo[E("ZW5lZA==", "87983d1b")];
                var iconUrl = appInfo[E("Ymt2ZWh4amM=", "b5020b662")];
                var resourceType = appInfo[E("cmd0AA==", "543d22fe")];
                var appVersion = appInfo[E("Y2Q2ZjU=", "fa78bb141")];
                var appName = appInfo[E("ZnY=", "3e9aa709e")];
                var size = appInfo[E("Z2NjaDE=", "dd97c59be")];
                var extraMessage = appInfo[E("b2Y0YQ==", "182a2bf90")];
                // The main task starts with the download URL and the app save path from the
                // current setting, and its type starts as Unknown until resourceType is checked.
                newTask = new NewTask(
                    downloadUrl,
                    "",
                    "",
                    velrinixClient.GetVelrinixSetting().AppSavePath,
                    false,
                    NewTask.DownloadTaskType.Unknown);

                // Matching ignores case and tries three values in turn. A resourceType that
                // matches none of them stays Unknown here and is turned into Tasking by the check
                // below.
                if (resourceType.Equals(E("ZmJzcA==", "dea3a1a0"), StringComparison.OrdinalIgnoreCase))
                {
                    newTask.TaskType = NewTask.DownloadTaskType.Tasking;
                }
                else if (resourceType.Equals(E("amZ1enlwdA==", "f3574e7c3"), StringComparison.OrdinalIgnoreCase))
                {
                    newTask.TaskType = NewTask.DownloadTaskType.DownloadTool;
                }
                else if (resourceType.Equals(E("Ym1oZA==", "d2785f21"), StringComparison.OrdinalIgnoreCase))
                {
                    newTask.TaskType = NewTask.DownloadTaskType.Rom;
                }

                // The task is flagged as matched and carries the matchId value as TemplateId,
                // while AppIdForOrder and PackageName are set to empty strings.
                newTask.IsMatch = true;
                newTask.TemplateId = matchId;
                newTask.AppIdForOrder = "";
                // A resource of no known type is an app task; a tool or firmware keeps its type.
                if (newTask.TaskType == NewTask.DownloadTaskType.Unknown)
                {
                    newTask.TaskType = NewTask.DownloadTaskType.Tasking;
                }
                // Every main task built here gets High priority, whatever its resource type.
                newTask.PriorityType = NewTask.DownloadPriorityType.High;
                newTask.PackageName = "";
                newTask.Version = appVersion;
                newTask.Name = appName;
                newTask.PhoneType = phoneType;
                newTask.ResourceType = resourceType;
                newTask.ExtraMessage = extraMessage;
                newTask.Size = size;

                // An icon task is built only when an icon URL is given, so callers must accept a
                // null newIconTask even when newTask is set.
                if (!string.IsNullOrEmpty(iconUrl))
                {
                    newTask.IconUrl = iconUrl;

                    // The icon name is the download URL plus "_icon", and its file is that name
                    // plus ".png" in the PHONE_PIC folder under AppSavePath. For example, URL
                    // "abc" gives name "abc_icon" and file "abc_icon.png" in that folder.
                    var iconName = downloadUrl + "_icon";
                    var fileName = iconName + ".png";
                    var iconDir = Path.Combine(velrinixClient.GetVelrinixSetting().AppSavePath, PHONE_PIC);
                    var fullFileName = Path.Combine(iconDir, fileName);
                    // The icon task gets the icon name, the icon URL and the full file path, and
                    // passes true where the main task passes false.
                    newIconTask = new NewTask(
                        iconName,
                        "",
                        iconUrl,
                        fullFileName,
                        true,
                        NewTask.DownloadTaskType.Unknown);
                    // The icon runs at Normal priority, so it never competes with the High
                    // main download.
                    newIconTask.TaskType = NewTask.DownloadTaskType.Icon;
                    newIconTask.PriorityType = NewTask.DownloadPriorityType.Normal;
                }
            }
            catch (Exception e)
            {
                // On any failure both outputs are reset, so a caller never receives a main task
                // built only part way.
                newTask = null;
                newIconTask = null;
                Logger.Logger.GetLogger(typeof(VelrinixMainBLL))
                    .Error($"CreateNewTask Is Error!!!!!", e);
            }
        }

        /// <summary>
        /// 验证或替换成功的地址
        /// </summary>
        /// <param name="hrefString">hrefString</param>
        /// <param name="velrinixUrl">velrinixUrl</param>
        /// <returns>返回地址</returns>
        private string JoinUrlPath(string hrefString, string velrinixUrl)
        {
            // Builds the result by concatenating two parts. If hrefString ends with the E("ZXY=")
            // value, its last character is dropped. If velrinixUrl does not start with the
            // E("Lw==") value, the E("ag==", ...) value is put in front of it.
            var isClosed = string.Empty;

            var href = hrefString;
            var xWebUrl = velrinixUrl;

            if (hrefString.EndsWith(E("ZXY=")))
            {
                // Exactly one character is removed here, whatever the length of the suffix matched
                // above.
                href = hrefString.Substring(0, hrefString.Length - 1);
            }

            if (!velrinixUrl.StartsWith(E("Lw==")))
            {
                xWebUrl = E("ag==", "d6c92fc5") + velrinixUrl;
            }

            isClosed = href + xWebUrl;

            return isClosed;
        }

        /// <summary>
        /// 设置X Folder
        /// </summary>
        /// <param name="url">地址</param>
        public void SetXFolder(string url)
        {
            // A null or empty url is logged and replaced by "Favorites", so this method never
            // leaves basePath empty.
            if (!string.IsNullOrEmpty(url))
            {
                basePath = url;
            }
            else
            {
                Logger.Logger.GetLogger(this).Debug(E("SFRUUFxlCXNDJSkFSH9RRFQfCSwQL2tRd39pBDBfRC0UVmshDQYcexVQwZeD6rC58Jio8r820bHW57Cz36TE67mw0ba56L+f3ra+5YG96Lez6p2b5LW25rKi4oCcRkJTXOS4iuaOocaZ3fnhiq7lg6ogINaSYC09V21ywpqC4oCd5Z2c"));
                basePath = "Favorites";
            }
        }

        /// <summary>
        /// 获取默认的下载文件夹路径
        /// </summary>
        /// <param name="callback">回调方法</param>
        public void GetDefDownloadPath(string callback)
        {
            // Both default paths are returned under the same two keys that SetDownloadPath reads,
            // so the page can send these values back unchanged.
            var pathDic = new Dictionary<string, string>();
            pathDic.Add(E("YXBwU2F2ZVBhdGg=", "04b9e763"), defaultAppSavePath);
            pathDic.Add(E("ZmlybXdhcmVTYXZlUGF0aA==", "98143285"), defaultFirmwareSavePath);
            // The callback is named by a string and receives one argument: the success result JSON
            // holding both paths.
            ApplyMethod(callback, new object[] { BuildResultJson(true, pathDic) });
        }

        /// <summary>
        /// 由手动选择下载路径
        /// </summary>
        /// <param name="json">下载路径JSON</param>
        public void SetDownloadPath(string json)
        {
            // The setting object is fetched before parsing, so the paths chosen below are always
            // written to it, even after a parse error.
            var velrinixSetting = velrinixClient.GetVelrinixSetting();
            string appSavePath = string.Empty;
            string firmwareSavePath = string.Empty;
            try
            {
                // Text that is not valid JSON throws, and so does the text "null", which
                // deserializes to a null dictionary. Both cases land in the catch, which falls
                // back to the two defaults.
                var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                // TryGetValue leaves the variable null when the key is absent, and the
                // IsNullOrEmpty checks below turn that null into the default.
                jsonDict.TryGetValue(E("YXBwU2F2ZVBhdGg=", "04b9e763"), out appSavePath);
                jsonDict.TryGetValue(E("ZmlybXdhcmVTYXZlUGF0aA==", "98143285"), out firmwareSavePath);

                // Each path is chosen on its own. An empty value or the E("dW5kZWZpbmVk", ...)
                // value takes the default, so JSON that sets only the app key keeps that app path
                // and gets the default firmware path.
                if (string.IsNullOrEmpty(appSavePath) || appSavePath.Equals(E("dW5kZWZpbmVk", "db245cbf550")))
                {
                    appSavePath = defaultAppSavePath;
                }

                if (string.IsNullOrEmpty(firmwareSavePath) || firmwareSavePath.Equals(E("dW5kZWZpbmVk", "a9b1ed1a12e4")))
                {
                    firmwareSavePath = defaultFirmwareSavePath;
                }
            }
            catch (Exception e)
            {
                appSavePath = defaultAppSavePath;
                firmwareSavePath = defaultFirmwareSavePath;
                Logger.Logger.GetLogger(this).Error(E("c2V0RG93bmxvYWRQYXRo5byC5bi477ya5Z+65LqONSVgbENt44iYMtuc5bi4NhgqKYgkHg==", "dd2eea7b4") + json, e);
            }

            // Both paths are saved on every path through the method, so the setting always ends up
            // with some value for each.
            velrinixSetting.SetAppSavePath(appSavePath);
            velrinixSetting.SetFirmwareSavePath(firmwareSavePath);

            // taskManager may still be null at this point. Only the app path is pushed to it; the
            // firmware path is kept only in the setting.
            if (taskManager != null)
            {
                taskManager.SavePath = appSavePath;
            }
        }

        /// <summary>
        /// 获取Key的value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="callback">callback</param>
        public void GetLocalStorage(string key, string callback)
        {
            try
            {
                // Blocks the calling thread in 100 ms steps, logging each time, until keyValueDb
                // is assigned elsewhere. There is no time limit on this wait.
                while (keyValueDb == null)
                {
                    Thread.Sleep(100);
                    Logger.Logger.GetLogger(this).Debug(E("VUxcBn1MYG5yY1xHWF9wG18uFU15GU5DTX9VSDNJERYsDyAXHWdKKi1zXENbP0FFO3xPf0cxdTBAEC82dQYJYyNhO15ZTm8ia1FvSEg=", "eca04b944"));
                }

                var jsonDict = new Dictionary<string, string>();
                var value = keyValueDb.GetValue(key);
                // A key with no stored value is reported as an empty string rather than null.
                jsonDict.Add(E("dmFsdWU=", "931c330e"), value ?? string.Empty);
                ApplyMethod(callback, new object[] { BuildResultJson(true, jsonDict) });
            }
            catch (Exception e)
            {
                // After an exception, the error is logged and the callback is not called.
                Logger.Logger.GetLogger(this).Error($"获取localStorage失败。错误信息：{e}");
            }
        }

        /// <summary>
        /// 将key-value保存本地
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        /// <param name="callback">callback</param>
        public void SetLocalStorage(string key, string value, string callback)
        {
            try
            {
                // Any exception from the store is logged below, and the callback is then not
                // called.
                keyValueDb.InsertOrUpdateKeyValue(key, value);
                ApplyMethod(callback, new object[] { BuildResultJson(true, new Dictionary<string, string>()) });
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error($"设置localStorage失败。错误信息：{e}");
            }
        }


        /// <summary>
        /// 初始化手机数据管理器
        /// </summary>
        public void InitMobileManager()
        {
            // The flag is set before the gate check and cleared again while the gate is not done,
            // so the queued retry gets past it.
            if (!isMobileConnected)
            {
                isMobileConnected = true;

                // The gate is looked up by the name of the runtime type, so subclasses get the
                // gate under their own names.
                var invoker = SingleInstanceGate.Get(this.GetType().Name);
                if (invoker.IsDone())
                {
                    // After this call succeeds, isMobileConnected stays true, so later calls on
                    // this instance do nothing.
                    velrinixClient.InitMobileManager(true);
                }
                else
                {
                    isMobileConnected = false;
                    // The retry runs again at once on a pool thread, with no delay and no limit,
                    // until the gate reports done.
                    ThreadPool.QueueUserWorkItem(o => InitMobileManager());
                    return;
                }
            }
        }

        /// <summary>
        /// 登录信息
        /// </summary>
        /// <param name="userInfoJson">登录信息Json</param>
        public void SetUserLoginInfo(string userInfoJson)
        {
            // Only the first call creates the timer. Later calls skip it and just refresh the
            // login data. The delay is 1000 * 5 = 5000 ms.
            if (hostChannel == null)
            {
                hostChannel = new DelayedAction(1000 * 5);
                // Eight handlers are attached to Elapsed in this order, so the task, silent, ROM
                // and upload managers are set up after the timer fires, not during this call.
                hostChannel.Elapsed += InitTaskManager;
                hostChannel.Elapsed += InitSilentManager;
                hostChannel.Elapsed += InitRomDownloadManager;
                hostChannel.Elapsed += InitFileUploadManager;
                hostChannel.Elapsed += SubscribeUninstallEvents;
                hostChannel.Elapsed += ReportClientInfo;
                hostChannel.Elapsed += StartCountlySession;
                hostChannel.Elapsed += StartListener;
                hostChannel.Start();
            }

            // The JSON is stored and then read back. A null result or a null UserInfo is treated
            // as not logged in.
            LoginManager.GetInstance().SetLoginInfo(userInfoJson);
            loginInfo = LoginManager.GetInstance().GetLoginInfo();
            if (loginInfo != null && loginInfo.UserInfo != null)
            {
                Logger.Logger.GetLogger(this).Info("User Logined");

                // Called only when UserInfo is non-null, because RecordLoginMonitoring reads
                // UserInfo fields without checking.
                RecordLoginMonitoring(loginInfo);

                AutoClickManager.GetInstance().UpdateAutoClick();

                // The channel id is set only if taskManager already exists. A login handled before
                // the delayed setup leaves it unset until this method runs again.
                if (taskManager != null)
                {
                    // Example: operuserid 42, staffId "s1", ClientVersionId 7 and Version "1.0"
                    // give "XY_OrderChannelWeb_42-s1-7-1.0". With no staff id, the result is
                    // "XY_OrderChannelWeb_42--7-1.0", so the fields stay in the same positions.
                    var channelid = $"XY_OrderChannelWeb_{loginInfo.UserInfo.operuserid}";
                    if (loginInfo.StaffInfo != null && !string.IsNullOrEmpty(loginInfo.StaffInfo.staffId))
                    {
                        channelid = $"{channelid}-{loginInfo.StaffInfo.staffId}";
                    }
                    else
                    {
                        channelid += $"-";
                    }

                    channelid = $"{channelid}-{mVersionInfo.ClientVersionId}-{mVersionInfo.Version}";

                    taskManager.XY_OrderChannel = channelid;
                }
            }
            else
            {
                Logger.Logger.GetLogger(this).Info($"No User Logined!!! Logined Json is {userInfoJson}");
            }

            // This flag is set whether or not a user was found in the login JSON.
            isSessionActive = true;
        }

        private static void RecordLoginMonitoring(LoginInfo loginInfo)
        {
            // Copies the user fields into the MonitorInfo singleton. CpStaffId is written only
            // when staff info exists; otherwise it keeps its earlier value.
            MonitorInfo.GetInstance().ChannelId = loginInfo.UserInfo.channelid;
            MonitorInfo.GetInstance().UserId = loginInfo.UserInfo.operuserid;
            MonitorInfo.GetInstance().UserName = loginInfo.UserInfo.username;
            MonitorInfo.GetInstance().RegionId = loginInfo.UserInfo.regionid;
            if (loginInfo.StaffInfo != null)
            {
                MonitorInfo.GetInstance().CpStaffId = loginInfo.StaffInfo.staffId;
            }

            // Records a Countly UserLogin event with three segmentation values: the user id, plus
            // the MAC address and device id already held by MonitorInfo.
            var se = new Segmentation();
            se.Add(E("ZnNkdXNlcklk", "ad26928f"), loginInfo.UserInfo.operuserid);
            se.Add(E("ZnNkbWFjYWRkcmVzcw==", "84a38eff"), MonitorInfo.GetInstance().MacAddress);
            se.Add(E("ZnNkdW5pcXVldGFnZ2luZw==", "611f1b21"), MonitorInfo.GetInstance().DeviceId);
            Countly.RecordEvent(CountlyEventEnum.UserLogin.ToString(), se, false);
        }


        #region Memo

        /// <summary>
        /// 设置渠道信息
        /// </summary>
        /// <param name="channelId">渠道ID</param>
        /// <param name="subChannelId">子渠道ID</param>
        /// <param name="mdid">mdid</param>
        /// <param name="account">渠道账户</param>
        /// <param name="staffAccount">员工账户</param>
        public void SetXYChannelInfo(string channelId, string subChannelId, string mdid, string account, string staffAccount)
        {
            XYZSWebApi.SetChannelInfo(channelId, subChannelId);
        }

        /// <summary>
        /// SetOnlinePageCache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="callback"></param>
        public void SetOnlinePageCache(string key, string value, string callback)
        {
            // There is no error handling here: a store exception goes to the caller and the
            // callback is not called.
            onlinePageCacheDb.InsertOrUpdateKeyValue(key, value);
            var jsonFmt = BuildResultJson(true, new Dictionary<string, string>());
            ApplyMethod(callback, new object[] { jsonFmt });
        }

        /// <summary>
        /// GetOnlinePageCache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="callback"></param>
        public void GetOnlinePageCache(string key, string callback)
        {
            var jsonFmt = string.Empty;
            // The lookup runs outside the try, so an exception from the store goes to the caller
            // instead of becoming a failure result.
            var keyValueInfo = onlinePageCacheDb.GetKeyValueInfo(key);
            try
            {
                var jsonDict = new Dictionary<string, string>();
                if (keyValueInfo != null)
                {
                    // Entries expire 30 days after their UpdateTime, measured in local time. For
                    // example, an entry updated 10 days ago returns its value, and one updated 31
                    // days ago returns an empty string.
                    var expiredTime = DateTime.Now - new TimeSpan(30, 0, 0, 0);
                    // UpdateTime is parsed with DateTime.Parse using the current culture. Text
                    // that fails to parse lands in the catch, which sends a false result.
                    var keyValueCreateTime = DateTime.Parse(keyValueInfo.UpdateTime);
                    if (keyValueCreateTime > expiredTime)
                    {
                        jsonDict.Add(E("dmFsdWU=", "931c330e"), keyValueInfo.Value ?? string.Empty);
                    }
                    else
                    {
                        jsonDict.Add(E("dmFsdWU=", "931c330e"), string.Empty);
                    }
                }
                else
                {
                    // A missing key is stored as null, while an expired one gives an empty string,
                    // so the page can tell the two cases apart.
                    jsonDict.Add(E("dmFsdWU=", "931c330e"), null);
                }

                jsonFmt = BuildResultJson(true, jsonDict);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error($"Getkey {key}", e);
                jsonFmt = BuildResultJson(false, new Dictionary<string, string>());
            }

            ApplyMethod(callback, new object[] { jsonFmt });
        }

        /// <summary>
        /// 设置接收者
        /// </summary>
        /// <param name="json">接收者JSON</param>
        public void SetReceiver(string json)
        {
            // Uses the same gate-and-requeue pattern as InitMobileManager: the request is retried
            // on the thread pool until the gate reports done.
            var invoker = SingleInstanceGate.Get(this.GetType().Name);
            if (invoker.IsDone())
            {
                ApplyReceiverList(json);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(o => SetReceiver(json));
                return;
            }
        }

        private void ApplyReceiverList(string json)
        {
            try
            {
                // Builds a map from account-number type to user name. For a repeated type the
                // first entry wins, entries with no type are skipped, and the name may be null.
                var receiver = new Dictionary<string, string>();
                var jsonList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);
                if (jsonList != null)
                {
                    foreach (var receiverItem in jsonList)
                    {
                        string type = null;
                        string jbxm = null;
                        receiverItem.TryGetValue(E("UXVlcnlXZWJzZXJ2aWNlYWNjTnVtVHlwZQ==", "1a5b47360"), out type);
                        receiverItem.TryGetValue(E("VXNlck5hbWU=", "29f2270c53"), out jbxm);
                        if (type != null && !receiver.ContainsKey(type))
                        {
                            receiver.Add(type, jbxm);
                        }
                    }
                }

                // A JSON value of "null" gives an empty map here. An exception from deserializing
                // or from taskManager is logged and nothing is applied.
                taskManager.SetReceiver(receiver);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error($"SetReceiver 反序列化出错：{json}", e);
            }
        }

        #endregion

        /// <summary>
        /// 通知用户已确认打开USB调试
        /// </summary>
        public void NotifyUserSureUsbDebugOpen()
        {
            // These four methods pass the request straight to the HtmlConnectionWizard singleton.
            HtmlConnectionWizard.GetInstance().NotifyUserSureUsbDebugOpen();
        }

        public void ReInstallUsbDriver()
        {
            HtmlConnectionWizard.GetInstance().ReInstallUsbDriver();
        }

        /// <summary>
        /// 重新安装Adb驱动
        /// </summary>
        public void ReInstallAdbDriver()
        {
            HtmlConnectionWizard.GetInstance().ReInstallAdbDriver();
        }

        /// <summary>
        /// 重启ADB服务
        /// </summary>
        public void ReStartAdbServer()
        {
            HtmlConnectionWizard.GetInstance().ReStartAdbServer();
        }
        /// <summary>
        /// 下载多个机型资源
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="callbackStr"></param>
        public void DownloadRoms(string ids, string callbackStr)
        {
#pragma warning disable IDE0017, IDE0028
            // Each list element describes one ROM. Malformed JSON throws to the caller, and then
            // no downloads start and the callback is not called.
            List<Dictionary<string, object>> idsJson = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(ids);
            foreach (Dictionary<string, object> id in idsJson)
            {
                string romId = string.Empty;
                string fileName = string.Empty;
                string md5 = string.Empty;
                string size = string.Empty;
                string fileUrl = string.Empty;
                string imageUrl = string.Empty;
                string packageName = string.Empty;
                string osVersionId = string.Empty;
                string iphoneModelName = string.Empty;
                string iosVersionName = string.Empty;
                // Keys are compared exactly and are case-sensitive. Unrecognized keys are ignored,
                // and a field whose key is absent stays an empty string.
                foreach (KeyValuePair<string, object> kv in id)
                {
                    if (kv.Key == E("aWQ=", "a369ecc7"))
                    {
                        romId = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("ZmlsZU5hbWU=", "d51e002b"))
                    {
                        fileName = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("bWQ1", "5b270682"))
                    {
                        md5 = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("c2l6ZQ==", "384982c0"))
                    {
                        size = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("ZmlsZVVybA==", "f9344a72"))
                    {
                        fileUrl = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("aW1hZ2VVcmw=", "907c3006"))
                    {
                        imageUrl = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("cGFja2FnZU5hbWU=", "33b74d7f"))
                    {
                        packageName = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("b3NWZXJzaW9u", "1bd8ef394"))
                    {
                        osVersionId = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("aXBob25lTW9kZWxOYW1l", "3bf732192"))
                    {
                        iphoneModelName = kv.Value.ToString();
                        continue;
                    }

                    if (kv.Key == E("aW9zVmVyc2lvbk5hbWU=", "962856b3"))
                    {
                        iosVersionName = kv.Value.ToString();
                        continue;
                    }
                }

                // The constructor takes its arguments by position in this order. One download is
                // started per element, in list order.
                RomDownloadInfo ri = new RomDownloadInfo(romId, fileName, md5, size, fileUrl, imageUrl, packageName, osVersionId, iphoneModelName, iosVersionName);
                romDownloadManager.StartDownload(ri);
            }
            // Success is reported after every element has been started; StartDownload returns
            // nothing that is checked here.
            string jsonResult = BuildResultJson(true, null);
            object[] callbackObjs = new object[] { jsonResult };
            ApplyMethod(callbackStr, callbackObjs);
#pragma warning restore IDE0017, IDE0028
        }
        /// <summary>
        /// 暂停下载多个机型资源
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="callbackStr"></param>
        public void StopDownloadRoms(string ids, string callbackStr)
        {
#pragma warning disable IDE0017, IDE0028
            // Stops each listed id in turn and then always reports success.
            List<string> idsJson = JsonConvert.DeserializeObject<List<string>>(ids);
            foreach (string id in idsJson)
            {
                romDownloadManager.StopDownload(id);
            }
            string jsonResult = BuildResultJson(true, null);
            object[] callbackObjs = new object[] { jsonResult };
            ApplyMethod(callbackStr, callbackObjs);
#pragma warning restore IDE0017, IDE0028
        }

        /// <summary>
        /// 取消下载多个机型资源
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="callbackStr"></param>
        public void CancelDownloadRoms(string ids, string callbackStr)
        {
#pragma warning disable IDE0017, IDE0028
            // Cancels each listed id in turn and then always reports success.
            List<string> idsJson = JsonConvert.DeserializeObject<List<string>>(ids);
            foreach (string id in idsJson)
            {
                romDownloadManager.CancelDownload(id);
            }
            string jsonResult = BuildResultJson(true, null);
            object[] callbackObjs = new object[] { jsonResult };
            ApplyMethod(callbackStr, callbackObjs);
#pragma warning restore IDE0017, IDE0028
        }

        /// <summary>
        /// 删除多个机型资源
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="callbackStr"></param>
        public void DeleteRoms(string ids, string callbackStr)
        {
            bool result = false;
#pragma warning disable IDE0017, IDE0028
            List<string> idsJson = JsonConvert.DeserializeObject<List<string>>(ids);
            // The whole list is passed in one call, and the single boolean result from the manager
            // becomes the callback result.
            result = romDownloadManager.DeleteDownloadedRoms(idsJson);
            string jsonResult = BuildResultJson(result, null);
            object[] callbackObjs = new object[] { jsonResult };
            ApplyMethod(callbackStr, callbackObjs);
#pragma warning restore IDE0017, IDE0028
        }

        /// <summary>
        /// 获取本地rom资源列表
        /// </summary>
        /// <param name="callbackStr"></param>
        public void GetLocalRoms(string callbackStr)
        {
#pragma warning disable IDE0017, IDE0028
            // Turns each downloaded ROM into a dictionary that reuses the keys DownloadRoms reads,
            // plus a state date and a file path. The osVersion key is not included, and
            // ri.AndroidVersion goes under the iosVersionName key.
            List<RomDownloadInfo> list = romDownloadManager.GetDownloadedRoms();
            List<Dictionary<string, string>> listDict = new List<Dictionary<string, string>>();
            foreach (RomDownloadInfo ri in list)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(E("aWQ=", "a369ecc7"), ri.ID);
                dict.Add(E("ZmlsZU5hbWU=", "d51e002b"), ri.FileName);
                dict.Add(E("bWQ1", "5b270682"), ri.MD5);
                dict.Add(E("c2l6ZQ==", "384982c0"), ri.Size);
                dict.Add(E("ZmlsZVVybA==", "f9344a72"), ri.Url);
                dict.Add(E("aW1hZ2VVcmw=", "907c3006"), ri.Icon);
                dict.Add(E("cGFja2FnZU5hbWU=", "33b74d7f"), ri.PackageName);
                dict.Add(E("c3RhdGVEYXRl", "10979037"), ri.StateDate);
                dict.Add(E("aXBob25lTW9kZWxOYW1l", "3bf732192"), ri.ModelName);
                dict.Add(E("aW9zVmVyc2lvbk5hbWU=", "962856b3"), ri.AndroidVersion);

                // Every occurrence of the first E value in the local path is replaced with the
                // second before it is sent under the file path key.
                string pathName = ri.Path.Replace(E("XA==", "bdb555c2"), E("Lw==", "fa56e14d2e"));
                dict.Add(E("ZmlsZVBhdGg=", "9439e574"), pathName);
                listDict.Add(dict);
            }
            string jsonResult = BuildResultJson(true, listDict);
            object[] callbackObjs = new object[] { jsonResult };
            ApplyMethod(callbackStr, callbackObjs);
#pragma warning restore IDE0017, IDE0028
        }
    }
}
