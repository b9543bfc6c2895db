/*
 * Connects a JavaScript-driven UI to the attached phone and to local services. Most public methods
 * take a callback name, do their work through velrinixClient, taskManager or a dialog, pack the
 * outcome with BuildResultJson, and pass the JSON string to RunJsMethod under that name. Device
 * details come from velrinixClient.CurMobileInfo, which may be null, so several methods substitute
 * an empty VelrinixMobileInfo. Download tasks are addressed by id lists split by SplitPipeList and
 * applied one at a time to taskManager. Picture playback shares the pictureTimer and deviceSerial
 * fields: PlayMobilePicture sets both going and StopPlayMobilePicture clears them.
 */
namespace VELRINIX.BLL
{
    using System;
    using System.Collections.Generic;
    using Tools;
    using System.IO;
    using System.Threading;
    using WelraLix;
    using MobileUtil2;
    using System.Windows.Forms;
    using Newtonsoft.Json;
    using SilentTaskUtils;
    using DynaimicInterface.SolidTaskUtils;
    using System.Runtime.CompilerServices;
    using ClientUtils;
    using FileManager;
    using VELRINIX.UI;
    using MobileBaseLib;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Security.Policy;
    using System.Diagnostics;
    using System.Timers;
    using System.Runtime.ConstrainedExecution;
    using UserLogin;

