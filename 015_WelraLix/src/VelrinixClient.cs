/*
 * Serves as the single entry point through which the rest of the client drives a connected Android
 * phone or iPhone. The private constructor, run once by GetInstance, sets the working directory
 * and starts the download, order, uninstall-backup and upload helpers, then calls
 * InitMobileManager. InitMobileManager subscribes to the mobile manager's events and only then
 * starts monitoring. OnMobileConnected and OnMobileDisconnected hold m_syncMobile while they set
 * or clear m_mobile and pass the phone to the uninstaller, task manager and silent manager. For
 * Android, a successful TCP tunnel starts file uploads. The public operations check m_mobile's
 * type first and report failure through a return value, errMsg or callback, while the contact
 * methods throw instead; Destroy must run before exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientUtils;
using Tools;
using System.IO;
using DynaimicInterface;
using DynaimicInterface.SilentUtils;
using DynaimicInterface.SolidTaskUtils;
using MobileUtil2;
using WebDataType;
using System.Threading;
using AssistantDataProvider;
using FileManager;
using MobileManagerUtil;
using Logger;
using System.Diagnostics;
using MobileBaseLib;

namespace WelraLix
{
    /// <summary>
    /// 通过FbsApi你可以操作手机
    /// 初始化方法：InitMobileManager  你所有的异步操作、命令相关的都需要在该函数执行后才可以使用，所以你可以把所有的初始化都放在这个方法后。
    /// 释放方法：Destroy              退出应用程序之前你必须调用该方法，否则非托管的代码将不会被释放
    /// </summary>
    public  class VelrinixClient
    {
        #region 连接状况改变引起的事件定义

        /// <summary>
        /// Signature shared by OnMobileAdd and OnMobileRemove. Those are public delegate fields,
        /// not events, so any holder of the client can replace or invoke them directly.
        /// </summary>
        public delegate void MobileStatusChangeEventHandler(object sender, MobileArgs e);
        public delegate void OnBeginHttpGetHandler(string url, Action<object, string> info);
        public delegate void OnDatabaseConnectFailed();
        /// <summary>
        /// The one shared client, created lazily by GetInstance and never cleared in this class,
        /// not even by Destroy.
        /// </summary>
        private static VelrinixClient m_velrinixClientInstance;
        /// <summary>
        /// 获取实例，只能获取这一个方法，然后只能有个实例，使用单例
        /// </summary>
        /// <param name="onBeginHttpGet">http请求下载文件的回调</param>
        /// <param name="versionInfo">当前版本的信息</param>
        /// <param name="isOpenIphone">是否开启iphone（关闭了会更轻量化，如果手机是内置的而且想兼容手机，这个值设置为false）</param>
        /// <returns></returns>
        public static VelrinixClient GetInstance(BeginHttpGetHandler onBeginHttpGet, VersionInfo versionInfo, bool isOpenIphone = true)
        {
            // Arguments count only on the first call. A later call with isOpenIphone false still
            // returns the client built with the first call's settings, and its other arguments are
            // ignored too.
            if (m_velrinixClientInstance == null)
            {
                // Building the client also runs InitMobileManager, so the first GetInstance call
                // starts phone monitoring, and phone events can arrive before it returns.
                m_velrinixClientInstance = new VelrinixClient(onBeginHttpGet, versionInfo, isOpenIphone);
            }

            return m_velrinixClientInstance;
        }
        /// <summary>
        /// 当手机完全可用的时候会出发此事件
        /// </summary>
        public event EventHandler OnFullPhoneDesGot;
        /// <summary>
        /// 查看当前连接的手机信息，只适用于android（iphone）
        /// </summary>
        public VelrinixMobileInfo CurMobileInfo { get; internal set; }
        /// <summary>
        /// 手机增加时，你可以绑定此事件，通过此事件获取当前链接的手机情况，MobileArgs.CurMobile
        /// 加身份验证前
        /// </summary>
        public MobileStatusChangeEventHandler OnMobileAdd;


        /// <summary>
        /// 当加身份验证后 成功调用TcpTunnelStart时会触发此事件TcpTunnelSuccessed
        /// </summary>
        public event EventHandler<MobileBaseLib.SuccessEventArgs> TcpTunnelSuccessed;

        /// <summary>
        /// 移出手机时，可以绑定此事件，当手机移出时通过此事件获取到相关手机的信息。MobileArgs.CurMobile
        /// </summary>
        public MobileStatusChangeEventHandler OnMobileRemove;

        #region 加快业务启动定义的事件
        /// <summary>
        /// These three events relay the mobile manager's authorization events through the Handle*
        /// methods that InitMobileManager subscribes.
        /// </summary>
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;
        /// <summary>
        /// Raised with this client as sender and empty args, so subscribers never see the mobile
        /// manager that reported the change.
        /// </summary>
        protected void OnMobileAuthorizing()
        {
            if (MobileAuthorizing != null)
             MobileAuthorizing(this, EventArgs.Empty);
        }

        protected void OnMobileAuthSucceeded()
        {
            if (MobileAuthSucceeded != null)
                MobileAuthSucceeded(this, EventArgs.Empty);
        }

        protected void OnMobileAuthFailed()
        {
            if (MobileAuthFailed != null)
                MobileAuthFailed(this, EventArgs.Empty);
        }
        #endregion

        #endregion

        #region 操作所需对象 包括（手机、任务管理、后台管理、设置相关的）

        /// <summary>
        /// 连接的手机，即手机链接上来的时候，创建的手机对象，此处对象的类型可能是android和iphone，所以建议先调用IsIphoneConnected属性来确定类型再强制转换
        /// </summary>
        private IMobile m_mobile;
        /// <summary>
        /// dll配置，动态库中一些配置可以通过GetVelrinixSetting的属性来操作，目前基本不需要
        /// </summary>
        private VelrinixSetting m_velrinixSetting;

        /// <summary>
        /// 通过此对象可以获取Io、获取断开连接的手机信息等操作，最好只是获取一次，不要频繁的获取
        /// </summary>
        /// <returns></returns>
        public VelrinixSetting GetVelrinixSetting()
        {
            // Returns the shared VelrinixSetting instance itself rather than the m_velrinixSetting
            // field. The constructor stores this same instance in that field.
            return VelrinixSetting.GetInstance();
        }

        /// <summary>
        /// Guards the swaps of m_mobile in OnMobileConnected and OnMobileDisconnected, so a connect
        /// and a disconnect never interleave. The other methods read m_mobile without taking this
        /// lock.
        /// </summary>
        private object m_syncMobile = new object();

        /// <summary>
        /// 任务管理对象，用于后台安装任务
        /// 最好直接通过InstallManager的接口操作任务
        /// </summary>
        private ITaskManager m_taskman;

        /// <summary>
        /// Set once in the constructor from versionInfo.ClientType and passed to
        /// DownloadAndInstallManager.
        /// </summary>
        private Tools.ClientTypeMode m_ClientTypeMode;
        public string IphoneUDID
        {
            get
            {
                // Null both when no phone is connected and when the phone is Android, because the
                // as-cast yields null in either case.
                var iMobile = (m_mobile as IIphoneMobile);
                return iMobile != null ? iMobile.UDID : null;
            }
        }
        public bool IsIphoneAuth
        {
            get
            {
                // False unless the current phone is an iPhone that reports IsAuth.
                var iMobile = (m_mobile as IIphoneMobile);
                return iMobile != null && iMobile.IsAuth;
            }
        }
        /// <summary>
        /// Filled on first use by GetInstallerManager; SetApkInstallLocation goes through that
        /// getter, so it never sees this field unset.
        /// </summary>
        private InstallerManagerUtils.IInstallerManager m_installerManager = null;

        //供自动安装目录下的自动安装
        private ISilentManager m_silentManager = null;
        //供文档传输，传照片等功能
        private FileManager.FileUploadManager m_fileUploadManager;

        /// <summary>
        /// The order of steps matters. The working directory and helpers are set up first, and
        /// InitMobileManager runs last because phone events may fire as soon as it returns.
        /// </summary>
        private VelrinixClient(ClientUtils.BeginHttpGetHandler onBeginHttpGet, ClientUtils.VersionInfo versionInfo, bool isOpenIphone)
        {
            // Later steps in this process run with the install directory as the current directory,
            // so any relative path they use resolves against it.
            Directory.SetCurrentDirectory(ClientUtils.VersionInfo.GetInstallDir());

            ServerListManager.GetInstance().init();

            // Exact, case-sensitive match: "mfbsclient" gives Mfbs, and any other value, including
            // "MfbsClient" or an empty string, gives Tool.
            if (versionInfo.ClientType == "mfbsclient")
            {
                m_ClientTypeMode = ClientTypeMode.Mfbs;
            }
            else
            {
                m_ClientTypeMode = ClientTypeMode.Tool;
            }

            ClientUtils.DownloadAndInstallManager.GetInstance().Init(m_ClientTypeMode);

            // The order store sits beside the client's other databases; the order robots read it, so
            // they start only once it is loaded (Destroy stops them).
            if (OrderOutbox.GetInstance().Init(CommonHelper.GetMyDocumentPathOrCurrentDrivePath()))
            {
                OrderRobotCommand.GetInstance().Start(versionInfo.Version);
            }

            // Same object that GetVelrinixSetting returns on every call.
            m_velrinixSetting = GetVelrinixSetting();


            string userName = "";
            // The uninstall backups are kept per user, under the current user's name.
            userName = Environment.UserName;


            ClientUtils.Uninstaller.GetInstance().StorePath = Path.Combine(Tools.PathHelper.CommonDocPath + @"\UninstallBackup\", userName);

            // Created before InitMobileManager, because OnTcpTunnelSuccessed and
            // OnMobileDisconnected use this field without a null check.
            m_fileUploadManager = new FileManager.FileUploadManager();

            InitMobileManager(isOpenIphone);
        }

        /// <summary>
        /// 获取任务管理对象，主要是task相关的头片，如果安装头片中的后台安装，可以使用此对象，其他情况均可直接使用InstallerManager
        /// </summary>
        /// <returns></returns>
        public ITaskManager GetTaskManager()
        {
            // Lazily created from DynamicFactory. OnMobileConnected calls this getter before it
            // touches m_taskman directly, which ensures the field is set by then.
            if (m_taskman == null)
            {
                m_taskman = DynamicFactory.TaskManager();
            }
            return m_taskman;
        }

        /// <summary>
        /// 获取后台安装管理对象，通过该对象可以直接安装头片
        /// </summary>
        /// <returns></returns>
        public InstallerManagerUtils.IInstallerManager GetInstallerManager()
        {
            if (m_installerManager == null)
            {
                m_installerManager = DynamicFactory.InstallerManager;
            }
            return m_installerManager;
        }
        /// <summary>
        /// 获取文件上传管理对象，此对象仅仅是管理传照片和文档的
        /// </summary>
        /// <returns></returns>
        public FileManager.FileUploadManager GetFileUploadManager()
        {
            return this.m_fileUploadManager;
        }

        public void SetApkInstallLocation(ApkInstallLocationMode apkInstallLocation)
        {
            // Both install paths get the same location: the background installer manager and the
            // download-and-install manager.
            this.GetInstallerManager().SetApkInstallLocation(apkInstallLocation);
            ClientUtils.DownloadAndInstallManager.GetInstance().SetApkInstallLocation(apkInstallLocation);
        }
        #endregion

        public ISilentManager GetSilentManager()
        {
            // Lazily created. OnMobileConnected calls this getter, which sets the field that the
            // package-list task and OnMobileDisconnected later use directly.
            if (this.m_silentManager == null)
            {
                this.m_silentManager = DynamicFactory.SilentManager;
            }
            return m_silentManager;
        }

        public delegate void GetAppsInstalledPackageJsonCallback(string json);
        /// <summary>
        /// Answers asynchronously. For Android the JSON is read on a thread-pool thread and passed
        /// to callback there; for iPhone, callback runs whenever GetPackagesName reports back. With
        /// no phone, or one of another type, callback is never called.
        /// </summary>
        public void GetPackageNameJson(GetAppsInstalledPackageJsonCallback callback)
        {
            if (this.m_mobile != null)
            {
                if (m_mobile is IAndroidMobile)
                {
                    // The phone is captured here, so a disconnect before the work item runs
                    // doesn't change which phone is queried.
                    var androidMob = m_mobile as IAndroidMobile;
                    
                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object obj)
                    {
                        string json = androidMob.GetInstalledAppPackageJson();
                        callback(json);
                    }));
                }
                else if (m_mobile is IIphoneMobile)
                {
                    var iphoneMobile = m_mobile as IIphoneMobile;
                    // The iPhone query itself runs on a pool thread; its result is passed on
                    // unchanged through the library's callback type.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object obj)
                    {
                        iphoneMobile.GetPackagesName(new MobileUtil2.GetAppsInstalledPackageJsonCallback(delegate(string json) { 
                        
                            callback(json);
                        }));

                     
                    }));
                }
            }
        }

        /// <summary>
        /// Holds the package string from the most recent background fetch in OnMobileConnected;
        /// empty until that fetch completes.
        /// </summary>
        private string m_installedPackages = string.Empty;

        private string GetInstalledAppPackage(MobileUtil2.IAndroidMobile androidMob)
        {
            return androidMob.GetInstalledAppPackage();
        }

        private void OnMobileAttached(object sender, EventArgs e)
        {
            // Attach and connect are separate events. Attach only opens the connection wizard,
            // while the phone becomes m_mobile later in OnMobileConnected.
            MobileManagerUtil.MobileEventArgs eventArgs = e as MobileManagerUtil.MobileEventArgs;

            if (eventArgs.Mobile != null)
            {
                NewAndroidConnectionGui.HtmlConnectionWizard.GetInstance().StartConnectionWizard(eventArgs.Mobile);
            }
            else
            {
                Logger.Logger.GetLogger(this).Info("not support current mobile");
            }
        }

        /// <summary>
        /// 开启手机管理
        /// </summary>
        /// <param name="isOpenIphone">是否开启iphone(关系到是否手机part（dll）中还是独立安装）</param>
        public void InitMobileManager(bool isOpenIphone)
        {
            // All handlers are attached before init, so a phone that is already plugged in when
            // monitoring starts is not missed. A second call (the page's) detaches them first, so
            // each event is still handled once.
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAttached -= OnMobileAttached;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileConnected -= OnMobileConnected;
            DynaimicInterface.DynamicFactory.MobileManagerObj.CurmobileDisconnected -= OnMobileDisconnected;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthFailed -= HandleMobileAuthFailed;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthSucceeded -= HandleMobileAuthSucceeded;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthorizing -= HandleMobileAuthorizing;
            // Removing a handler that was never added does nothing, so the detach lines above are
            // harmless on the first call, and this re-adds each handler exactly once.
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAttached += OnMobileAttached;

            
            // 进行原始设备的监控、打开android部分的常用信息的监控和服务
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileConnected += OnMobileConnected;
            DynaimicInterface.DynamicFactory.MobileManagerObj.CurmobileDisconnected += OnMobileDisconnected;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthFailed += HandleMobileAuthFailed;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthSucceeded += HandleMobileAuthSucceeded;
            DynaimicInterface.DynamicFactory.MobileManagerObj.MobileAuthorizing += HandleMobileAuthorizing;
            
            // Monitoring starts here, with the Android sentry and the iPhone flag from the caller.
            // The handlers above are already in place when the first events fire.
            DynaimicInterface.DynamicFactory.MobileManagerObj.init(MOBILE_SENTRY.ANDROID, isOpenIphone);
        }

        /// <summary>
        /// The three Handle* methods only forward to the protected raisers, so this client's auth
        /// events mirror the mobile manager's.
        /// </summary>
        private void HandleMobileAuthorizing(object sender, EventArgs e)
        {
            this.OnMobileAuthorizing();
        }
        private void HandleMobileAuthSucceeded(object sender, EventArgs e)
        {
            this.OnMobileAuthSucceeded();
        }
        private void HandleMobileAuthFailed(object sender, EventArgs e)
        {
            this.OnMobileAuthFailed();
        }

        /// <summary>
        /// Runs for every connected phone. The sender is the mobile manager, and e must be a
        /// MobileEventArgs, since the direct cast below throws otherwise.
        /// </summary>
        private void OnMobileConnected(object sender, EventArgs e)
        {


            IMobileManager manager = (IMobileManager)sender;

            MobileManagerUtil.MobileEventArgs myEvent = (MobileManagerUtil.MobileEventArgs)e;

            if (myEvent.Mobile != null)
            {
                // The whole setup happens under the lock, including OnMobileAdd subscribers, which
                // therefore run on the manager's event thread while it is held.
                lock (m_syncMobile)
                {
                    m_mobile = myEvent.Mobile;
                    // The uninstaller gets the phone first, and OnMobileDisconnected hands it null
                    // once the phone is gone.
                    ClientUtils.Uninstaller.GetInstance().SetMobile(m_mobile);


                    // 开启后台管理程序
                    GetTaskManager().SetMobile(m_mobile);
                    // m_taskman is non-null here, because GetTaskManager on the line above created
                    // it if needed.
                    m_taskman.StartInstaller();

                    // Starts the silent installer for this phone. The installed-package string is
                    // supplied later by the background task below.
                    GetSilentManager().Start(m_mobile);

                    // The phone's info exists from the first phone on (GetMobileStatus reads none before).
                    CurMobileInfo = CurMobileInfo ?? new VelrinixMobileInfo();
                    // The same info object is reused and re-pointed at each new phone. MobileArgs
                    // and earlier holders of CurMobileInfo therefore see the new phone's data.
                    CurMobileInfo.SetCurrentMobile(m_mobile);
                    // Subscribers get the same CurMobileInfo object wrapped in MobileArgs; with no
                    // subscriber, only a log line is written.
                    if (OnMobileAdd != null)
                    {
                        Logger.Logger.GetLogger(this).Info("before add phone form ");
                        MobileArgs args = new MobileArgs(CurMobileInfo);
                        Logger.Logger.GetLogger(this).Info("OnMobileAdd is not null, create new MobileArgs succeed");
                        OnMobileAdd(this, args);
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Info("OnMobileAdd is null");
                    }
                    Logger.Logger.GetLogger(this).Info("after add phone from ");

                    if (m_mobile is IAndroidMobile)
                    {
                        var mobile = m_mobile as IAndroidMobile;

                        // Full phone details arrive later and are relayed to this client's
                        // OnFullPhoneDesGot by OnMobileFullPhoneDesGot, with the phone as sender.
                        mobile.OnFullPhoneDesGot += OnMobileFullPhoneDesGot;
                        // Reading the package list can take time, so it runs on a pool thread,
                        // possibly after the lock is released. The string it returns is pushed to
                        // both the task manager and the silent manager.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(delegate
                        {
                            string packagename = string.Empty;
                            packagename = GetInstalledAppPackage(mobile);
                            this.m_installedPackages = packagename;
                            this.m_taskman.SetInstalledString(packagename);
                            this.m_silentManager.SetInstalledString(packagename);
                        }));

                        // The tunnel may already be up before this handler is attached. Raising
                        // success by hand here starts the upload manager, and the subscription
                        // below covers later successes.
                        if (mobile.TcpTunnel.IsConnected)
                        {
                            MobileBaseLib.SuccessEventArgs eventArgs = new MobileBaseLib.SuccessEventArgs();
                            eventArgs.Port = mobile.TcpTunnel.connectedPort;
                            this.OnTcpTunnelSuccessed(mobile.TcpTunnel, eventArgs);
                        }

                        mobile.TcpTunnel.Successed += OnTcpTunnelSuccessed;
                    }
                }
            }
            else
            {
                Logger.Logger.GetLogger(this).Info("connected mobile object is null");
            }
        }

        /// <summary>
        /// Every tunnel success marks the upload manager connected and starts it, then re-raises
        /// the event with this client as sender and the tunnel's port in e.
        /// </summary>
        private void OnTcpTunnelSuccessed(object sender, MobileBaseLib.SuccessEventArgs e)
        {
            m_fileUploadManager.IsConnected = true;
            m_fileUploadManager.Start();
            RaiseTcpTunnelSuccessed(e);
        }
        private void RaiseTcpTunnelSuccessed(MobileBaseLib.SuccessEventArgs e)
        {
            // Copying the handler to a local first means an unsubscribe between the check and the
            // call can't leave a null to invoke.
            var tmp = TcpTunnelSuccessed;
            if (tmp != null)
                tmp(this, e);
        }

        /// <summary>
        /// Undoes OnMobileConnected for the current phone, under the same lock so it can't overlap
        /// a connect.
        /// </summary>
        private void OnMobileDisconnected(object sender, EventArgs e)
        {

            IMobileManager manager = (IMobileManager)sender;
            MobileManagerUtil.MobileEventArgs myEvent = (MobileManagerUtil.MobileEventArgs)e;
            lock (m_syncMobile)
            {

                // Acts only when the disconnected phone has the same MobileInstId as m_mobile; any
                // other phone's disconnect, or one with no current phone, is ignored.
                if (m_mobile != null
                    && m_mobile.PhoneDes.MobileInstId == myEvent.Mobile.PhoneDes.MobileInstId)
                {
                    // If any step throws, the error is logged and the remaining steps are skipped,
                    // including clearing m_mobile.
                    try
                    {
                        // The status is set before OnMobileRemove runs, so subscribers see
                        // DISCONNECT on the shared CurMobileInfo.
                        CurMobileInfo.Connectstatu = VelrinixMobileInfo.ConnectStatus.DISCONNECT;

                        if (OnMobileRemove != null)
                        {
                            Logger.Logger.GetLogger("GUQF1eolR").Info("CurMobileInfo.DeviceName: " + CurMobileInfo.DeviceName);
                            MobileArgs args = new MobileArgs(CurMobileInfo);
                            OnMobileRemove(this, args);
                        }

                        if (m_mobile is IAndroidMobile)
                        {
                            // Only an Android phone has a tunnel and uploads. The upload manager
                            // is marked disconnected and stopped before the tunnel closes.
                            m_fileUploadManager.IsConnected = false;

                            Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for m_fileUploadManager.stop()...");
                            m_fileUploadManager.Stop();

                            Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for close tcp tunnel...");
                            ((IAndroidMobile)m_mobile).TcpTunnel.Close();
                        }

                        // Teardown roughly reverses the connect order: uninstaller, then silent
                        // manager, then task manager, and m_mobile is cleared last.
                        ClientUtils.Uninstaller.GetInstance().SetMobile(null);

                        Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for silentManager.Stop()...");
                        m_silentManager.Stop();

                        Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for silentManager.SetInstalledString(null)...");
                        // Clearing the installed-package strings with null means the next phone
                        // starts without the previous phone's list.
                        m_silentManager.SetInstalledString(null);


                        Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for m_taskman.StopInstaller()...");
                        m_taskman.StopInstaller();
                        m_taskman.SetMobile(null);

                        Logger.Logger.GetLogger("GUQF1eolR").Info("preparing for m_taskman.SetInstalledString(null)...");
                        m_taskman.SetInstalledString(null);

                        m_mobile = null;
                        Logger.Logger.GetLogger("GUQF1eolR").Info("after m_taskman.SetInstalledString(null)");
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("Exception happened in GUQF1eolR() OnMobileDisconnected. ", ex);
                    }
                }

            }
        }


        /// <summary>
        /// 根据传入的类型获取相关目录的路径
        /// image为相册目录
        /// video为视频目录
        /// file为文件目录，比如下载目录
        /// 其他类型返回默认目录
        ///</summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string getMobileTypePath(string type)
        {
            // Case-sensitive mapping: "image" and "video" both give "/mnt/sdcard/dcim". "file",
            // null, or any other value such as "Image" or "audio" gives "/mnt/sdcard", through the
            // empty-path check below.
            string mobilePath = null;
            if (type == "image")
            {
                mobilePath = "/mnt/sdcard/dcim";
            }
            else if (type == "video")
            {
                mobilePath = "/mnt/sdcard/dcim";
            }
            else if (type == "file")
            {
                mobilePath = "/mnt/sdcard";
            }
            if (string.IsNullOrEmpty(mobilePath))
            {
                return "/mnt/sdcard";
            }
            return mobilePath;
        }
        /// <summary>
        /// 打开目录，目前主要用在手机资源管理器中
        ///</summary>
        /// <param name="type"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool OpenResPath(string type, out string errMsg)
        {
            // errMsg comes from IsAndroidConnected when no Android phone is present.
            IAndroidMobile androidMob = IsAndroidConnected(out errMsg);

            if (androidMob == null)
            {
                return false;
            }

            // The phone's FTP service must start before the desktop explorer can open a path on
            // it; if it fails, the method returns false with a message.
            if (androidMob.startFtp() == true)
            {
                FtpTool.OpenFtpByExplorer(getMobileTypePath(type));
                errMsg = null;
                return true;
            }
            else
            {
                errMsg = "can't  mount sdcard";
                return false;
            }
        }

        /// <summary>
        /// Results arrive through onDone: from ListApps itself on success, or directly from here
        /// when there is no phone or ListApps refuses.
        /// </summary>
        public void ListMobileApps(string type, Action<bool, object> onDone)
        {
            string errMsg;
            // With no phone, m_mobile is null, so both type tests fail and onDone reports that no
            // phone is connected.
            if (!(m_mobile is IAndroidMobile || m_mobile is IIphoneMobile))
            {
                errMsg = "can't list apps with no android or iphone connected";
                onDone(false, errMsg);
                return;
            }

            bool listApps = m_mobile.ListApps(type, onDone);
            if (!listApps)
            {
                errMsg = "can't list apps with having plugins";
                onDone(false, errMsg);
                return;
            }
        }

        /// <summary>
        /// 备份ios联系人，后续可以独立出来
        /// </summary>
        /// <returns></returns>
        public Object BackupContacts()
        {
            // Throws rather than returning an error, so callers must catch
            // InvalidOperationException when no iPhone is connected.
            if (m_mobile == null)
            {
                throw new InvalidOperationException("backup contacts can't be done with null mobile connected");
            }
            else if (!(m_mobile is IIphoneMobile))
            {
                throw new InvalidOperationException("backup contacts get n oniphone connected");
            }

            // The contacts come from the address-list helper, not from m_mobile; the checks above
            // only gate the call.
            return IphoneAddressList.IphoneAddressListHelper.GetContacts();
        }
        /// <summary>
        /// 恢复联系人，后续独立出去
        /// </summary>
        /// <param name="json"></param>
        public void RestoreContacts(string json)
        {
            // Same gating as BackupContacts, with an InvalidOperationException when there is no
            // phone or it isn't an iPhone.
            if (m_mobile == null)
            {
                throw new InvalidOperationException("restore contacts can't be done with null mobile connected");
            }
            else if (!(m_mobile is IIphoneMobile))
            {
                throw new InvalidOperationException("restore contacts get n oniphone connected");
            }

            IphoneAddressList.IphoneAddressListHelper.Restore(json);
        }

        /// <summary>
        /// Chains two asynchronous steps, first listing the phone's apps and then querying the
        /// server for newer versions. onDone receives only the apps that have an update.
        /// </summary>
        public void GetUpgradableAppList(Action<bool, object> onDone)
        {
            string errMsg;

            var androidMob = IsAndroidConnected(out errMsg);
            if (androidMob == null)
            {
                onDone(false, errMsg);
                return;
            }

            // The lambda runs when ListApps reports back, which may be later or on another thread.
            // The phone checked here is captured, so the model id is read from it even if it
            // disconnects before the listing reports back.
            bool listApps = androidMob.ListApps("", (isSuccessful, data) =>
            {
                Logger.Logger.GetLogger(this).Info("isSuccessful: " + isSuccessful);
                if (!isSuccessful)
                {
                    onDone(false, data);
                    return;
                }

                // The same MODEL_ID fills both the original and target model fields of the
                // request.
                AppTransferReq req = new AppTransferReq();
                req.ORG_MODEL_ID = androidMob.PhoneInfo.mobileInfo.MODEL_ID;
                req.MODEL_ID = androidMob.PhoneInfo.mobileInfo.MODEL_ID;
                req.APP_QRY_LIST = new List<SrcAppInfo>();

                var apps = data as List<VelrinixAppInfo>;
                // Each SEQ_ID is the app's index in apps, as text, so the response maps back by
                // position: the third app is sent as "2", and a reply with SEQ_ID "2" updates
                // apps[2].
                var i = 0;
                foreach (VelrinixAppInfo item in apps)
                {
                    req.APP_QRY_LIST.Add(new SrcAppInfo()
                        {
                            SEQ_ID = (i++).ToString(),
                            APP_NAME = item.name,
                            APP_IDMARK = item.packageName
                        });
                }

                WebDataProvider.GetInstance().queryAppTranferAsync(req,
                   baseRsp =>
                   {
                       if (baseRsp is AppTransferRsp)
                       {
                           int index;
                           foreach (DstAppInfo item in ((AppTransferRsp)baseRsp).APP_INFO_LIST)
                           {
                               // Parses the server's SEQ_ID back into a list index, relying on it
                               // being one of the indices sent above.
                               index = int.Parse(item.SEQ_ID);
                               apps[index].newVersionName = item.APP_VER;
                               apps[index].templateId = item.APP_TEMPLATE_ID;
                               apps[index].newSize = item.APP_SIZE;
                           }

                           // Drops apps the server returned no version for, and apps where
                           // VersionComparer.Compare(installed, new) is zero or more. Only those
                           // with a negative comparison remain.
                           apps.RemoveAll(app => app.newVersionName == null || VersionComparer.Compare(app.versionName, app.newVersionName) >= 0);
                           onDone(true, apps);
                       }
                       else
                       {
                           // Any other response type is logged and reported as a failure, with a
                           // fixed message.
                           Logger.Logger.GetLogger(this).Info("queryAppTranferAsync errMsg: " + baseRsp.ToString());
                           onDone(false, "wrong response for queryAppTranferAsync");
                       }
                   });
            });


            // When ListApps refuses the request, onDone is called here with the failure message.
            if (!listApps)
            {
                errMsg = "can't list apps with having plugins";
                onDone(false, errMsg);
                return;
            }
        }

        /// <summary>
        /// 卸载应用，根据包名进行卸载，如果手机端有提示，会包弹出的框体输出来
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool Uninstall(string packageName, out string errMsg)
        {
            IAndroidMobile androidMob = IsAndroidConnected(out errMsg);

            if (androidMob == null)
            {
                return false;
            }

            // Returns true with a null errMsg on success; otherwise it returns false with a fixed
            // message, and the phone's own reason isn't passed on.
            if (androidMob.uninstall(packageName))
            {
                errMsg = null;
                return true;
            }
            else
            {
                errMsg = "fail to uninstall";
                return false;
            }
        }

        /// <summary>
        /// 卸载系统应用，卸载系统应用的时候，你可以获取手机的SYS_APP、DEF_APP，直系统预装目录和可卸载目录的app_name
        /// </summary>
        /// <param name="app_name"></param>
        /// <returns></returns>
        public bool UninstallSystemApp(string app_name)
        {
            // False when there is no phone or the phone is an iPhone; otherwise the phone's own
            // result.
            return m_mobile is IAndroidMobile ? ((IAndroidMobile)m_mobile).UninstallSystemApp(app_name) : false;
        }

        /// <summary>
        /// 初始化root权限管理器，返回手机是否已root
        /// </summary>
        /// <returns></returns>
        public bool InitRoot()
        {
            if (m_mobile is IAndroidMobile)
            {
                var mobile = m_mobile as IAndroidMobile;
                // The root manager is set up with this phone before IsRoot is asked, so each call
                // re-initializes it for the current phone.
                DynamicFactory.KingRootObj.Init(mobile);
                return mobile.IsRoot();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 移动应用到内置存储或SD卡
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="to"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool MoveAppTo(string packageName, string to, out string errMsg)
        {
            IAndroidMobile androidMob = IsAndroidConnected(out errMsg);

            if (androidMob == null)
            {
                return false;
            }

            // Only the exact string "sd" moves the app to the SD card; any other value, including
            // "SD", passes false.
            if (androidMob.moveApp(packageName, to.Equals("sd")))
            {
                errMsg = null;
                return true;
            }
            else
            {
                errMsg = "fail to move app";
                return false;
            }
        }

        public bool KillProcess(string pid, out string errMsg)
        {
            IAndroidMobile androidMob = IsAndroidConnected(out errMsg);

            if (androidMob == null)
            {
                return false;
            }

            // The pid text is passed to the phone unchanged.
            if (androidMob.killProcess(pid))
            {
                errMsg = null;
                return true;
            }
            else
            {
                errMsg = "fail to kill process";
                return false;
            }
        }

        /// <summary>
        /// There are three outcomes: the Android phone with a null errMsg, or null with "no android
        /// connected!" for an iPhone, or null with "no mobile connected!" when nothing is
        /// connected.
        /// </summary>
        private IAndroidMobile IsAndroidConnected(out string errMsg)
        {
            if (m_mobile != null)
            {
                var androidMob = m_mobile as IAndroidMobile;

                if (androidMob != null)
                {
                    errMsg = null;

                    return androidMob;
                }
                else
                {
                    errMsg = "no android connected!";
                    return null;
                }
            }
            else
            {
                errMsg = "no mobile connected!";
                return null;
            }
        }

        /// <summary>
        /// 打开网页，调用本地浏览器
        /// </summary>
        /// <param name="html"></param>
        public void OpenWebsiteByBrower(string html)
        {
            try
            {
                // The string goes straight to Process.Start. Any failure is logged and swallowed,
                // so callers get no signal.
                System.Diagnostics.Process.Start(new ProcessStartInfo(html));
            }
            catch (System.Exception ex)
            {

                Logger.Logger.GetLogger(this).Error("OpenWebsiteByBrower失败", ex);
            }
        }


        #region Destroy
        /// <summary>
        /// 销毁，退出程序时，必须调用此方法释放掉非托管代码
        /// </summary>
        public void Destroy()
        {
            // The task manager is destroyed only if it was ever created.
            if (m_taskman != null)
            {
                m_taskman.Destroy();
            }

            // The Android sentry is turned off before the mobile manager is destroyed. The order
            // robots started in the constructor are stopped last.
            DynaimicInterface.DynamicFactory.AndroidMobileManagerObj.SetMoibleSentry(MOBILE_SENTRY.sentryNone);
            DynaimicInterface.DynamicFactory.MobileManagerObj.destroy();

            AssistantDataProvider.OrderRobotCommand.GetInstance().Stop();
        }
        #endregion


        /// <summary>
        /// 获得手机的存储情况，主要是android
        /// </summary>
        /// <returns></returns>
        public StorageInfo RefreshStorageInfo()
        {
            // Returns null when there is no phone or the phone is an iPhone.
            if (m_mobile == null || !(m_mobile is IAndroidMobile))
            {
                return null;
            }

            var mob = (IAndroidMobile)m_mobile;
            // Both refreshes run before the sizes are copied, so the returned values reflect the
            // phone's state at this moment rather than the last cached reading.
            mob.RefreshSdInfoWithCmd();
            mob.RefreshMemoryInfoWithCmd();

            return new StorageInfo()
            {
                SdAvailableSize = mob.PhoneDes.SdAvailableSize,
                SdTotalSize = mob.PhoneDes.SdTotalSize,
                MemoryAvailableSize = mob.PhoneDes.InternalAvailableSize,
                MemoryTotalSize = mob.PhoneDes.InternalTotalSize
            };
        }


        /// <summary>
        /// 启动tcp隧道，所有关键的命令请求都会通过此tcp隧道
        /// </summary>
        public void StartTcpTunnel()
        {
            // Only an Android phone has a tunnel; otherwise an error is logged and nothing starts.
            // Success is reported later through OnTcpTunnelSuccessed.
            if (m_mobile != null && m_mobile is IAndroidMobile)
            {
                ((IAndroidMobile)m_mobile).TcpTunnel.Start(1);
            }
            else
            {
                Logger.Logger.GetLogger(this).Error("can't start tcp tunnel as the m_mobile is not android mobile");
            }
        }
        /// <summary>
        /// 重启tcp隧道，所有关键的命令请求都会通过此tcp隧道，会重新重置tcp隧道的连接
        /// </summary>
        public void ResetTcpTunnel()
        {
            // Same Android-only check as StartTcpTunnel, with an error logged for any other case.
            if (m_mobile != null && m_mobile is IAndroidMobile)
            {
                ((IAndroidMobile)m_mobile).TcpTunnel.Reset();
            }
            else
            {
                Logger.Logger.GetLogger(this).Error("can't reset tcp tunnel as the m_mobile is not android mobile");
            }
        }

        #region daemon

        public void UpdateDaemon(string package, string activity,
                                         string activity2, string server, string md5, string url, string v_code)
        {
            // Pure pass-through to the static daemon configuration; it doesn't depend on a phone
            // being connected.
            ClientUtils.DaemonConfigManager.UpdateDaemon(package, activity, activity2, server, md5, url, v_code);
        }
        public bool FetchImage(string path)
        {
            // False when there is no phone or it isn't Android; otherwise the phone's own result
            // for the given path.
            if ((m_mobile != null) && (m_mobile is IAndroidMobile))
            {
                return ((IAndroidMobile)m_mobile).FetchImage(path);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Unlike the auth events, this keeps the original sender, the Android phone, when it
        /// re-raises.
        /// </summary>
        private void OnMobileFullPhoneDesGot(object sender, EventArgs e)
        {
            if (OnFullPhoneDesGot != null)
            {
                OnFullPhoneDesGot(sender, e);
            }
        }
    }
}
