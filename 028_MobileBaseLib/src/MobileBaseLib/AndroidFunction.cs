using System;
using System.Collections.Generic;
using System.IO;
using Adb;
using MessagePortLib;
using MobileUtil2;
using Newtonsoft.Json;
using TcpTunnelLibrary;
using Tools;

namespace MobileBaseLib
{
    /// <summary>
    /// What one Android phone can do: adb commands for its serial (AdbClientCore), requests to its
    /// agent (broadcast messages) and the TCP tunnel to the agent. AndroidMobile forwards its work
    /// here. Methods that report a failure by exception throw AndroidFunctionException.
    /// </summary>
    public class AndroidFunction : IAndroidFunction
    {
        /// <summary>The agent writes the phone's full description here, as JSON.</summary>
        private const string PHONE_DES_REMOTE_PATH = AndroidInterface.SYNC_PATH + AndroidFunctionInfo.PHONE_DES_FILE_NAME;
        private const string SCREEN_REMOTE_PATH = AndroidInterface.SYNC_PATH + "screen.png";
        /// <summary>Apps installed by the user live under /data; the system's under /system.</summary>
        private const string USER_APP_DIR = "/data/";
        private const string KEY_DATA = "data";

        private AdbClient mClient;
        private AdbClientCore mCore;
        private MessageSender mSender;
        private TcpTunnel mTcpTunnel;
        private string mTarget;
        private PhoneDescription mBasicPhoneDes;
        private PhoneDescription mFullPhoneDes;
        private string mInstalledJson;

        /// <summary>Raised when the agent's full description of the phone has been read.</summary>
        public event EventHandler OnFullPhoneDesGot;

        public AndroidFunction(AdbDevice device, string broadcastTarget)
        {
            mTarget = broadcastTarget;
            mClient = new AdbClient(device.SerialNumber);
            mCore = new AdbClientCore(mClient);
            mSender = new MessageSender(mClient, broadcastTarget);
            mTcpTunnel = new TcpTunnel(mClient);
            mTcpTunnel.Init(new AndroidDaemonConfig2 { Server = broadcastTarget, Package = AndroidDaemonConfig.GetPackage() });
        }

        public ITcpTunnel TcpTunnel
        {
            get { return mTcpTunnel; }
        }

        /// <summary>What adb reads of the phone (properties, IMEI), before the agent answers.</summary>
        public PhoneDescription BasicPhoneDescription
        {
            get { return mBasicPhoneDes; }
        }

        public PhoneDescription FullPhoneDescription
        {
            get { return mFullPhoneDes; }
        }

        public PhoneDescription AvailablePhoneDescription
        {
            get { return mFullPhoneDes ?? mBasicPhoneDes; }
        }

        public MMMobileInfo MMMobileInfomation
        {
            get
            {
                PhoneDescription des = AvailablePhoneDescription;
                return des == null ? null : new MMMobileInfo { MobileBrand = des.VendorName, MobileType = des.ModelName };
            }
        }

        /// <summary>The package names of the user's apps, read by getPackagesAndAssociatedFile.</summary>
        public List<string> UserPackageList { get; private set; }

        /// <summary>
        /// Reads the phone's properties and IMEI over adb into the basic description; null when
        /// the properties cannot be read.
        /// </summary>
        public PhoneDescription RefreshPhoneDescription(string usbId)
        {
            PropErrno props = mCore.getProp(mClient.SerialNumber);
            if (props == null || props.Code != AdbErrno.OK || props.Props == null)
            {
                Logger.Logger.GetLogger(this).Info("reading the properties of " + mClient.SerialNumber + " failed (" + usbId + ")");
                return null;
            }
            AndroidPhoneDescription des = new AndroidPhoneDescription();
            des.VendorName = Prop(props, "ro.product.manufacturer");
            des.ModelName = Prop(props, "ro.product.model");
            des.IsXiaomi = "Xiaomi".Equals(des.VendorName, StringComparison.OrdinalIgnoreCase);
            NIErrno imei = mCore.getImei(mClient.SerialNumber);
            des.Imei = imei != null && imei.Code == AdbErrno.OK ? imei.IMEI : null;
            CIDErrno cid = mCore.getCID(mClient.SerialNumber);
            des.CID = cid != null && cid.Code == AdbErrno.OK ? cid.CID : null;
            mBasicPhoneDes = des;
            return des;
        }

