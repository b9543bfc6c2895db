/*
 * Wraps a MobileConnector and an AndroidFunction into one Mobile for an Android device. The
 * constructor resets the connector and subscribes to its success and failure events. connect
 * starts the connector; on success, connected_now stores the AndroidFunction and phone info from
 * the event and raises the base connected event, and on failure the connected flag is cleared.
 * Most operations then forward to mFunction, so they need a successful connection first, and those
 * that catch AndroidFunctionException turn it into a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Adb;
using MobileUtil2;
using AssistantDataProvider;
using Logger;

using MobileConnector;
using MobileBaseLib;
using TcpTunnelLibrary;
using Tools;

namespace MobileUtil2
{
    public class AndroidMobile : Mobile, IAndroidMobile
    {
        public const string ADB_HOST = "127.0.0.1";
        public const int ADB_PORT = 5037;

        #region Events
        /// <summary>
        /// Re-raised by OnFunctionFullPhoneDesGot whenever the attached AndroidFunction raises its
        /// own event of this name, with the function, not this object, as sender.
        /// </summary>
        public event EventHandler OnFullPhoneDesGot;
        #endregion

        #region Const Values

        #endregion

        #region Static Variables

        #endregion

        #region Member Variables

        /// <summary>
        /// Set only by setFunction, which connected_now calls on a successful connection; it is
        /// null until then, and members that use it without a check throw before that.
        /// </summary>
        private AndroidFunction mFunction;

        /// <summary>
        /// Cache for IsAbove4p0: zero means not yet parsed, and any other value is reused on later
        /// calls.
        /// </summary>
        private short mMajorSdkVersion;

        #endregion

        #region public Methods

        /// <summary>
        /// Reports the connector's ConsumedTime, or 0 when there is no connector; the private
        /// setter is empty, so assigning it does nothing.
        /// </summary>
        public long ConnectionConsumedTime
        {
            get
            {
                if (mConnector != null)
                    return mConnector.ConsumedTime;
                return 0;
            }

            private set
            {
            }
        }

        /// <summary>
        /// 安卓系统版本是否高于4.0
        /// </summary>
        public bool IsAbove4p0
        {
            get
            {
                // A nonzero cache answers at once; for example, a cached 2 returns false without
                // reading PhoneDes again.
                if (mMajorSdkVersion != 0)
                {
                    return mMajorSdkVersion >= 4;
                }

                //如果PhoneDes.OsVersion字符串的主版本号部分不是数字字符串,则mMajorSdkVersion保持为0,场合不是4平台        
                if (PhoneDes == null || !short.TryParse(PhoneDes.OsVersion.Split('.')[0], out mMajorSdkVersion))
                    return false;
               
                // TryParse writes straight into the cache, so a successful parse is remembered:
                // OsVersion "4.1.2" splits to "4", stores 4 and returns true, while "2.3" stores 2
                // and returns false.
                if (mMajorSdkVersion < 4) //2.2~2.3
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Exposes the tunnel of the attached function, or null before a connection has set one.
        /// </summary>
        public ITcpTunnel TcpTunnel
        {
            get
            {
                if (mFunction != null)
                {
                    return mFunction.TcpTunnel;
                }
                return null;
            }
        }
        /// <summary>
        /// The connector is reset before the handlers are attached; connected_now and
        /// OnConectFailed then set mFunction and the connected flag as results come in.
        /// </summary>
        public AndroidMobile(MobileConnector.MobileConnector connector)
        {
            Logger.Logger.GetLogger(this).Debug("Start Constructor AndroidMobile");
            mConnector = connector;

            mConnector.Reset();

            mConnector.ConnectSucceeded += connected_now;
            mConnector.ConnectFailed += OnConectFailed;
        }

        protected override string getType()
        {
            return "android";
        }

        /// <summary>
        /// True once the attached function has a full phone description; it reads mFunction without
        /// a check, so it needs a prior successful connection.
        /// </summary>
        public bool IsDaemonConnected
        {
            get
            {
                return mFunction.FullPhoneDescription != null;
            }
        }

        public PhoneDescription BasicPhoneDescription
        {
            get
            {
                return mFunction.BasicPhoneDescription;
            }
        }

        public PhoneDescription FullPhoneDescription
        {
            get
            {
                return mFunction.FullPhoneDescription;
            }
        }

        /// <summary>
        /// Returns the function's AvailablePhoneDescription, or null before connection; IsAbove4p0
        /// and isInstallToSdcardPossible both check for that null.
        /// </summary>
        public override PhoneDescription PhoneDes
        {
            get
            {
                if (mFunction != null)
                {
                    return mFunction.AvailablePhoneDescription;
                }
                return null;
            }
        }

        public MMMobileInfo MMMobileInfomation
        {
            get
            {
                if (mFunction != null)
                {
                    return mFunction.MMMobileInfomation;
                }
                return null;
            }
        }

        #region 桌面快捷方式操作

        /// <summary>
        /// 在输入的应用对应的桌面创建快捷方式图表
        /// </summary>
        /// <param name="packages">桌面创建快捷方式图表的应用的包名列表</param>
        /// <example>
        /// 需要添加的应用的包名列表
        /// {
        ///     "packages":[
        ///         {"package" : "com.tencent.mm.apk"},
        ///         {"package" : "com.android.mms"},
        ///         {"package":""}
        ///     ]
        /// }
        /// </example>
        /// <returns></returns>
        public override bool CreateShortCut(string packages)
        {
            // Before any connection there is no function to ask, so creation reports failure
            // instead of throwing.
            if (mFunction == null)
            {
                return false;
            }

            return mFunction.CreateShortCut(packages);
        }

        #endregion 桌面快捷方式操作

        /// <summary>
        /// mIsStarted is set only after Start returns, so an exception from Start leaves it
        /// unchanged.
        /// </summary>
        public override void connect()
        {
            //start connect phone
            mConnector.Start(null);

            mIsStarted = true;
        }


        /// <summary>
        /// Same as connect, but hands msg to the connector's Start instead of null.
        /// </summary>
        public void connect(String msg)
        {
            //start connect phone
            mConnector.Start(msg);

            mIsStarted = true;
        }


        /// <summary>
        /// Deactivates the function side first, then stops the connector; with no function yet,
        /// only the connector is stopped.
        /// </summary>
        public override void disconnect()
        {
            if (mFunction != null)
            {
                Logger.Logger.GetLogger("AssisAuxilaryInfo").Debug("Stop Deamon begin");
                mFunction.disactive();

                Logger.Logger.GetLogger("AssisAuxilaryInfo").Debug("Stop Deamon End");
            }            
            Logger.Logger.GetLogger("MobileConnector").Debug("Stop ADBConnector begin");
            mConnector.Stop();
            Logger.Logger.GetLogger("MobileConnector").Debug("Stop ADBConnector End");
        }

        /// <summary>
        /// The install, uninstall, move and kill calls below forward straight to mFunction with no
        /// null check and no exception handling, so failures surface as the function reports them.
        /// </summary>
        public override object install(String apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            //install software
            return mFunction.install(apkPath, apkInstallLocation, alwaysReinstll);
        }

        public object installByPush(String apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            //install software
            return mFunction.installByPush(apkPath, apkInstallLocation, alwaysReinstll);
        }

        public object installApkInMobile(String apkPath, long apkSize, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            //install software
            return mFunction.installApkInMobile(apkPath, apkSize, apkInstallLocation, alwaysReinstll);
        }

        public override bool uninstall(String packageName)
        {
            //uninstall software
            return mFunction.uninstall(packageName);
        }

        public bool UninstallSystemApp(String app_name)
        {
            return mFunction.UninstallSystemApp(app_name);
        }

        public bool IsRoot()
        {
            return mFunction.IsRoot();
        }

        public bool moveApp(String packageName, bool isMovingToInternal = false)
        {
            return mFunction.moveApp(packageName, isMovingToInternal);
        }

        public bool killProcess(String pid)
        {
            //kill process
            return mFunction.killProcess(pid);
        }

        /// <summary>
        /// Only AndroidFunctionException is logged and turned into false; any other exception from
        /// the function reaches the caller. The last argument to mFunction.pull is always false
        /// here.
        /// </summary>
        public override bool pull(String remotePath, String localPath)
        {
            try
            {
                mFunction.pull(remotePath, localPath, false);
            }
            catch(AndroidFunctionException ex)
            {
                Logger.Logger.GetLogger(this).Error("??{0} to {1} failed!!!", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A non-null callback is wrapped in an anonymous method so it fits the parameter type of
        /// mFunction.push; each string the function reports passes through unchanged.
        /// </summary>
        public override bool push(String localFilePath, String remotePath, FileTransCallback callback = null)
        {
            try
            {
                if (callback == null)
                {
                    mFunction.push(localFilePath, remotePath, null);
                }
                else
                {
                    mFunction.push(localFilePath, remotePath, delegate(string p) { callback(p); });
                }
            }
            catch (AndroidFunctionException ex)
            {
                Logger.Logger.GetLogger(this).Error("??{0} to {1} failed!!!", ex);
                return false;
            }

            return true;
        }


        /// <summary>
        /// For AndroidFunctionException, errorMessage is its Errno if that is a string and null
        /// otherwise; for any other exception it is empty. Every failure returns false.
        /// </summary>
        public bool push(String localFilePath, String remotePath, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                mFunction.push(localFilePath, remotePath, null);
            }
            catch (AndroidFunctionException ioEx)
            {                
                errorMessage = ioEx.Errno as string;
                Logger.Logger.GetLogger(this).Error("??{0} to {1} failed!!!", ioEx);
                return false;
            }
            catch (Exception ex)
            {
                errorMessage = string.Empty;
                Logger.Logger.GetLogger(this).Error("??大小时出现异常", ex);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same error contract as the errorMessage push overload, but it sends through
        /// mFunction.pushMedia, which takes no callback.
        /// </summary>
        public bool pushMedia(String localFilePath, String remotePath, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                mFunction.pushMedia(localFilePath, remotePath);
            }
            catch (AndroidFunctionException ioEx)
            {

                errorMessage = ioEx.Errno as string;
                Logger.Logger.GetLogger(this).Error("??{0} to {1} failed!!!", ioEx);
                return false;
            }
            catch (Exception ex)
            {
                errorMessage = string.Empty;
                Logger.Logger.GetLogger(this).Error("Push大小时出现异常", ex);
                return false;
            }

            return true;
        }

        public override bool isInstallToSdcardPossible()
        {
            if (PhoneDes == null)
                return false;

            // False when free SD space is zero or less, or when OsVersionCode is below CODE_2_2
            // (8); for example, code 7 with space free gives false, and code 8 with space free
            // gives true.
            return (PhoneDes.SdAvailableSize <= 0) ? false : (PhoneDes.OsVersionCode < AndroidInterface.CODE_2_2) ? false : true;
        }

        /// <summary>
        /// Each call attaches one more handler to the given function's OnFullPhoneDesGot; that
        /// handler re-raises this object's event.
        /// </summary>
        public void setFunction(AndroidFunction function)
        {
            mFunction = function;
            mFunction.OnFullPhoneDesGot += OnFunctionFullPhoneDesGot;
        }

        public IAndroidFunction getFunction()
        {
            return mFunction;
        }

        #region Added After ADB

       
        /// <summary>
        /// The number is sent as its ToString text; only AndroidFunctionException maps to false.
        /// </summary>
        public override bool showNumber(int number)
        {
            try
            {
                mFunction.showNumber(number.ToString());
            }
            catch (AndroidFunctionException ex)
            {
                Logger.Logger.GetLogger(this).Error("Show {0} failed!!!", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// start FTP Server
        /// </summary>
        /// <returns>is started</returns>
        public bool startFtp()
        {
            // Reports true unless the function throws AndroidFunctionException; other exceptions
            // propagate.
            try
            {
                mFunction.startFtp();
            }
            catch (AndroidFunctionException ex)
            {
                Logger.Logger.GetLogger(this).Error("Start FTP Server failed!!!", ex);
                return false;
            }

            return true;
        }
       
        /// <summary>
        /// 获得电池电量信息==ADB
        /// </summary>
        /// <returns></returns>
        public BatteryInformation getBatteryInformationWithCmd()
        {
            var vI = new BatteryInformation();
            int level;
            // Output that does not parse as an int leaves level at 0, so "85" gives Level 85,
            // while an empty or text reply gives Level 0 rather than an error.
            int.TryParse(mFunction.GetBatteryInformationWithCmd(), out level);
            vI.Level = level;
            return vI;
        }


        /// <summary>
        /// 刷新内存容量==ADB
        /// </summary>        
        public void RefreshMemoryInfoWithCmd()
        {
            long availableSize;
            long totalSize;
            // The values are written into PhoneDes, which must be non-null, so this needs a prior
            // connection.
            mFunction.GetMemoryInfoWithCmd(out availableSize, out totalSize);
            PhoneDes.InternalAvailableSize = availableSize;
            PhoneDes.InternalTotalSize = totalSize;
        }

        /// <summary>
        /// 刷新SD卡容量==ADB
        /// </summary>        
        public void RefreshSdInfoWithCmd()
        {
            long availableSize;
            long totalSize;
            // Same pattern as the memory refresh, updating the SD fields of PhoneDes instead.
            mFunction.GetSdInfoWithCmd(out availableSize, out totalSize);
            PhoneDes.SdAvailableSize = availableSize;
            PhoneDes.SdTotalSize = totalSize;
        }
        #endregion



        #endregion

        #region private Methods


        /// <summary>
        /// The function is stored before the phone info and before OnPhoneConnected, so handlers of
        /// that event already see PhoneDes and the forwarding members working.
        /// </summary>
        private void connected_now(object sender, ConnectSucceededArgs e)
        {
            setFunction(e.AndroidFunc);
            setPhoneInfo(e.PhoneInfo);

            // This is a reference comparison: phone info that is the very shared CommonAndroidInfo
            // object is treated as an unrecognised model.
            if (e.PhoneInfo == LocalDataProvider.getInstance().CommonAndroidInfo)
                OnUnknownModelFound();

            mIsPhoneConnected = true;
            OnPhoneConnected();
        }

        private void OnConectFailed(object sender, ConnectFailedArgs e)
        {
            // Clears the connected flag and passes the failure arguments on unchanged; mFunction
            // is left as it was.
            mIsPhoneConnected = false;
            OnPhoneDisconnected(e);
        }
      

        #endregion

        #region 取得用户安装应用应用的包名


        /// <summary>
        /// Returns the function's UserPackageList only when getPackagesAndAssociatedFile reports
        /// success, and null otherwise.
        /// </summary>
        public List<string> GetUserAppPackges()
        {
            if (mFunction.getPackagesAndAssociatedFile())
            {
                return mFunction.UserPackageList;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Goes through GetInstalledAppPackageJsonString, while the NoCache variant below calls the
        /// ByNoCache method instead.
        /// </summary>
        public override string GetInstalledAppPackage()
        {
            return mFunction.GetInstalledAppPackageJsonString();
        }

        public string GetInstalledAppPackageNoCache()
        {
            return mFunction.GetInstalledAppPackageJsonStringByNoCache();
        }

        public string GetInstalledAppPackageJson()
        {
            return mFunction.GetInstalledAppPackageJson();
        }


        #region SMS Send

        /// <summary>
        /// simId defaults to null and is passed on unchanged; the result is whatever SendSmsBySyn
        /// returns.
        /// </summary>
        public bool SendSms(string dst, string body, string simId = null)
        {
            return mFunction.SendSmsBySyn(dst, body, simId);
        }

        #endregion SMS Send

        #region 手机的shell操作

        public bool ExecuteShellCommand(string commandJson)
        {
            return mFunction.ExecuteShellCommand(commandJson);
        }

        public bool ExecuteShellCommand(Dictionary<string, string> command)
        {
            return mFunction.ExecuteShellCommand(command);
        }

        #endregion 手机的shell操作

        /// <summary>
        /// This func does't work. We should use connect with a parameter
        /// </summary>
        /// <param name="type"></param>
        /// <param name="onDone"></param>
        /// <returns></returns>
        public override bool ListApps(string type, Action<bool, object> onDone)
        {
            // Always logs and returns false; onDone is never invoked, so callers waiting on it get
            // no callback.
            Logger.Logger.GetLogger(this).Error("ListApps does't work!");
            return false;
        }


        public bool FetchImage(string path)
        {
            return mFunction.FetchImage(path);
        }

        /// <summary>
        /// After ms, on a pool thread, reads the app list the agent keeps in its sync folder
        /// (app_size.xml) and hands the apps to get_apps_delegate: null when there is none.
        /// </summary>
        public override void prepare_apps(DelegateGetApps get_apps_delegate, int ms)
        {
            // The delegate is kept in a field and read only when the worker runs, so a second call
            // within ms replaces the delegate that the first worker then calls.
            _get_apps_delegate = get_apps_delegate;
            ThreadPool.QueueUserWorkItem(delegate
            {
                // The wait happens on the pool thread, so prepare_apps itself returns at once.
                Thread.Sleep(ms);
                MobileApp[] apps = null;
                // A fresh temp file receives the pulled XML and is deleted whether or not the pull
                // succeeded; apps stays null when the pull fails or parse_with_dom returns null.
                string local = Path.GetTempFileName();
                if (pull(AndroidInterface.SYNC_PATH + "app_size.xml", local))
                {
                    apps = MobileApp.parse_with_dom(local);
                }
                File.Delete(local);
                _get_apps_delegate(apps);
            });
        }

        /// <summary>
        /// Forwards the function's sender and arguments unchanged, but only when anyone is
        /// subscribed.
        /// </summary>
        private void OnFunctionFullPhoneDesGot(object sender, EventArgs e)
        {
            if (OnFullPhoneDesGot != null)
                OnFullPhoneDesGot(sender, e);
        }


    }
}
