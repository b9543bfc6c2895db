/*
 * Answers front-end requests for desktop-side phone tooling, usually by building a dictionary,
 * wrapping it with BuildResultJson and returning it through CallBack under the caller's callback
 * name. Some calls check the iTunes component, start or stop its download and install, or run the
 * Apple install. Others report the connection state and details of the phone held in
 * velrinixClient.CurMobileInfo. The rest back up and restore contacts, launch the external
 * updater, or invoke a named method on a pool thread by reflection. The download handlers are
 * attached once, guarded by handlersAttached, and detached again by
 * StopDownloadInstallPlatformComponent.
 */
using ClientUtils;
using WelraLix;
using IphoneComponent;
using log4net;
using Logger;
using MobileUtil2;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Tools;

namespace VELRINIX.BLL
{
    public abstract partial class VelrinixMainBLL
    {
        #region 获取平台环境状态
        /// <summary>
        /// 获取平台环境状态
        /// </summary>
        /// <param name="callbackStr"></param>      
        /// <returns>PlatformComponentStatus字符串</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetPlatformComponentStatus(string callbackStr, bool isHandy = false)
        {
            // The reply is a one-element list holding clientTypeMode "PC" and a status: "Success"
            // when the iTunes check passes, otherwise "Fail" with msg "NotInstalled". The outer
            // success flag is true in both cases.
            string result = string.Empty;
            List<Dictionary<string, object>> jsonDatas = new List<Dictionary<string, object>>();
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("clientTypeMode", "PC");
            string msg = null;
            // isHandy is passed straight to the version check; CheckItunes calls the same check
            // with true.
            if (AppleUtils.IsItunesVersionCorrect(isHandy))
            {
                dict.Add("status", "Success");
                msg = null;
            }
            else
            {
                msg = "NotInstalled";
            }

            if (msg != null)
            {
                dict.Add("status", "Fail");
                dict.Add("msg", msg);
            }

            jsonDatas.Add(dict);

            result = BuildResultJson(true, jsonDatas);
            CallBack(callbackStr, result);
        }
        #endregion

        #region 获取Flash路径
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetRequestPath()
        {
            // No path is produced; callers always get an empty string.
            return string.Empty;
        }
        #endregion

        #region 启动、关闭下载器
        /// <summary>
        /// 启动下载器
        /// </summary>
        /// <param name="json">content[0].isAutoUpdate</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void StartDownloadInstallPlatformComponent(string json)
        {
            // The lock makes the check and set of isDownloading atomic with respect to other
            // callers of this method.
            lock (downloadLock)
            {
                if (isDownloading)
                    return;
                isDownloading = true;

                try
                {
                    // handlersAttached keeps repeated start calls from subscribing the same
                    // handlers again, which would make each manager event fire every handler more
                    // than once. Only StopDownloadInstallPlatformComponent clears it.
                    if (!handlersAttached)
                    {
                        handlersAttached = true;
                        IphoneDriverManager.GetInstance().DownloadIphoneComponentStart += new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadReport);
                        IphoneDriverManager.GetInstance().DownloadIphoneComponentProgress += new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadProgress);
                        IphoneDriverManager.GetInstance().DownloadIphoneComponentFinished += new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadInfo);
                        IphoneDriverManager.GetInstance().BeginInstallingIphoneDriver += new EventHandler<InstallingIphoneDriverArgs>(OnIphoneDriverInstallNotice);
                        IphoneDriverManager.GetInstance().EndInstallingIphoneDriver += new EventHandler<InstallingIphoneDriverArgs>(OnIphoneDriverInstallResult);
                        IphoneDriverManager.GetInstance().BeginUninstallingIphoneDriver += new EventHandler<UninstallingIphoneDriverArgs>(OnIphoneDriverUninstallDetails);
                        IphoneDriverManager.GetInstance().EndUninstallingIphoneDriver += new EventHandler<UninstallingIphoneDriverArgs>(OnIphoneDriverUninstallResult);
                        IphoneDriverManager.GetInstance().NotifyUserPlugIPhoneAfterInstalled += new EventHandler<PlugIPhoneArgs>(OnIphonePlugged);
                        IphoneDriverManager.GetInstance().NotifyUserRestartComputerAfterInstalled += new EventHandler<RestartComputerArgs>(OnComputerRestartRequested);
                    }