        /// <summary>
        /// Wakes the agent (installing it from Server.apk beside the program when it does not
        /// answer) and reads its full description of the phone.
        /// </summary>
        public void active(string msg)
        {
            string start = msg ?? AndroidInterface.START_SERVICE;
            BroadcastErrno errno;
            if (!mClient.broadcast(mTarget, start, out errno))
            {
                string apk = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AndroidFunctionInfo.DAEMON_FILE_NAME);
                if (!File.Exists(apk) || !AdbErrno.OK.Equals(install(apk, ApkInstallLocationMode.Auto, true))
                    || !mClient.broadcast(mTarget, start, out errno))
                {
                    throw new AndroidFunctionException.CannotInstallDaemon();
                }
            }
            string local = Path.GetTempFileName();
            try
            {
                if (mCore.pull(PHONE_DES_REMOTE_PATH, local).Code == AdbErrno.OK)
                {
                    mFullPhoneDes = JsonConvert.DeserializeObject<AndroidPhoneDescription>(File.ReadAllText(local));
                }
            }
            finally
            {
                File.Delete(local);
            }
            if (mFullPhoneDes != null && OnFullPhoneDesGot != null)
            {
                OnFullPhoneDesGot(this, EventArgs.Empty);
            }
        }

        public void disactive()
        {
            mCore.stopTapping();
            mTcpTunnel.Close();
        }

        /// <summary>Returns the install's code (AdbErrno.OK when installed).</summary>
        public object install(string apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            return mCore.install(apkPath, apkInstallLocation == ApkInstallLocationMode.PreferExternal, alwaysReinstll, false,
                apkInstallLocation == ApkInstallLocationMode.InternalOnly, null, null).Code;
        }

        public object installByPush(string apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            return mCore.installByPush(apkPath, apkInstallLocation == ApkInstallLocationMode.PreferExternal, alwaysReinstll, false,
                apkInstallLocation == ApkInstallLocationMode.InternalOnly, null, null).Code;
        }

        /// <summary>Installs an APK already on the phone.</summary>
        public object installApkInMobile(string apkPath, long apkSize, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll)
        {
            return mCore.installApkInMobile(apkPath, apkInstallLocation == ApkInstallLocationMode.PreferExternal, alwaysReinstll, false,
                apkInstallLocation == ApkInstallLocationMode.InternalOnly, null, null).Code;
        }

        public bool uninstall(string packageName)
        {
            return mCore.uninstall(packageName).Code == AdbErrno.OK;
        }

        public bool UninstallSystemApp(string app_name)
        {
            Dictionary<string, string> packages = ReadPackages();
            string apkPath;
            return packages != null && packages.TryGetValue(app_name, out apkPath) && mCore.RemoveSystemApp(apkPath).Code == AdbErrno.OK;
        }

        public bool IsRoot()
        {
            return mCore.ExecCmdBySuperUser("id").Code == AdbErrno.OK;
        }

        public bool moveApp(string packageName, bool isMovingToInternal = false)
        {
            return mCore.moveApp(packageName, isMovingToInternal).Code == AdbErrno.OK;
        }

        public bool killProcess(string pid)
        {
            return mCore.killProcess(pid).Code == AdbErrno.OK;
        }

        public bool remove(string path)
        {
            return mCore.remove(path).Code == AdbErrno.OK;
        }

        public void pull(string remotePath, string localPath, bool isTargetDir)
        {
            PullErrno errno = mCore.pull(remotePath, localPath, isTargetDir);
            if (errno.Code != AdbErrno.OK)
            {
                throw new AndroidFunctionException.PullException(errno.Code);
            }
        }

        public void push(string localFilePath, string remotePath, PushErrnoCallback callback)
        {
            PushErrno errno = mCore.pushByAdb(localFilePath, remotePath, callback);
            if (errno.Code != AdbErrno.OK)
            {
                throw new AndroidFunctionException.PushException(errno.Code);
            }
        }

        /// <summary>Pushes a picture, song or video and tells the agent of it, so the phone lists it.</summary>
        public void pushMedia(string localFilePath, string remotePath)
        {
            push(localFilePath, remotePath, null);
            BroadcastErrno errno;
            mClient.broadcast(mTarget, remotePath, out errno);
        }

        public void showNumber(string number)
        {
            if (!Request(AndroidInterface.SHOW_NUMBER.ToString(), number))
            {
                throw new AndroidFunctionException.MessagePortNotAvailableException(number);
            }
        }

        public void startFtp()
        {
            StartServiceErrno errno = mCore.startService(AndroidInterface.STARTBACKENDSERVICE_ACTION);
            if (errno.Code != AdbErrno.OK)
            {
                throw new AndroidFunctionException(errno.Code);
            }
        }

        public bool CreateShortCut(string packages)
        {
            return Request(AndroidInterface.CREAT_SHORTCUT_TO_DESKTOP.ToString(), packages);
        }

        public bool SendSmsBySyn(string dst, string body, string simId)
        {
            return Request("sendSms", JsonConvert.SerializeObject(new Dictionary<string, string> { { "dst", dst }, { "body", body }, { "simId", simId } }));
        }