    /**
     FBS业务功能入口类
     */
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// Builds a flat string map of device details and hands it as JSON to the named callback.
        /// Every key goes in through Add, so a duplicate key would throw ArgumentException; within
        /// each branch each key is added once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetMobileInfo2(string checkMobileCallbackStr)
        {
            string result = string.Empty;

            // The empty substitute keeps the property reads below from dereferencing a null
            // CurMobileInfo.
            VelrinixMobileInfo curMobileInfo = velrinixClient.CurMobileInfo ?? new VelrinixMobileInfo();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            // 如果是手机的话，则上报手机信息
            if (curMobileInfo.Connectstatu == MobileUtil2.VelrinixMobileInfo.ConnectStatus.CONNECTED)
            {
                // Type and version are joined by one space, e.g. an OsType of IPHONE with version
                // 16.1 gives "IPHONE 16.1".
                dic.Add("$MobileOsType", curMobileInfo.OsType.ToString() + " " + curMobileInfo.OsVersion);

                string memoryAvailableSize = CommonHelper.formatSize(curMobileInfo.MemoryAvailableSize.ToString());
                string memoryTotalSize = CommonHelper.formatSize(curMobileInfo.MemoryTotalSize.ToString());
                // Memory and storage are sent as available over total, each passed through
                // CommonHelper.formatSize as a string. The raw numbers are sent again later under
                // the _Byte keys.
                dic.Add("$Memory", memoryAvailableSize + "/" + memoryTotalSize);

                string sdAvailableSize = CommonHelper.formatSize(curMobileInfo.SdAvailableSize.ToString());
                string sdTotalSize = CommonHelper.formatSize(curMobileInfo.SdTotalSize.ToString());
                dic.Add("$Storage", sdAvailableSize + "/" + sdTotalSize);

                // Only iPhones report activation state, color, serial number and the other fields
                // in this block. Other OS types leave these keys out of the map, so the callback
                // sees a different key set per platform.
                if (curMobileInfo.OsType == MobileUtil2.VelrinixMobileInfo.OsTypes.IPHONE)
                {
                    dic.Add("$ActivationState", curMobileInfo.ActivationState);
                    dic.Add("$Color", curMobileInfo.Color);
                    dic.Add("$SystemTotalCapacity", CommonHelper.formatSize(curMobileInfo.SystemTotalCapacity.ToString()));
                    dic.Add("$SystemAvailableCapacity", CommonHelper.formatSize(curMobileInfo.SystemAvailableCapacity.ToString()));
                    dic.Add("$DeviceName", curMobileInfo.DeviceName);
                    dic.Add("$FirmwareVersion", curMobileInfo.FirmwareVersion);
                    dic.Add("$ModelType", curMobileInfo.ModelType);
                    dic.Add("$UUID", curMobileInfo.UUID);
                    dic.Add("$SerialNumber", curMobileInfo.SerialNumber);
                    dic.Add("$IsJailbreak", curMobileInfo.IsJailbreak.ToString().ToLower());
                    dic.Add("$OsVersion", curMobileInfo.OsVersion);
                    dic.Add("$IosStorage", curMobileInfo.Storage);
                    // Battery comes from IphoneBattery here and from BatteryInfo on Android. Level
                    // 85 gives "85%", and a null battery object gives an empty string.
                    if (curMobileInfo.IphoneBattery != null)
                    {
                        dic.Add("$MobileBattery", curMobileInfo.IphoneBattery.Level.ToString() + "%");
                    }
                    else
                    {
                        dic.Add("$MobileBattery", "");
                    }
                }
                else if (curMobileInfo.OsType == MobileUtil2.VelrinixMobileInfo.OsTypes.ANDROIDMOBILE)
                {
                    if (curMobileInfo.BatteryInfo != null)
                    {
                        dic.Add("$MobileBattery", curMobileInfo.BatteryInfo.Level.ToString() + "%");
                    }
                    else
                    {
                        dic.Add("$MobileBattery", "");
                    }
                }

                // An OsType that is neither IPHONE nor ANDROIDMOBILE adds no $MobileBattery key at
                // all. Booleans are lowercased so the value reads "true" or "false" rather than
                // bool.ToString's "True" or "False".
                dic.Add("$IsXiaomi", curMobileInfo.IsXiaomi.ToString().ToLower());

                dic.Add("$MobileModel", curMobileInfo.ModelName);
                // These repeat, as separate keys, the formatted sizes that $Memory and $Storage
                // already combine.
                dic.Add("$MemoryAvailableSize", CommonHelper.formatSize(curMobileInfo.MemoryAvailableSize.ToString()));
                dic.Add("$MemoryTotalSize", CommonHelper.formatSize(curMobileInfo.MemoryTotalSize.ToString()));
                dic.Add("$SdAvailableSize", CommonHelper.formatSize(curMobileInfo.SdAvailableSize.ToString()));
                dic.Add("$SdTotalSize", CommonHelper.formatSize(curMobileInfo.SdTotalSize.ToString()));
                // The _Byte keys carry the unformatted numbers as strings.
                dic.Add("$MemoryAvailableSize_Byte", curMobileInfo.MemoryAvailableSize.ToString());
                dic.Add("$MemoryTotalSize_Byte", curMobileInfo.MemoryTotalSize.ToString());
                dic.Add("$SdAvailableSize_Byte", curMobileInfo.SdAvailableSize.ToString());
                dic.Add("$SdTotalSize_Byte", curMobileInfo.SdTotalSize.ToString());

                // The serial, connect-serial, ICCID and $MobileType keys are present but empty in
                // both branches.
                dic.Add("$MobileSn", ""); 
                dic.Add("$MobileSn1", ""); 
                dic.Add("$ConnectSn", ""); 
                dic.Add("$ConnectSn1", ""); 
                dic.Add("$MobileICCID", ""); 

                // IMEI and IMSI are each sent under two key names with identical values.
                dic.Add("$Imei", curMobileInfo.Imei);
                dic.Add("$Imsi", curMobileInfo.Imsi);
                dic.Add("$MobileIMEI", curMobileInfo.Imei);
                dic.Add("$MobileIMSI", curMobileInfo.Imsi);
                dic.Add("$MobileType" , "");  

                // The success flag is true whether or not a device is connected. Callers tell the
                // two cases apart by the key set and the values, not by the flag.
                result = BuildResultJson(true, dic);
            }
            else
            {
                // 设备未连接的情况下上报空的设备信息
                dic.Add("$MobileOsType", "");
                // The disconnected map is smaller: it has no _Byte keys, no iPhone-only fields, no
                // $IsXiaomi and no $MobileIMEI or $MobileIMSI, and every value is empty.
                dic.Add("$Memory", "");
                dic.Add("$Storage", "");
                dic.Add("$MobileModel", "");
                dic.Add("$MemoryAvailableSize", "");
                dic.Add("$MemoryTotalSize", "");
                dic.Add("$SdAvailableSize", "");
                dic.Add("$SdTotalSize", "");
                dic.Add("$MobileBattery", "");
                dic.Add("$MobileSn", "");
                dic.Add("$MobileSn1", "");
                dic.Add("$ConnectSn", "");
                dic.Add("$ConnectSn1", "");
                dic.Add("$MobileICCID", "");
                dic.Add("$Imei", "");
                dic.Add("$Imsi", "");
                dic.Add("$MobileType", "");

                result = BuildResultJson(true, dic);
            }
            // The whole JSON, including IMEI and IMSI when connected, is logged at Debug level
            // before the callback runs.
            Logger.Logger.GetLogger(this).Debug(result);
            object[] args = new object[] { result };
            RunJsMethod(checkMobileCallbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenResPath(string type, string callbackStr)
        {
            string path;
            // The success flag and the path both come from velrinixClient and are passed on
            // unchanged.
            bool isOk = velrinixClient.OpenResPath(type, out path);

            Dictionary<string, string> info = new Dictionary<string, string>();
            // $Path carries whatever velrinixClient returned through the out parameter, even when isOk
            // is false.
            info.Add("$Path", path);

            string result = BuildResultJson(isOk, info);
            object[] args = new object[] { result };
            RunJsMethod(callbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListMobileApps(string type, string callbackStr)
        {
            // The JS callback is driven from inside the delegate. It runs whenever, and on
            // whichever thread, velrinixClient invokes it. appInfo goes to BuildResultJson as an
            // untyped object in whatever shape the client supplies.
            velrinixClient.ListMobileApps(type, (bool isOk, object appInfo) =>
            {
                string result;
                result = BuildResultJson(isOk, appInfo);

                object[] args = new object[] { result };
                RunJsMethod(callbackStr, args);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListMobileAppsByCache(string type, string callbackStr)
        {
            // This goes through the same velrinixClient.ListMobileApps call as ListMobileApps, with the
            // same callback shape.
            velrinixClient.ListMobileApps(type, (bool isOk, object appInfo) =>
            {
                string result;
                result = BuildResultJson(isOk, appInfo);

                object[] args = new object[] { result };
                RunJsMethod(callbackStr, args);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetUpgradableAppList(string callbackStr)
        {
            // Uses the same delegate pattern as ListMobileApps, with no type argument.
            velrinixClient.GetUpgradableAppList((bool isOk, object appInfo) =>
            {
                string result;
                result = BuildResultJson(isOk, appInfo);

                object[] args = new object[] { result };
                RunJsMethod(callbackStr, args);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UninstallMobileApps(string packageName, string callbackStr)
        {
            string message;
            // The out message becomes $Message next to the success flag, so the client's text
            // reaches the UI in both the success and the failure case.
            bool isOk = velrinixClient.Uninstall(packageName, out message);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("$Message", message);

            string result = BuildResultJson(isOk, param);
            object[] args = new object[] { result };
            RunJsMethod(callbackStr, args);
        }

        /// <summary>
        /// Expects a JSON array of string maps. Each map needs $PkgName, and $DownloadUrl is
        /// optional. All entries are queued together in one AddTask call. A missing $PkgName throws
        /// KeyNotFoundException, and the JSON literal null leaves the list null so the foreach
        /// throws. Both are caught and logged with the raw json. Because AddTask comes after the
        /// loop, no task from a failed batch is queued. No callback is invoked in any case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BatUninstallMobileApps(string json)
        {
            try
            {
                List<Dictionary<string, string>> originListResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);

                List<PackageTask> packageTaskList = new List<PackageTask>();

                foreach (Dictionary<string, string> item in originListResult)
                {
                    // Null stands for "no download URL" when the key is absent.
                    string downloadUrl = null;
                    if (item.ContainsKey("$DownloadUrl"))
                    {
                        downloadUrl = item["$DownloadUrl"];
                    }

                    packageTaskList.Add(new PackageTask(item["$PkgName"], downloadUrl));

                }

                var newInstance = ClientUtils.Uninstaller.GetInstance();
                newInstance.AddTask(packageTaskList);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("deserializeObject error:" + json, e);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveAppTo(string packageName, string to, string callbackStr)
        {
            string message;
            // Uses the same out-message pattern as UninstallMobileApps. The target location is
            // forwarded unchanged.
            bool isOk = velrinixClient.MoveAppTo(packageName, to, out message);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("$Message", message);

            string result = BuildResultJson(isOk, param);
            object[] args = new object[] { result };
            RunJsMethod(callbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillProcess(string pid, string callbackStr)
        {
            string message;
            // pid stays a string and is passed to velrinixClient as given. Any parse failure is
            // reported through the out message and the flag, not thrown here.
            bool isOk = velrinixClient.KillProcess(pid, out message);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("$Message", message);

            string result = BuildResultJson(isOk, param);
            object[] args = new object[] { result };
            RunJsMethod(callbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetMobilePicture(string callbackStr)
        {
            // A one-off fetch is the same operation as a refresh: both answer with the current
            // temporary image path.
            RefreshMobilePicture(callbackStr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveMobilePicture()
        {
            // SetApartmentState has to be called before Start, since it cannot change once the
            // thread runs. STA is the apartment WinForms components need. The caller gets no
            // result from this method.
            Thread picThread = new Thread(SaveSrceenShotInThread);
            picThread.SetApartmentState(ApartmentState.STA);
            picThread.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshMobilePicture(string playMobilePictureCallbackStr)
        {
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            string result = string.Empty;

            string path = GetTempImagePath();
            if (!string.IsNullOrEmpty(path))
            {
                parameter.Add("$ImageUrl", "file://" + path);
                result = BuildResultJson(true, parameter);
            }
            else
            {
                result = BuildResultJson(false, parameter);
            }
            object[] args = new object[] { result };
            RunJsMethod(playMobilePictureCallbackStr, args);
        }

        /**
         * 播放
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayMobilePicture(string callbackStr)
        {
            // 设置回调
            this.deviceSerial = callbackStr;

            // 刷新图片
            pictureTimer.Start();
        }

        /**
         * 停止刷新图片
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopPlayMobilePicture()
        {
            // Clearing the callback name that PlayMobilePicture stored in deviceSerial, then
            // stopping pictureTimer, ends the refresh cycle.
            this.deviceSerial = string.Empty;

            pictureTimer.Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FullScreenMobilePicture()
        {
            // The window receives GetTempImagePath as a delegate rather than a fixed path, so it
            // can ask for the current image itself. Show is non-modal, so the method returns true
            // at once.
            Screen_Shot_FullSreen screenFullSreen = new Screen_Shot_FullSreen(GetTempImagePath);
            screenFullSreen.Show();

            return true;
        }

        //选择路径
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PopupPathDialog(string callbackStr)
        {
            // The folder dialog runs on its own STA thread, so this method returns without
            // waiting. The callback fires only on OK. Cancelling or closing the dialog sends no
            // reply to the JS side.
            Thread picThread = new Thread((parameter)=> {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Leading and trailing whitespace is trimmed from the chosen path before it is
                    // reported.
                    string result = dialog.SelectedPath.Trim();

                    Dictionary<string, string> responseInfo = new Dictionary<string, string>();
                    responseInfo.Add("$Path", result);

                    string jsonResult = BuildResultJson(true, responseInfo);
                    object[] args = new object[] { jsonResult };

                    RunJsMethod(callbackStr, args);
                }
            });

            picThread.SetApartmentState(ApartmentState.STA);
            picThread.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetPackageName(string callback)
        {
            // Console timestamps are written before the request and again when the delegate runs,
            // bracketing how long the package list takes to arrive.
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:FFFFFFF") + "RemoveDownloadedTask时间odercode start");
            velrinixClient.GetPackageNameJson((string packages) =>
            {
                Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:FFFFFFF") + "RemoveDownloadedTask时间odercode End");

                Dictionary<string, string> info = new Dictionary<string, string>();
                // The package list text is stored as one string value, and the success flag is
                // always true regardless of its content.
                info.Add("$PkgNames", packages);
                string result = BuildResultJson(true, info);
                object[] args = new object[] { result };
                RunJsMethod(callback, args);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenPortal(string webPortal)
        {
            // Passes the address to velrinixClient to open in a browser. No callback is involved.
            velrinixClient.OpenWebsiteByBrower(webPortal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetProtocolInfo(string callbackStr)
        {
			
            string resultParam = string.Empty;

            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // Login info, its user info and the current device must all be non-null for any field
            // to be filled. Otherwise the callback still gets a true result with an empty
            // parameter map.
            if (loginInfo != null && loginInfo.UserInfo != null && velrinixClient.CurMobileInfo != null)
            {
                // The customer number and cost fields are always sent empty.
                parameter.Add("$CPhoneNum", "");
                parameter.Add("$Cost", "");
                parameter.Add("$CostStyle", "");

                parameter.Add("$PhoneBrand", velrinixClient.CurMobileInfo.PhoneType);
                parameter.Add("$PhoneModel", velrinixClient.CurMobileInfo.ModelName);
                parameter.Add("$PhoneIMEI", velrinixClient.CurMobileInfo.Imei);

                // $Id takes staffcode, while PrintProtocolInfo uses operuserid for the manager
                // name, so the two methods draw on different user fields.
                parameter.Add("$ManagerName", loginInfo.UserInfo.username);
                parameter.Add("$Id", loginInfo.UserInfo.staffcode);
            }

            resultParam = BuildResultJson(true, parameter);

            object[] args = new object[] { resultParam };
            RunJsMethod(callbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintProtocolInfo(string json, string callbackStr)
        {
            // There is no try/catch here, unlike BatUninstallMobileApps, so a malformed json
            // throws to the caller. callbackStr is never invoked, and printing happens inside this
            // call.
            List<Dictionary<string, string>> items = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);
            BusinessInfo businessPrintInfo = new BusinessInfo();

            VelrinixMobileInfo curMobileInfo = velrinixClient.CurMobileInfo ?? new VelrinixMobileInfo();

            // The customer number is read only when the array holds exactly one item. With zero or
            // several items, mCPhoneNum keeps whatever BusinessInfo starts with.
            if (items.Count == 1)
            {
                Dictionary<string, string> item = items[0];
                if (item.ContainsKey("$ClientNumber"))
                {
                    businessPrintInfo.mCPhoneNum = item["$ClientNumber"];
                }
            }

            businessPrintInfo.mCost = "";
            businessPrintInfo.mCostStyle = "";
            businessPrintInfo.mId = "";
            string manager = string.Empty;
            if (loginInfo != null && loginInfo.UserInfo != null)
            {
                manager = loginInfo.UserInfo.operuserid;
            }
            businessPrintInfo.mManagerName = manager;
            businessPrintInfo.mPayStyle = "";


            businessPrintInfo.mPhoneBrand = curMobileInfo.PhoneType;
            businessPrintInfo.mPhoneIMEI = curMobileInfo.Imei;
            businessPrintInfo.mPhoneModel = curMobileInfo.ModelName;
            // mPhoneSystem gets only the OsType name, without the OS version that GetMobileInfo2
            // appends.
            businessPrintInfo.mPhoneSystem = curMobileInfo.OsType.ToString();
            BusinessPrint businessPrint = new BusinessPrint(businessPrintInfo);
            businessPrint.Print();
        }

        /// <summary>
        /// 主窗口关闭之前的动作，比如关闭dll，退出后台守护服务，取消事件订阅，关闭apk/ipa自动安装的connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Destroy()
        {
            // 1、关闭DLL
            if (velrinixClient != null)
            {
                // A null client skips only this step; the service stop, unsubscription and
                // installer shutdown below still run.
                velrinixClient.Destroy();
            }

            // 2、关闭守护服务
            Tools.SystemUtils.GetInstance().Stop();

            //3、取消事件订阅
            UnsubscribeDisplayEvents();

            //4、关闭apk/ipa自动安装connection
            CloseApkIpaInstaller_send();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResumeTasks(string ids)
        {
            // ids goes straight to SplitPipeList with no empty check here, and each id is resumed
            // on its own in list order.
            List<string> downloadId = SplitPipeList(ids);
            foreach (string downloadIdItem in downloadId)
            {
                taskManager.ResumeTask(downloadIdItem);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestartTasks(string ids)
        {
            // Restarts each id independently, in the same way ResumeTasks resumes them.
            List<string> downloadId = SplitPipeList(ids);
            foreach (string downloadIdItem in downloadId)
            {
                taskManager.RestartTask(downloadIdItem);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PauseTasks(string ids)
        {
            // Null or empty ids return before any splitting.
            if (string.IsNullOrEmpty(ids))
            {
                return;
            }
            List<string> downloadId = SplitPipeList(ids);

            foreach (string downloadIdItem in downloadId)
            {
                taskManager.PauseTask(downloadIdItem);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteTasks(string ids, bool isDeleteFileFlag)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return;
            }

            List<string> downloadIdlist = SplitPipeList(ids);

            // An id string that splits into nothing also returns early.
            if (downloadIdlist.Count == 0)
            {
                return;
            }

            // For each id, removals run in this order: the download-manager entry, the push task,
            // the unfinished task, the install task, and finally the downloaded-list entry only
            // when files are deleted. Without the flag, the downloaded record is kept.
            foreach (string downloadId in downloadIdlist)
            {
                //删除任务中正在下载和没有下载的数据
                taskManager.RemoveTaskByDownloadManager(downloadId, isDeleteFileFlag);
                // isDeleteFileFlag is forwarded to the download-manager and unfinished-task
                // removals, so the same flag also decides file deletion inside those calls.
                taskManager.RemovePushTask(downloadId);
                taskManager.RemoveUnfinisedTask(downloadId, isDeleteFileFlag);

                //删除：：安装任务
                taskManager.RemoveInstallTask(downloadId);

                // 删除：下载列表中的任务
                if (isDeleteFileFlag)
                {
                    taskManager.RemoveDownloadedTask(downloadId, isDeleteFileFlag);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteDownloadedTasks(string ids, bool isDeleteFileFlag)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return;
            }

            List<string> downloadId = SplitPipeList(ids);
            if (downloadId.Count == 0)
            {
                return;
            }
            foreach (string downloadIdItem in downloadId)
            {
                // Here the downloaded entry is always removed, and the push and install entries
                // only when files are deleted. This is the reverse of DeleteTasks, which always
                // removes those two and makes the downloaded entry conditional.
                taskManager.RemoveDownloadedTask(downloadIdItem, isDeleteFileFlag);

                if (isDeleteFileFlag)
                {
                    // 删除：推送任务列表中的任务
                    taskManager.RemovePushTask(downloadIdItem);
                    // 删除安装apk或者ipa列表中的任务
                    taskManager.RemoveInstallTask(downloadIdItem);
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartShowDownloadingAppListInfo()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopShowDownloadingAppListInfo()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetContacts(string callbackStr)
        {
            object jsonResult;
            // The path is relative, so it resolves against the process's current working
            // directory, not the executable's folder.
            string contactsPath = "ereandata/resource/contacts/contacts.json";
            if (File.Exists(contactsPath))
            {
                using (StreamReader reader = new StreamReader(contactsPath))
                {
                    string contactsFileContent = reader.ReadToEnd();
                    // Untyped DeserializeObject returns a Json.NET token object, which is passed
                    // to BuildResultJson as it is.
                    jsonResult = JsonConvert.DeserializeObject(contactsFileContent);
                }
            }
            else
            {
                // Without the file, a fixed anonymous object with four fields is returned instead.
                // The result flag is true in both cases.
                jsonResult = new
                {
                    mViPad = "10000000000",
                    mViPcClient = "10000000000",
                    mViPerClient = "10000000000",
                    mWechat = "democlient"
                };
            }

            string result = BuildResultJson(true, jsonResult);
            object[] args = new object[] { result };
            RunJsMethod(callbackStr, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetTcpTunnel()
        {
            velrinixClient.ResetTcpTunnel();
        }

        /// <summary>
        /// Handles a successful connection. The port is wrapped in an anonymous object so its
        /// property is named Port. mUploader is marked connected before the JSON is pushed to the
        /// fixed JS function setHsIp, not to a caller-supplied callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionSuccess(object sender, SuccessEventArgs e)
        {
            var portResult = new { e.Port };

            string result = BuildResultJson(true, portResult);
            object[] parameters = new object[] { result };

            this.mUploader.IsConnected = true;

            RunJsMethod("setHsIp", new object[] { result });
        }

    }
}
