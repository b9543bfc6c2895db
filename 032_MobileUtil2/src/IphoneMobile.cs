using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Adb;
using IDBTool.BaseXYSdk.CallbackInfos;
using IphoneMobileCore;
using MobileBaseLib;
using MobileConnector;
using Newtonsoft.Json;
using Tools;

namespace MobileUtil2
{
    /// <summary>
    /// An iPhone: it becomes usable once its IphoneMobileConnector reports it connected, and then
    /// does its work through the SDK that found it (iphone.XYSdk, with the phone's connection id).
    /// The SDK's authorisation of the phone comes through the connector.
    /// </summary>
    public class IphoneMobile : Mobile, IIphoneMobile
    {
        private IphoneMobileConnector mIphoneConnector;

        private iPhoneForXYSdk mIphone;

        public IphoneMobile(IphoneMobileConnector connector)
        {
            mConnector = connector;
            mIphoneConnector = connector;

            mConnector.Reset();

            mConnector.ConnectSucceeded += OnConnectSucceeded;
            mConnector.ConnectFailed += OnConnectFailed;
        }

        public string UDID
        {
            get { return mIphone == null ? null : mIphone.DeviceId; }
        }

        public bool IsAuth { get; private set; }

        /// <summary>The SDK's connection id of this iPhone (null before it connects).</summary>
        internal string DeviceConnectId
        {
            get { return mIphone == null ? null : mIphone.DeviceConnectId; }
        }

        protected override string getType()
        {
            return "Iphone";
        }

        public override void connect()
        {
            mIphoneConnector.MobileAuthorizing += OnAuthorizing;
            mIphoneConnector.MobileAuthSucceeded += OnAuthSucceeded;
            mIphoneConnector.MobileAuthFailed += OnAuthFailed;
            mConnector.Start(null);
            mIsStarted = true;
        }

        public override void disconnect()
        {
            mIphoneConnector.MobileAuthorizing -= OnAuthorizing;
            mIphoneConnector.MobileAuthSucceeded -= OnAuthSucceeded;
            mIphoneConnector.MobileAuthFailed -= OnAuthFailed;
            mConnector.Stop();
        }

        /// <summary>Installs an .ipa from this computer: AdbErrno.OK, else the SDK's error text.</summary>
        public override object install(string apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            string error = mIphone.XYSdk.InstallApp(mIphone.DeviceConnectId, apkPath);
            return error == null ? (object)AdbErrno.OK : error;
        }

        public override bool uninstall(string packageName)
        {
            return mIphone.XYSdk.UninstallApp(mIphone.DeviceConnectId, packageName);
        }

        /// <summary>An iPhone has no SD card.</summary>
        public override bool isInstallToSdcardPossible()
        {
            return false;
        }

        /// <summary>The SDK moves no files but apps.</summary>
        public override bool pull(string remotePath, string localPath)
        {
            return false;
        }

        public override bool push(string localFilePath, string remotePath, FileTransCallback callback = null)
        {
            return false;
        }

        /// <summary>Shown by the Android agent only.</summary>
        public override bool showNumber(int number)
        {
            return false;
        }

        /// <summary>The installed apps' bundle ids as JSON (InstalledApp).</summary>
        public override string GetInstalledAppPackage()
        {
            InstalledApp apps = new InstalledApp { Apps = new List<InstalledAppPackage>() };
            foreach (XYSdkAppInfo app in GetApps())
            {
                apps.Apps.Add(new InstalledAppPackage { PakcageName = app.AppBundleId });
            }
            return JsonConvert.SerializeObject(apps);
        }

        public void GetPackagesName(GetAppsInstalledPackageJsonCallback callback)
        {
            callback(GetInstalledAppPackage());
        }

        /// <summary>The battery level the phone had when it connected; null before.</summary>
        public BatteryInformation GetBatteryInfo()
        {
            int level;
            if (mIphone == null || !int.TryParse(mIphone.ConnectInfo.DeviceBattery, out level))
            {
                return null;
            }
            return new BatteryInformation { Level = level };
        }

        /// <summary>On a pool thread, hands onDone the installed apps (List of VelrinixAppInfo).</summary>
        public override bool ListApps(string type, Action<bool, object> onDone)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                onDone(true, GetApps().Select(app => new VelrinixAppInfo
                {
                    name = app.AppName,
                    packageName = app.AppBundleId,
                    versionName = app.AppBundleShortVersion,
                    appleBundleVersion = app.AppBundleVersion,
                    appleBundleShortVersion = app.AppBundleShortVersion
                }).ToList());
            });
            return true;
        }

        /// <summary>After ms, on a pool thread, hands get_apps_delegate the installed (user) apps.</summary>
        public override void prepare_apps(DelegateGetApps get_apps_delegate, int ms)
        {
            _get_apps_delegate = get_apps_delegate;
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(ms);
                _get_apps_delegate(GetApps().Select(app => new MobileApp
                {
                    apkName = app.AppName,
                    apkPackageName = app.AppBundleId,
                    apkVersion = app.AppBundleShortVersion,
                    apkType = "2"
                }).ToArray());
            });
        }

        private List<XYSdkAppInfo> GetApps()
        {
            return mIphone.XYSdk.GetAppList(mIphone.DeviceConnectId);
        }

        /// <summary>The iPhone is attached before its description is set and the phone reported.</summary>
        private void OnConnectSucceeded(object sender, ConnectSucceededArgs e)
        {
            mIphone = mIphoneConnector.Iphone;
            PhoneDes = e.MobileInfo;
            setPhoneInfo(e.PhoneInfo);
            OnPhoneConnected();
        }

        private void OnConnectFailed(object sender, ConnectFailedArgs e)
        {
            mIsPhoneConnected = false;
            OnPhoneDisconnected(e);
        }

        private void OnAuthorizing(object sender, EventArgs e)
        {
            OnMobileAuthorizing();
        }

        private void OnAuthSucceeded(object sender, EventArgs e)
        {
            IsAuth = true;
            OnMobileAuthSucceeded();
        }

        private void OnAuthFailed(object sender, EventArgs e)
        {
            IsAuth = false;
            OnMobileAuthFailed();
        }
    }
}