        public bool ExecuteShellCommand(string commandJson)
        {
            return ExecuteShellCommand(JsonConvert.DeserializeObject<Dictionary<string, string>>(commandJson));
        }

        /// <summary>Runs each command in turn; false at the first that fails.</summary>
        public bool ExecuteShellCommand(Dictionary<string, string> command)
        {
            foreach (string cmd in command.Values)
            {
                if (mCore.excuteShellCmdForCommonNotOutputErrno(cmd).Code != AdbErrno.OK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Saves a screenshot of the phone to the local path.</summary>
        public bool FetchImage(string path)
        {
            return mCore.captureScreenIntoTmp().Code == AdbErrno.OK && mCore.pull(SCREEN_REMOTE_PATH, path).Code == AdbErrno.OK;
        }

        /// <summary>The battery level in percent; null when it cannot be read.</summary>
        public string GetBatteryInformationWithCmd()
        {
            GetBatteryInfoErrno errno = mCore.getBatteryInfo(mClient.SerialNumber);
            return errno != null && errno.Code == AdbErrno.OK ? errno.Level : null;
        }

        public void GetMemoryInfoWithCmd(out long availableSize, out long totalSize)
        {
            GetMemoryInfoErrno errno = mCore.getMemoryInfo(mClient.SerialNumber);
            ParseDf(errno.Code == AdbErrno.OK ? errno.Output : null, out availableSize, out totalSize);
        }

        public void GetSdInfoWithCmd(out long availableSize, out long totalSize)
        {
            GetSdInfoErrno errno = mCore.getSdInfo(mClient.SerialNumber);
            ParseDf(errno.Code == AdbErrno.OK ? errno.Output : null, out availableSize, out totalSize);
        }

        public bool getPackagesAndAssociatedFile()
        {
            Dictionary<string, string> packages = ReadPackages();
            if (packages == null)
            {
                return false;
            }
            List<string> userPackages = new List<string>();
            foreach (KeyValuePair<string, string> package in packages)
            {
                if (package.Value.StartsWith(USER_APP_DIR))
                {
                    userPackages.Add(package.Key);
                }
            }
            UserPackageList = userPackages;
            return true;
        }

        /// <summary>The installed packages as JSON (InstalledApp), from the last reading when there is one.</summary>
        public string GetInstalledAppPackageJsonString()
        {
            return mInstalledJson ?? GetInstalledAppPackageJsonStringByNoCache();
        }

        /// <summary>Reads the installed packages from the phone as JSON (InstalledApp); null when they cannot be read.</summary>
        public string GetInstalledAppPackageJsonStringByNoCache()
        {
            Dictionary<string, string> packages = ReadPackages();
            if (packages == null)
            {
                return null;
            }
            InstalledApp apps = new InstalledApp { Apps = new List<InstalledAppPackage>() };
            foreach (KeyValuePair<string, string> package in packages)
            {
                apps.Apps.Add(new InstalledAppPackage { PakcageName = package.Key, IsSysApp = !package.Value.StartsWith(USER_APP_DIR) });
            }
            mInstalledJson = JsonConvert.SerializeObject(apps);
            return mInstalledJson;
        }

        public string GetInstalledAppPackageJson()
        {
            return GetInstalledAppPackageJsonStringByNoCache();
        }

        /// <summary>Package name to APK path, as the package manager lists them; null on failure.</summary>
        private Dictionary<string, string> ReadPackages()
        {
            PackageErrno errno = mCore.getPackages(mClient.SerialNumber, null);
            return errno != null && errno.Code == AdbErrno.OK ? errno.Packages : null;
        }

        /// <summary>Sends a request to the phone's agent; true when it was delivered.</summary>
        private bool Request(string verb, string data)
        {
            JsonMessage msg = new JsonMessage();
            msg[MessageSender.KEY_TYPE] = MessageSender.TYPE_REQ;
            msg[MessageSender.KEY_VERB] = verb;
            msg[KEY_DATA] = data ?? string.Empty;
            BroadcastErrno errno;
            return mSender.send(msg, out errno);
        }

        private static string Prop(PropErrno props, string key)
        {
            string value;
            return props.Props.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Reads df's last line (filesystem, 1K-blocks, used, available, ...) into bytes; zeros
        /// when there is none.
        /// </summary>
        private static void ParseDf(string output, out long availableSize, out long totalSize)
        {
            availableSize = totalSize = 0;
            if (string.IsNullOrEmpty(output))
            {
                return;
            }
            string[] lines = output.Trim().Split('\n');
            string[] cols = lines[lines.Length - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            long total, available;
            if (cols.Length > 3 && long.TryParse(cols[1], out total) && long.TryParse(cols[3], out available))
            {
                totalSize = total * 1024;
                availableSize = available * 1024;
            }
        }
    }
}
