/*
 * Serves as the abstract base for a connected phone. Subclasses implement connecting, installing,
 * file transfer and app listing. The base class keeps the connection flags and the phone info, and
 * raises the lifecycle and authorization events. setPhoneInfo stores the info and raises
 * PhoneInfoGot only when the info is non-null. OnPhoneConnected sets the connected flag before it
 * notifies listeners. Install speed estimates are kept in a table with two size buckets, and a
 * lock keeps reads and updates from different threads from interleaving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tools;
using AssistantDataProvider;
using MobileBaseLib;

namespace MobileUtil2
{
    public abstract class Mobile : IMobile
    {
        /// <summary>
        /// This is static and is captured once from the process working directory when the type is
        /// initialized, so later changes to the working directory do not change it.
        /// </summary>
        public static String ROOT_PATH = Directory.GetCurrentDirectory();
        public virtual PhoneDescription PhoneDes { get; protected set; }
        public String Type { get { return getType(); } }
        public String Id { get; set; }
        public String USB_ID { get; set; }
        public PhoneInfo PhoneInfo { get; set; }
        #region connect
        public abstract void connect();

        public abstract void disconnect();


        /// <summary>
        /// This class only reads this flag, through isConnecting, and never writes it.
        /// </summary>
        protected bool mIsStarted = false;
        public bool isConnecting() { return this.mIsStarted; }

        /// <summary>
        /// In this class only OnPhoneConnected sets this to true, and nothing here resets it when
        /// the phone disconnects.
        /// </summary>
        protected bool mIsPhoneConnected = false;
        public bool IsConnected
        {
            get { return this.mIsPhoneConnected; }
        }

        protected bool mIsGetPhoneInfo = false;

        internal void setIsGetPhoneInfo(bool b) { this.mIsGetPhoneInfo = b; }

        public bool isGetPhoneInfo() { return this.mIsGetPhoneInfo; }

        public MobileConnector.MobileConnector Connector { get { return this.mConnector; } }

        protected MobileConnector.MobileConnector mConnector = null;
        #endregion

        #region event

        public event EventHandler PhoneDisconnected;
        /// <summary>
        /// A code that is an EventArgs is passed to handlers as it is. Null or any other type is
        /// replaced by a new EventArgs, so passing an int gives handlers an empty EventArgs.
        /// </summary>
        public void OnPhoneDisconnected(Object code = null)
        {
            if (this.PhoneDisconnected != null)
            {
                if (code != null && code is EventArgs)
                {
                    this.PhoneDisconnected(this, (EventArgs)code);
                }
                else
                {
                    this.PhoneDisconnected(this, new EventArgs());
                }
            }
        }

        public event EventHandler PhoneUSBDisconnected;
        public void OnPhoneUSBDisconnected()
        {
            if (this.PhoneUSBDisconnected != null) this.PhoneUSBDisconnected(this, new EventArgs());
        }

        public event EventHandler PhoneConnected;
        protected void OnPhoneConnected()
        {
            this.mIsPhoneConnected = true;
            if (this.PhoneConnected != null) this.PhoneConnected(this, new EventArgs());
        }

        public event EventHandler PhoneInfoGot;
        protected void OnPhoneInfoGot()
        {
            if (this.PhoneInfoGot != null) this.PhoneInfoGot(this, new EventArgs());
        }
        /// <summary>
        /// A null info still overwrites PhoneInfo but raises no event.
        /// </summary>
        internal void setPhoneInfo(PhoneInfo info)
        {
            this.PhoneInfo = info;
            if (info != null)
            {
                this.OnPhoneInfoGot();
            }
        }


        public event EventHandler UnknownModelFound;
        protected void OnUnknownModelFound() { if (this.UnknownModelFound != null) this.UnknownModelFound(this, new EventArgs()); }

        #endregion

        public event EventHandler Offline;
        protected void OnOffline() { if (this.Offline != null) this.Offline(this, new EventArgs()); }

        public abstract Object install(String apkPath, ApkInstallLocationMode apkInstallLocation, Boolean alwaysReinstll);

        public abstract Boolean isInstallToSdcardPossible();

        public abstract Boolean pull(String remotePath, String localPath);

        public abstract Boolean push(String localFilePath, String remotePath, FileTransCallback callback = null);

        public abstract Boolean showNumber(int number);

        public abstract String GetInstalledAppPackage();

        public abstract Boolean uninstall(String packageName);


        //prepare the apps data, get_apps_delegate: the self-defined function to generate the app list 
        public abstract void prepare_apps(DelegateGetApps get_apps_delegate, int ms);


        public delegate void DelegateGetApps(MobileApp[] apps);



        public abstract Boolean ListApps(String type,Action<Boolean,Object> onDone);

        protected abstract String getType();

        protected DelegateGetApps _get_apps_delegate = null;



        public virtual Boolean CreateShortCut(String packages) { return false; }

        public virtual Boolean startApp(Object startInfo){return true; }

        #region installSetting

        private Object lock_object = new Object();
        /// <summary>
        /// These are the default speeds for each size bucket. updateInstallSpeed overwrites them
        /// one bucket at a time, and all access goes through lock_object because the table is
        /// shared across callers.
        /// </summary>
        private Dictionary<String, double> installSetting = new Dictionary<String, double>
        {
            { "small", 307200 },
            { "large", 614400 },
        };
        /// <summary>
        /// The threshold is 8 MiB, which is 8388608. A size of 10000000 maps to "large" and a size
        /// of 5000000 maps to "small", in whatever unit the caller uses.
        /// </summary>
        private String getAppType(double size) { if (size >= 1024 * 1024 * 8) return "large"; else return "small"; }
        /// <summary>
        /// getAppType only returns keys that exist in installSetting, so this lookup cannot miss.
        /// </summary>
        public double getInstallSpeed(double size) { lock (this.lock_object) { return this.installSetting[this.getAppType(size)]; } }

        public void updateInstallSpeed(double size, double speed) { lock (this.lock_object) { this.installSetting[this.getAppType(size)] = speed; } }


        #endregion

        public virtual void tryTuRunApps(String p) { }



        #region AuthEvent
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;
        protected void OnMobileAuthorizing()
        {
            // The delegate is copied to a local before the null check, so a handler unsubscribing
            // between the check and the call cannot cause a null invocation.
            EventHandler handler = this.MobileAuthorizing;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        protected void OnMobileAuthSucceeded()
        {
            EventHandler handler = this.MobileAuthSucceeded;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        protected void OnMobileAuthFailed()
        {
            EventHandler handler = this.MobileAuthFailed;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion
    }
}
