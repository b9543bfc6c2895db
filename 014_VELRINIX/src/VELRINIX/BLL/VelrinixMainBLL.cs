/*
 * Connects the client's device layer to an embedded HTML/JS page. Init runs only when one
 * AppStrings switch is on. It takes the shared VelrinixClient, hooks its connect, disconnect,
 * display and authorization events, writes default save paths into its setting, sets a 500 ms
 * picture timer and opens a key-value cache database. The upload, silent-install and task managers
 * all come from velrinixClient, so their initializers need Init to have run first with the switch
 * on. Most handlers fill a string dictionary, turn it into JSON with BuildResultJson and pass it
 * to CallJsOfSetInfo, and AppStrings.IsEnabled checks decide which of them do anything.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using FileManager;
using Logger;
using Tools;
using ClientUtils;
using System.Runtime.InteropServices;
using UserLogin;
using System.Text;
using System.Configuration;
using ClientUtils.CustomAppUtils;
using Tools.KeyValueDbUtils;
using MobileBaseLib;
using DynaimicInterface.SolidTaskUtils;
using DynaimicInterface.SilentUtils;
using Newtonsoft.Json;
using NewAndroidConnectionGui;
using IphoneComponent;
using AppConfig;

namespace VELRINIX.BLL
{
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// 版本信息
        /// </summary>
        protected VersionInfo mVersionInfo;

        /// <summary>
        /// Assigned only in Init. InitFileUploadManager, InitSilentManager and InitTaskManager use
        /// it without a null check, so each of them throws NullReferenceException if Init skipped
        /// its body.
        /// </summary>
        private WelraLix.VelrinixClient velrinixClient;
        /// <summary>
        /// fbs客户端安装目录
        /// </summary>
        protected DirectoryInfo mDirinfo;

        /// <summary>
        /// app管理器
        /// </summary>
        private DynaimicInterface.SolidTaskUtils.ITaskManager taskManager;

        /// <summary>
        /// 固件管理器
        /// </summary>
        /// 
        private ISilentManager silentManager;

        /// <summary>
        /// 文件上传管理器
        /// </summary>
        private FileManager.FileUploadManager mUploader;
        
        #region 定时器相关

        /// <summary>
        /// 截屏序列的定时器
        /// </summary>
        private System.Windows.Forms.Timer pictureTimer;

        #endregion

        #region 截屏相关

        private string deviceSerial;

        /// <summary>
        /// 截屏序列的锁
        /// </summary>
        private object syncLock;

        /// <summary>
        /// app默认保存路径
        /// </summary>
        private readonly string defaultAppSavePath;
        /// <summary>
        /// 固件默认保存路径
        /// </summary>
        private readonly string defaultFirmwareSavePath;

        private string basePath = "";
        /// <summary>
        /// 手机的20张连续截图，按名字保存
        /// </summary>
        protected abstract string getMobilePictureUrl();
        /// <summary>
        /// Abstract, like getMobilePictureUrl, so each concrete subclass must give the folder used
        /// by the screenshot sequence.
        /// </summary>
        protected abstract string getMobilePictureSavePath();

        #endregion
         
        UserLogin.LoginInfo loginInfo;

        private bool isSessionActive;
        /// <summary>
        /// 定制app的管理器
        /// </summary>
        private CustomAppManager customAppManager;
        private string customAppDirectory;

        private KeyValueDbManager keyValueDb;
        /// <summary>
        /// 是否强制更新
        /// </summary>
        public bool mIsForcedUpdates;
        /// <summary>
        /// Opened in Init on a file that sits beside the web config file. It stays null whenever
        /// Init's switch is off.
        /// </summary>
        private KeyValueDbManager2 onlinePageCacheDb;

        private String phoneNumber;
        private VELRINIX.IBrowserContext browserContext;

        private object downloadLock;
        private bool isDownloading;
        private bool handlersAttached;
        private bool installQueued;
        private object installLock;
        private object itunesLock;
        private object downloadState;
        private System.Windows.Forms.Form mainForm;
        private bool isMobileConnected;
        private Timing.DelayedAction hostChannel;
        private WelraLix.RomDownloadManager romDownloadManager;
        private Tools.ICommonDb commonDb;
        private Tools.ICommonDb mobileRecoverDb;
        private UiResource.ThemeResourcePackage themePackage;
        private UiResource.UiResourcePackage uiPackage;
        private FileManager.FileDownload fileDownload;
        private FileManager.FileDownload mobileFileDownloader;
        private TcpListener tcpListener;
        private Thread listenerThread;
        private Dictionary<int, TcpClient> tcpClients;
        private int listenPort;
        private static byte[] desKey;

        /// <summary>
        /// Plain pass-through with no checks, so a null value is stored as it is and later readers
        /// must handle it.
        /// </summary>
        public VELRINIX.IBrowserContext BrowserContext
        {
            get 
            {
                return browserContext;
            }
            set
            {
                browserContext = value;
            }
        }
        /// <summary>
        /// 初始化本类
        /// </summary>
        protected void Init(BeginHttpGetHandler BeginHttpGet)
        {
            // Everything in Init depends on this switch; when it is off, velrinixClient, the picture
            // timer handlers and onlinePageCacheDb are never set up, and later calls that use
            // velrinixClient will find it null.
            if (AppStrings.IsEnabled(36))
            {
                // Uses "=", not "+=", so this replaces any handler already set on the wizard
                // singleton and JS calls from the wizard reach only InvokeCallback.
                NewAndroidConnectionGui.HtmlConnectionWizard.GetInstance().CallJSMethedHandler = InvokeCallback;
                // mVersionInfo must already be set here, or this line throws. Both a null
                // ClientType and an empty one give false.
                if(!string.IsNullOrEmpty(mVersionInfo.ClientType))
                {
                    ResourceFileHelper.IsClientTypeExist = true;
                }
                else
                {
                    ResourceFileHelper.IsClientTypeExist = false;
                }
                // velrinixClient is created before the handlers are attached, and the save paths are
                // pushed into its setting right after, so the task manager reads them later from
                // VelrinixSetting.
                velrinixClient = WelraLix.VelrinixClient.GetInstance(BeginHttpGet, mVersionInfo, true);
                velrinixClient.OnMobileAdd += new WelraLix.VelrinixClient.MobileStatusChangeEventHandler(OnMobileConnected);
                velrinixClient.OnMobileRemove += new WelraLix.VelrinixClient.MobileStatusChangeEventHandler(OnMobileDisconnected);
                // The full phone description event shares the display-change handler, so both end
                // in the same parameterless JS call.
                velrinixClient.OnFullPhoneDesGot += new EventHandler(OnDisplaySettingsChanged2);
                velrinixClient.MobileAuthorizing += new EventHandler(OnMobileAuthorizing);
                velrinixClient.MobileAuthSucceeded += new EventHandler(OnMobileAuthSucceeded);
                velrinixClient.MobileAuthFailed += new EventHandler(OnMobileAuthFailed);

                var setting = velrinixClient.GetVelrinixSetting();
                setting.SetAppSavePath(defaultAppSavePath);
                setting.SetFirmwareSavePath(defaultFirmwareSavePath);

                // This is a WinForms timer, so Tick runs on the thread that owns the message loop.
                // pictureTimer must be built before Init calls this line, or it throws. Init sets
                // the interval (500 ms, two ticks a second) but never starts the timer.
                pictureTimer.Tick += new System.EventHandler(OnPictureRefreshRequested);
                pictureTimer.Interval = 500;
                velrinixClient.TcpTunnelSuccessed += new EventHandler<MobileBaseLib.SuccessEventArgs>(OnConnectionSuccess);

                // The cache file goes in the folder of the web config file. If the config path has
                // no directory part, GetDirectoryName returns an empty string and Path.Combine
                // gives a bare file name, which resolves against the current directory.
                string configDir = Path.GetDirectoryName(InnerCommon.WebConfigFilePath);
                string dbPath = Path.Combine(configDir, AppStrings.GetString(2432));

                //然后初始化key-value数据库的kv
                onlinePageCacheDb = new KeyValueDbManager2(dbPath, null, true);
            }
        }

        

        /// <summary>
        /// 手机授权中
        /// </summary>
        private void OnMobileAuthorizing(object sender, EventArgs e)
        {
            // Dictionary.Add throws ArgumentException if two keys resolve to the same string, so
            // the keys from the two GetString calls must differ.
            Dictionary<String, string> data = new System.Collections.Generic.Dictionary<String, string>();
            //param1 参考events上参数param1，作为判断版本用
            data.Add(AppStrings.GetString(2460), AppStrings.GetString(2502));
            //param2 版本号
            data.Add(AppStrings.GetString(2528), AppStrings.GetString(2546));
            String events = BuildResultJson(true, data);
            // The JSON text is the only element of the argument array for the page call.
            Object[] param = { events };
            CallJsOfSetInfo(AppStrings.GetString(2556), param);
        }

        /// <summary>
        /// 手机授权成功
        /// </summary>
        private void OnMobileAuthSucceeded(object sender, EventArgs e)
        {
            Dictionary<String, string> data = new System.Collections.Generic.Dictionary<String, string>();
            //param1 参考events上参数param1，作为判断版本用
            data.Add(AppStrings.GetString(2632), AppStrings.GetString(2674));
            //param2 版本号
            data.Add(AppStrings.GetString(2706), AppStrings.GetString(2724));
            String events = BuildResultJson(true, data);
            Object[] param = { events };
            CallJsOfSetInfo(AppStrings.GetString(2734), param);
        }

        /// <summary>
        /// 手机授权失败
        /// </summary>
        private void OnMobileAuthFailed(object sender, EventArgs e)
        {
            Dictionary<String, string> data = new System.Collections.Generic.Dictionary<String, string>();
            // param1 参考events上参数param1，作为判断版本用
            data.Add(AppStrings.GetString(2810), AppStrings.GetString(2852));
            // param2 版本号
            data.Add(AppStrings.GetString(2888), AppStrings.GetString(2906));
            // The success flag passed to BuildResultJson is true here as in the other two
            // handlers. The page tells failure from success only by the keys, the values and the
            // JS method name.
            String events = BuildResultJson(true, data);
            Object[] param = { events };
            CallJsOfSetInfo(AppStrings.GetString(2916), param);
        }
        /// <summary>
        /// 设置Flag的默认信息
        /// </summary>
        private void StartCountlySession()
        {
            // AppVersion is set before any session starts, so a started session reports this
            // version. For client modes other than the two tested below, no session is started,
            // though AppVersion is still set.
            CountlySDK.Countly.AppVersion = mVersionInfo.Version;
            if(ClientTypeMode.ClientTypeMode656 == mVersionInfo.ClientTypeMode)
            {
                CountlySDK.Countly.StartSession();
            }
            else if(ClientTypeMode.ClientTypePhoneRepair == mVersionInfo.ClientTypeMode)
            {
                // Both arguments come from appSettings. ConfigurationManager.AppSettings returns
                // null for a missing key, and that null is passed straight to StartSession.
                CountlySDK.Countly.StartSession(ConfigurationManager.AppSettings[AppStrings.GetString(2992)],ConfigurationManager.AppSettings[AppStrings.GetString(3032)]);
            }
        }

        private void ReportClientInfo()
        {
            // The mode is sent as its numeric value in text. For example, an enum member whose
            // value is 3 becomes "3".
            string clientTypeMode = ((int)mVersionInfo.ClientTypeMode).ToString();
            
            SystemUtils.GetInstance().SetClientInfo(AppStrings.GetString(3076),
                mVersionInfo.ClientType,
                clientTypeMode,
                mVersionInfo.Version,
                mVersionInfo.VersionCode);
        }
        /// <summary>
        /// 初始化卸载信息
        /// </summary>
        private void SubscribeUninstallEvents()
        {
            // Links the three Uninstaller events to this class's status, failure and finish
            // handlers. Each call adds the handlers again.
            Uninstaller.GetInstance().Uninstalling += OnUninstallStatusChanged;
            Uninstaller.GetInstance().UninstallFailed += OnUninstallTaskReported;
            Uninstaller.GetInstance().UninstallSuccess += OnUninstallTaskFinished;
        }

        /// <summary>
        /// 初始化手机上传
        /// </summary>
        private void InitFileUploadManager()
        {
            // The upload manager comes from velrinixClient, so this must run after Init has created it.
            mUploader = velrinixClient.GetFileUploadManager();
        }
        /// <summary>
        /// 初始化ROM下载管理器
        /// </summary>
        private void InitRomDownloadManager()
        {
            // A new manager is made on each call. Its progress event delivers a whole list of
            // downloads at a time to ReportRomDownloads.
            romDownloadManager = new WelraLix.RomDownloadManager();
            romDownloadManager.RomDownloadProgress += new System.Action<List<WelraLix.RomDownloadInfo>>(ReportRomDownloads);
        }
        /// <summary>
        /// 初始化静默安装模块
        /// </summary>
        private void InitSilentManager()
        {
            // A named semaphore is shared across processes. It is created with count 0 and
            // released once the silent manager is set up, which signals other processes that open
            // the same name. The constructor attaches to an existing semaphore of that name if
            // there is one, and Release throws SemaphoreFullException if the count is already 1.
            Semaphore semaphore = new Semaphore(0, 1, AppStrings.GetString(3106));
            silentManager = velrinixClient.GetSilentManager();
            // The silent manager must be initialized with the client type mode before Release
            // signals that it is ready.
            silentManager.Init(mVersionInfo.ClientTypeMode); 
            semaphore.Release();
        } 

        /// <summary>
        /// 初始化后台管理器
        /// </summary>
        private void InitTaskManager()
        {
            // When this switch is on, the method returns at once. taskManager then stays null and
            // none of the download, install or push handlers below are attached.
            if (AppStrings.IsEnabled(40))
            {
                return;
            }

            // This uses the same named-semaphore pattern as InitSilentManager. Release comes only
            // after Init and LoadHistoryTask, so waiters see a manager with its history loaded.
            Semaphore semaphore = new Semaphore(0, 1, AppStrings.GetString(3136));
            taskManager = velrinixClient.GetTaskManager();
            // SavePath is set before Init, so both Init and LoadHistoryTask already run with the
            // save path in place.
            taskManager.SavePath = WelraLix.VelrinixSetting.GetInstance().AppSavePath;
            taskManager.Init(mVersionInfo.ClientTypeMode, InnerCommon.TaskInfoConfigFilePath); 
            taskManager.LoadHistoryTask();
            semaphore.Release();
            // A second named semaphore, named after the runtime type, is created and released at
            // once. For a subclass named Foo, processes waiting on "Foo" are signalled.
            new Semaphore(0, 1, GetType().Name).Release();

            // The handlers are attached after LoadHistoryTask, so events raised while the history
            // loads do not reach them.
            taskManager.DownloadSucceeded += new EventHandler<Tools.TaskArgs>(OnTaskCompleted);
            taskManager.DownloadFailed += new EventHandler<Tools.TaskArgs>(OnTaskFinished);
            taskManager.DownloadPaused += new EventHandler<Tools.TaskArgs>(OnTaskProgressChanged);
            taskManager.DownloadWaiting += new EventHandler<Tools.TaskArgs>(OnTaskAdded);
            // Unlike its neighbours, Downloading carries TasksArgs, which holds several tasks per
            // event.
            taskManager.Downloading += new EventHandler<Tools.TasksArgs>(OnTasksProgressUpdated);

            taskManager.InstallWaiting += new EventHandler<Tools.TaskArgs>(ReportTaskQueued);
            taskManager.Installing += new EventHandler<Tools.TaskArgs>(ReportInstallProgress);
            taskManager.InstallSucceeded += new EventHandler<Tools.TaskArgs>(ReportTaskDownloaded);
            taskManager.InstallFailed += new EventHandler<Tools.TaskArgs>(ReportTaskFailed);
            taskManager.InstallPaused += new EventHandler<Tools.TaskArgs>(ReportTaskCancelled);

            taskManager.PushWaiting += new EventHandler<Tools.TaskArgs>(OnPushTaskReport);
            taskManager.Pushing += new EventHandler<Tools.TaskArgs>(OnPushProgress);
            taskManager.PushSucceeded += new EventHandler<Tools.TaskArgs>(OnPushTaskStatus);
            taskManager.PushFailed += new EventHandler<Tools.TaskArgs>(ReportTaskPushStatus);

            // UpdateCustomPhoneNumber runs whenever the task manager is about to stop an
            // installer.
            taskManager.BeforeStopInstaller += new EventHandler(UpdateCustomPhoneNumber);

            taskManager.CheckOldAppResult += new EventHandler<Tools.CheckOldAppResultEventArgs>(OnCheckOldAppResult);
            //对于安装过程中的一些通知，Native插入XY订单号

            UserLogin.LoginInfo loginInfo = UserLogin.LoginManager.GetInstance().GetLoginInfo();
            // The local loginInfo above hides the field of the same name, so the field is not
            // changed here. The order channel is set only when both the login info and its user
            // info exist; otherwise XY_OrderChannel keeps whatever value the task manager already
            // has.
            if (null != loginInfo && null != loginInfo.UserInfo && null != taskManager)
            {
                string orderChannel;
                // The channel is a chain of fixed parts and values. With operuserid "u1" and
                // staffId "s2" it reads P1+"u1"+P2+"s2"+P4+versionId+P5+version, where each P is a
                // GetString result.
                orderChannel = AppStrings.GetString(3162)+ loginInfo.UserInfo.operuserid;
                // The staff segment is used only when StaffInfo exists and staffId is not empty.
                // Otherwise a fixed string takes its place.
                if (null != loginInfo.StaffInfo && !String.IsNullOrEmpty(loginInfo.StaffInfo.staffId))
                {
                    orderChannel += AppStrings.GetString(3180) + loginInfo.StaffInfo.staffId;
                }
                else
                {
                    orderChannel += AppStrings.GetString(3186);
                }
                orderChannel += AppStrings.GetString(3192) + mVersionInfo.ClientVersionId + AppStrings.GetString(3198) + mVersionInfo.Version;
                taskManager.XY_OrderChannel = orderChannel;
            }
        }

        /// <summary>
        /// 在后台线程中订阅屏幕设置事件
        /// </summary>
        private void RunInBackground()
        {
            // SubscribeDisplayEvents runs on a thread-pool thread, so this method returns before
            // the subscription may have happened.
            ThreadPool.QueueUserWorkItem(new WaitCallback(SubscribeDisplayEvents));
        }

        /// <summary>
        /// 取消屏幕设置变化的监听
        /// </summary>
        private void UnsubscribeDisplayEvents()
        {
            // Only ExternalException and InvalidOperationException are caught and logged. Any
            // other exception reaches the caller.
            try
            { 
                // Removing a handler that was never added has no effect, so this may be called
                // even if the background subscription has not run.
                SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged2;
            }
            catch (ExternalException ex)
            {
                Logger.Logger.GetLogger(this).Error(AppStrings.GetString(3204), ex);
                return;
            }
            catch (InvalidOperationException ex)
            {
                Logger.Logger.GetLogger(this).Error(AppStrings.GetString(3242), ex);
                return;
            }
        }

        /// <summary>
        /// 屏幕分辨率改变了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDisplaySettingsChanged2(object sender, EventArgs e)
        {
           // Passes null rather than an argument array. This handler also serves the client's
           // full-phone-description event.
           CallJsOfSetInfo(AppStrings.GetString(3280), null);
        }


        /// <summary>
        /// 刷机驱动下载提示（sam驱动）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIphoneComponentDownloadInfo(object sender, IphoneComponent.DownloadIphoneComponentArgs e)
        {
            // This handler and the two install handlers below run their body when the switch is
            // on. The progress and report handlers do the opposite and return when their switch is
            // on.
            if (AppStrings.IsEnabled(44))
            {
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(3350));
                string data = string.Empty;
                Dictionary<String, string> param = new System.Collections.Generic.Dictionary<String, string>();
                // 操作名称
                param.Add(AppStrings.GetString(3432), AppStrings.GetString(3444));
                // Only DownloadSucc takes the first branch. Every other result value takes the
                // else branch.
                if (e.DownloadIphoneDriverResult == IphoneComponent.DownloadIphoneDriverResult.DownloadSucc)
                {
                    //是否成功操作
                    param.Add(AppStrings.GetString(3454), AppStrings.GetString(3470));
                    //操作结果
                    param.Add(AppStrings.GetString(3476), AppStrings.GetString(3498));
                    //失败原因
                    param.Add(AppStrings.GetString(3510), AppStrings.GetString(3538));
                }
                else
                {
                    //是否成功操作
                    param.Add(AppStrings.GetString(3550), AppStrings.GetString(3566));
                    //操作结果
                    param.Add(AppStrings.GetString(3572), AppStrings.GetString(3594));
                    //失败原因
                    param.Add(AppStrings.GetString(3606), AppStrings.GetString(3634));
                }
                data = BuildResultJson(true, param);
                object[] oParam = { data };
                CallJsOfSetInfo(AppStrings.GetString(3642), oParam);
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(3740));
            }
        }

        /// <summary>
        /// 刷机驱动下载提示（sam驱动）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIphoneComponentDownloadProgress(object sender, DownloadIphoneComponentArgs e)
        {
            if (AppStrings.IsEnabled(48))
            {
                return;
            }
            // Progress events are logged at Debug level, while the result handlers log at Info.
            Logger.Logger.GetLogger(this).Debug(AppStrings.GetString(3818));
            string data = string.Empty;
            Dictionary<String, string> param = new System.Collections.Generic.Dictionary<String, string>();
            //操作名称
            param.Add(AppStrings.GetString(3900), AppStrings.GetString(3912));
            //类型
            param.Add(AppStrings.GetString(3922), AppStrings.GetString(3938));
            //对象
            param.Add(AppStrings.GetString(3944), AppStrings.GetString(3966));
            //情况
            param.Add(AppStrings.GetString(3978), e.Progress + AppStrings.GetString(4006));
            // The progress value was joined to a fixed suffix when added above. For example,
            // Progress 42 gives "42" followed by that suffix.
            data = BuildResultJson(true, param);
            object[] oParam = { data };
            CallJsOfSetInfo(AppStrings.GetString(4012), oParam);
            Logger.Logger.GetLogger(this).Debug(AppStrings.GetString(4110));
        }

        /// <summary>
        /// 刷机驱动下载提示（sam驱动）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIphoneComponentDownloadReport(object sender, DownloadIphoneComponentArgs e)
        {
            // This handler never reads e. When it runs, it always sends the same fixed payload.
            if (AppStrings.IsEnabled(52))
            {
                return;
            }

            Logger.Logger.GetLogger(this).Info(AppStrings.GetString(4188));
            string data = string.Empty;
            Dictionary<String, string> param = new System.Collections.Generic.Dictionary<String, string>();
            //操作名称
            param.Add(AppStrings.GetString(4264), AppStrings.GetString(4276));
            //是否成功操作
            param.Add(AppStrings.GetString(4286), AppStrings.GetString(4302));
            //操作结果
            param.Add(AppStrings.GetString(4308), AppStrings.GetString(4330));
            //失败原因
            param.Add(AppStrings.GetString(4342), AppStrings.GetString(4370));
            data = BuildResultJson(true, param);
            object[] oParam = { data };
            CallJsOfSetInfo(AppStrings.GetString(4378), oParam);
            Logger.Logger.GetLogger(this).Info(AppStrings.GetString(4476));
        }

        /// <summary>
        /// 安装驱动提示（sam驱动）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIphoneDriverInstallResult(object sender, InstallingIphoneDriverArgs e)
        {
            if (AppStrings.IsEnabled(56))
            {
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(4548));
                string data = string.Empty;
                Dictionary<String, string> param = new System.Collections.Generic.Dictionary<String, string>();
                // 操作名称
                param.Add(AppStrings.GetString(4618), AppStrings.GetString(4630));
                // Only InstallIphoneDriverSucc counts as success. Both branches send an empty
                // failure reason.
                if (e.InstallingPhoneDriverResult == IphoneComponent.InstallingIphoneDriverResult.InstallIphoneDriverSucc)
                {
                    // 是否成功操作
                    param.Add(AppStrings.GetString(4640), AppStrings.GetString(4656));
                    //操作结果
                    param.Add(AppStrings.GetString(4662), AppStrings.GetString(4684));
                    //失败原因
                    param.Add(AppStrings.GetString(4696), "");
                }
                else
                {
                    // 是否成功操作
                    param.Add(AppStrings.GetString(4724), AppStrings.GetString(4740));
                    //操作结果
                    param.Add(AppStrings.GetString(4746), AppStrings.GetString(4768));
                    //失败原因
                    param.Add(AppStrings.GetString(4780), "");
                }
                data = BuildResultJson(true, param);
                object[] oParam = { data };
                CallJsOfSetInfo(AppStrings.GetString(4808), oParam);
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(4906));
            }
        }

        /// <summary>
        /// 安装驱动提示（sam驱动）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIphoneDriverInstallNotice(object sender, InstallingIphoneDriverArgs e)
        {
            // Like the report handler, this one ignores e and sends a fixed payload. Unlike the
            // report handler, it runs only when its switch is on.
            if (AppStrings.IsEnabled(60))
            {
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(4972));
                string data = string.Empty;
                Dictionary<String, string> param = new System.Collections.Generic.Dictionary<String, string>();
                //操作名称
                param.Add(AppStrings.GetString(5046), AppStrings.GetString(5058));
                //是否成功操作
                param.Add(AppStrings.GetString(5068), AppStrings.GetString(5084));
                //操作结果
                param.Add(AppStrings.GetString(5090), AppStrings.GetString(5112));
                //失败原因
                param.Add(AppStrings.GetString(5124), "");
                // The success flag is true and the failure reason is empty whatever the real
                // outcome is. The page can tell outcomes apart only by the values and the JS
                // method name.
                data = BuildResultJson(true, param);
                object[] oParam = { data };
                CallJsOfSetInfo(AppStrings.GetString(5152), oParam);
                Logger.Logger.GetLogger(this).Info(AppStrings.GetString(5250));
            }
        }
    }
}