                    // The expected input is a JSON array of objects. Only the first element's
                    // isAutoUpdate is read, and the manager starts only when it equals "auto"
                    // exactly; an empty array or any other value only attaches the handlers.
                    List<Dictionary<string, string>> jsonDatas = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json);
                    if (jsonDatas.Count > 0 && jsonDatas[0].ContainsKey("isAutoUpdate"))
                    {
                        string value = jsonDatas[0]["isAutoUpdate"];
                        if (value == "auto")
                        {
                            IphoneDriverManager.GetInstance().Start();
                        }
                    }
                }
                finally
                {
                    // The finally block clears the flag even if deserialisation throws, so a bad
                    // request cannot leave later starts permanently blocked.
                    isDownloading = false;
                }
            }
        }

        /// <summary>
        /// 停止前端下载器
        /// </summary>
        /// <param name="json">messageJson</param>
        /// <param name="callbackStr"></param>       
        /// <returns>messageJson字符串</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void StopDownloadInstallPlatformComponent(string json, string callbackStr)
        {
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match, so these lines undo the subscriptions made by the start
            // method.
            IphoneDriverManager.GetInstance().DownloadIphoneComponentStart -= new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadReport);
            IphoneDriverManager.GetInstance().DownloadIphoneComponentProgress -= new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadProgress);
            IphoneDriverManager.GetInstance().DownloadIphoneComponentFinished -= new EventHandler<DownloadIphoneComponentArgs>(OnIphoneComponentDownloadInfo);
            IphoneDriverManager.GetInstance().BeginInstallingIphoneDriver -= new EventHandler<InstallingIphoneDriverArgs>(OnIphoneDriverInstallNotice);
            IphoneDriverManager.GetInstance().EndInstallingIphoneDriver -= new EventHandler<InstallingIphoneDriverArgs>(OnIphoneDriverInstallResult);
            IphoneDriverManager.GetInstance().BeginUninstallingIphoneDriver -= new EventHandler<UninstallingIphoneDriverArgs>(OnIphoneDriverUninstallDetails);
            IphoneDriverManager.GetInstance().EndUninstallingIphoneDriver -= new EventHandler<UninstallingIphoneDriverArgs>(OnIphoneDriverUninstallResult);
            IphoneDriverManager.GetInstance().NotifyUserPlugIPhoneAfterInstalled -= new EventHandler<PlugIPhoneArgs>(OnIphonePlugged);
            IphoneDriverManager.GetInstance().NotifyUserRestartComputerAfterInstalled -= new EventHandler<RestartComputerArgs>(OnComputerRestartRequested);
            // Cleared so the next start call subscribes the handlers again.
            handlersAttached = false;
            IphoneDriverManager.GetInstance().Stop();

            // The json argument is not read; the reply is a bare success result with no data.
            CallBack(callbackStr, BuildResultJson(true, null));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void InstallPlatform(bool isInstall)
        {
            // installQueued lets only one install or uninstall be queued at a time; a call made
            // while one is pending or running returns without doing anything.
            lock (installLock)
            {
                if (installQueued)
                    return;
                installQueued = true;

                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        // isInstall selects install versus uninstall inside AppleUtils. Failures
                        // are logged rather than thrown, because an exception escaping a pool work
                        // item would end the process.
                        AppleUtils.RunAppleInstall(isInstall);
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("RunAppleInstall", ex);
                    }
                    // Reached after success and after a logged failure, so a later call can queue
                    // a new run. It is set on the pool thread, outside the lock.
                    installQueued = false;
                });
            }
        }
        #endregion

        #region 获取手机是否已连接

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetMobileStatus(string callbackStr)
        {
            string result = string.Empty;
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // connectResult is "0" when there is no phone object, "1" when it is CONNECTED and "2"
            // for any other state.
            if (velrinixClient.CurMobileInfo != null)
            {
                if (velrinixClient.CurMobileInfo.Connectstatu == VelrinixMobileInfo.ConnectStatus.CONNECTED)
                {
                    dict.Add("connectResult", "1");
                }
                else
                {
                    dict.Add("connectResult", "2");
                }
            }
            else
            {
                dict.Add("connectResult", "0");
            }
            result = BuildResultJson(true, dict);
            CallBack(callbackStr, result);
        }
        #endregion

        #region 设置手机号码
        /// <summary>
        /// 设置手机号码
        /// </summary>
        /// <param name="phoneNumber"></param>       
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetPhoneNumber(string phoneNumber)
        {
            // The number is always kept in the field, but it is pushed to the device object only
            // while a phone is connected.
            this.phoneNumber = phoneNumber;
            if (velrinixClient.CurMobileInfo != null && velrinixClient.CurMobileInfo.Connectstatu == VelrinixMobileInfo.ConnectStatus.CONNECTED)
            {
                VelrinixMobileInfo mobileInfo = velrinixClient.CurMobileInfo;
                mobileInfo.SetPhoneNumber(phoneNumber);
            }

        }
        #endregion

        #region 获取机型数据
        /// <summary>
        /// 获取机型数据
        /// </summary>
        /// <param name="callbackStr"></param>       
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetNordeNiaInfo(string callbackStr)
        {
            // strDebugInfo records the last step reached, so the logged error in the catch block
            // shows where extraction stopped.
            string strDebugInfo = null;
            string result = string.Empty;
            try
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // With no connected phone the dictionary stays empty and the reply still reports
                // success.
                if (velrinixClient.CurMobileInfo != null && velrinixClient.CurMobileInfo.Connectstatu == VelrinixMobileInfo.ConnectStatus.CONNECTED)
                {
                    VelrinixMobileInfo mobileInfo = velrinixClient.CurMobileInfo;
                    string modelType = string.Empty;
                    string vendorCode = string.Empty;
                    string imei = string.Empty;
                    // A non-null description selects the path that reads model, product and
                    // storage from that description. Otherwise the phone's own model name and
                    // memory size are used.
                    var iphonedesc = mobileInfo.getIphoneDes();
                    if (iphonedesc != null)
                    {
                        // Polls for the IMEI up to 121 times, 500 ms apart, for about 60.5 seconds
                        // at most, on the calling thread. If it never arrives, the ToUpper call
                        // below throws and the catch block sends a failure reply.
                        for (int i = 0; i <= 120; i++)
                        {
                            if (!string.IsNullOrEmpty(mobileInfo.Imei))
                            {
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                        strDebugInfo = mobileInfo != null ? mobileInfo.ToString() : "mobileInfo is null";
                        imei = mobileInfo.Imei.ToUpper();
                        dict.Add("imei", imei);

                        strDebugInfo = "MobileInfo: IphoneDes";
                        var desc = iphonedesc;
                        strDebugInfo = "MobileInfo: Vendorname";
                        vendorCode = mobileInfo.VendorName.ToLower();
                        dict.Add("vendorCode", vendorCode);

                        strDebugInfo = "MobileInfo: ModelType";
                        modelType = desc.ModelType.ToUpper();
                        dict.Add("modelType", modelType);

                        strDebugInfo = "MobileInfo: string.Format";
                        // For example, ModelNumber "ab12" and RegionInfo "ch" give "AB12/CH"; a
                        // Storage of 64 gives capacity "64GB".
                        dict.Add("productType", string.Format("{0}/{1}", desc.ModelNumber, desc.RegionInfo).ToUpper());
                        dict.Add("capacity", string.Format("{0}GB", desc.Storage));
                    }
                    else
                    {
                        // Same bounded wait, but for FullPhoneDes to become non-null; the loop
                        // ends on timeout without any error of its own.
                        for (int i = 0; i <= 120; i++)
                        {
                            var phoneDes = mobileInfo.FullPhoneDes;
                            if (phoneDes != null)
                            {
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                        strDebugInfo = mobileInfo != null ? mobileInfo.ToString() : "mobileInfo is null";
                        imei = mobileInfo.Imei.ToUpper();
                        dict.Add("imei", imei);
                        strDebugInfo = "MobileInfo: Vendorname";
                        vendorCode = mobileInfo.VendorName.ToLower();
                        dict.Add("vendorCode", vendorCode);
                        // Capacity here comes from the total memory size formatted by
                        // CommonHelper, then upper-cased.
                        var capacity = CommonHelper.formatSize(mobileInfo.MemoryTotalSize.ToString());
                        strDebugInfo = "MobileInfo: Capacity";
                        dict.Add("capacity", capacity.ToUpper());

                        strDebugInfo = "MobileInfo: ModelType";
                        modelType = mobileInfo.ModelName.ToUpper();
                        dict.Add("modelType", modelType);
                    }

                    // The ID is the MD5 of the upper-cased model and IMEI joined with trailing
                    // underscores. For example, model "A1234" and IMEI "XYZ" hash the string
                    // "A1234_XYZ_".
                    string tempStr = string.Format("{0}_{1}_", modelType, imei);

                    string verificationID = MD5Helper.GetMd5OfString(tempStr, System.Text.Encoding.UTF8);

                    dict.Add("verificationID", verificationID);
                }
                result = BuildResultJson(true, dict);
                CallBack(callbackStr, result);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("GetNordeNiaInfo,debugInfo:" + strDebugInfo, ex);
                // Any exception yields a failure result with an empty data object, so the caller
                // still receives a reply.
                result = BuildResultJson(false, new Dictionary<string, object>());
                CallBack(callbackStr, result);
            }
        }
        #endregion

        #region 获取配置信息
        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <param name="callbackStr"></param>       
        /// <returns>Tools.ClientVersionInfo字符串</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetConfigInfo(string callbackStr)
        {
            string result = string.Empty;
            VersionInfo version = mVersionInfo;
            if (mVersionInfo != null)
            {
                var dict = new Dictionary<string, object>();

                dict.Add("versionCode", version.VersionCode);
                dict.Add("version", version.Version);
                // The enum is sent as its numeric value in string form, not as its name.
                var clientTypeMode = ((int)version.ClientTypeMode).ToString();
                dict.Add("clientTypeMode", clientTypeMode);
                dict.Add("clientType", version.ClientType);
                dict.Add("name", version.Name);
                result = BuildResultJson(true, dict);
                CallBack(callbackStr, result);
            }
            else
            {
                // Without version data the caller gets a failure result carrying an explanatory
                // strResult.
                var dict = new Dictionary<string, object>();
                dict.Add("strResult", "versionInfo is null!");
                result = BuildResultJson(false, dict);
                CallBack(callbackStr, result);
            }
        }
        #endregion

        #region 升级
        /// <summary>
        /// 升级
        /// </summary>
        /// <param name="json"></param>       
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Upgrade(string json)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The updater is looked up relative to the parent of the application's base directory,
            // in update/client/Program.exe.
            ProcessStartInfo processStart = new ProcessStartInfo(directoryInfo.Parent.FullName + "/update/client/Program.exe");
            if (File.Exists(processStart.FileName))
            {                   
                // Every running process named "Program" is ended before the new updater starts.
                KillRunningProcesses();

                Dictionary<string, string> jsonDatas = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                // Adds isAutoUpdate as "False", the text bool.ToString gives. Dictionary.Add
                // throws if the incoming JSON already holds that key.
                jsonDatas.Add("isAutoUpdate", false.ToString());
                // Inner quotes are escaped with backslashes so the JSON survives command-line
                // parsing as one argument. For example, {"a":"b"} becomes {\"a\":\"b\"}.
                processStart.Arguments = JsonConvert.SerializeObject(jsonDatas).Replace("\"", "\\\"");
                processStart.WindowStyle = ProcessWindowStyle.Hidden;
                var proc = Process.Start(processStart);
            }
            else
            {
                Logger.Logger.GetLogger(this).Error("Program.exe is not exits");
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void KillRunningProcesses()
        {
            Process[] ps = Process.GetProcessesByName("Program");
            if (ps.Length > 0)
            {
                // Each Kill runs in its own try block, so a process that already exited or cannot
                // be ended does not stop the others.
                Array.ForEach(ps, (p) =>
                {
                    try
                    {
                        p.Kill();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
        #endregion

        #region 获取手机信息
        /// <summary>
        ///  获取手机信息，返回手机信息的JSON字符串
        /// </summary>
        /// <param name="callbackStr"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetMobileInfo(string callbackStr)
        {
            // Forwards the call unchanged to GetMobileInfo2.
            GetMobileInfo2(callbackStr);
        }
        #endregion

        #region 联系人数据备份
        /// <summary>
        ///   联系人数据备份
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void BackupContacts(string callback)
        {
            try
            {
                // A success reply carries the backup in ResultBag.Value; a failure reply carries
                // only the exception message in Error.
                var result = velrinixClient.BackupContacts();
                var bag = new ResultBag() { Value = result };
                CallBack(callback, JsonConvert.SerializeObject(bag));
            }
            catch (Exception e)
            {
                var errbag = new ResultBag() { Error = e.Message };
                CallBack(callback, JsonConvert.SerializeObject(errbag));
            }
        }
        #endregion

        #region 联系人数据恢复
        /// <summary>
        ///   联系人数据恢复
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RestoreContacts(string json, string callback)
        {
            try
            {
                velrinixClient.RestoreContacts(json);
                // An empty ResultBag, with no Error set, signals that the restore succeeded.
                CallBack(callback, JsonConvert.SerializeObject(new ResultBag()));
            }
            catch (Exception e)
            {
                var bag = new ResultBag() { Error = e.Message };
                CallBack(callback, JsonConvert.SerializeObject(bag));
            }
        }
        #endregion

        #region NotifyClient
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal void NotifyClient(string e, params object[] args)
        {
            // Notifications from this class are tagged with the sender name "MainBLL".
            DispatchToClient("MainBLL", e, args);
        }

        /// <summary>
        /// The base version does nothing; a notification reaches the client only when a derived
        /// class overrides this.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal virtual void DispatchToClient(string who, string func, params object[] args)
        {
        }
        #endregion

        #region InvokeWithoutArgs
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal virtual void InvokeWithoutArgs()
        {
            var func = "OnConnectionChanged";
            // Asks _AsyncInvoke to run the method named "OnConnectionChanged" with no arguments.
            _AsyncInvoke(func);
        }
        #endregion

        #region AsyncInvokeFunc
        /// <summary>
        /// 异步调用
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args_json"></param>
        /// <param name="callback"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void __AsyncInvoke(string method, string args_json, string callback)
        {
            // Json.NET reads untyped JSON integers as Int64. They are narrowed to Int32 so
            // reflection can pass them to int parameters; a value outside the Int32 range wraps
            // under the default unchecked cast, so 3000000000 becomes -1294967296.
            object[] args = JsonConvert.DeserializeObject<object[]>(args_json);
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is Int64)
                {
                    Int64 val = (Int64)args[i];
                    args[i] = (Int32)val;
                }
            }
            // The view's method of that name runs on the pool thread; its result goes to callback.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // GetMethod looks up only public methods of the runtime type by name. A
                    // missing or overloaded name throws here, and any failure is only logged, so
                    // the callback is never called in that case.
                    CallBack(callback, GetType().GetMethod(method).Invoke(this, args));
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error("__AsyncInvoke: " + method, e);
                }
            });
        }
        #endregion

        #region 刷机服务方法
        /// <summary>
        /// 刷机服务方法，异步直接返回成功
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RepairFlashback(string callback)
        {
            // The reply is the plain string "success", not a BuildResultJson result.
            CallBack(callback, "success");
        }
        #endregion

        #region 检测Itunes
        /// <summary>
        /// 检测Itunes
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool CheckItunes()
        {
            // The lock serialises detection, so concurrent callers never run
            // the check at the same time.
            lock (itunesLock)
            {
                return AppleUtils.IsItunesVersionCorrect(true);
            }
        }
        #endregion

        #region 刷新磁盘
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RefreshStorageInfo(string callback)
        {
            // Total and Left are sent as strings. The result JSON is wrapped in a one-element
            // object array before being passed to CallBack, unlike the other methods here, which
            // pass the string itself.
            var info = velrinixClient.RefreshStorageInfo();
            var result = new object[] { BuildResultJson(true, new Dictionary<string, string>() {
                    { "Total", info.MemoryTotalSize.ToString() },
                    { "Left", info.MemoryAvailableSize.ToString() }})};
            CallBack(callback, result);
        }
        #endregion
    }
}
