/*
 * Runs an iPhone connection through a swappable state object. It subscribes to device-manager and
 * driver-manager events and passes each event, and each background-task outcome, to the current
 * IphoneMobileConnectionState through the Notify* helpers. Start wires up the subscriptions and
 * enters CheckIphoneDriverState. The internal begin* methods run checks (iTunes version, the Apple
 * Mobile Device service, the driver download) as AsyncTransactionAtom tasks and report results to
 * the current state, while the internal On* methods raise the public events. mLock is shared by
 * the state setter, Start, Stop, the device handlers and the Notify* helpers. Stop ends the state,
 * deletes the Apple lockdown configuration file and unsubscribes.
 */
using System;
using System.IO;
using Logger;
using IphoneMobileCore;
using IphoneMobileCore.Event;
using log4net;
using Tools;
using Tools.AsyncTransaction;
using IphoneComponent;

namespace IphoneConnection
{
    public class IphoneMobileConnection
    {
        private const int ASYNC_TIMEOUT = 5000;
        private const string IPHONE_MODELNAME = "iPhone";
        /// <summary>
        /// Serializes state transitions, device events and state notifications. C# locks are
        /// reentrant, so a handler that already holds it can set State again on the same thread
        /// without deadlocking.
        /// </summary>
        private object mLock = new object();
        /// <summary>
        /// Current state. It stays null until Start assigns CheckIphoneDriverState, and every
        /// Notify* helper dereferences it.
        /// </summary>
        private IphoneMobileConnectionState mState;
        /// <summary>
        /// The phone being tracked. Device add, remove and pair events are matched against it, and
        /// OnConnectFailed clears it.
        /// </summary>
        private iPhoneForXYSdk mIphone;
        private IphoneDriverManager mIphoneComponentManager; 

        public iPhoneForXYSdk iPhone
        {
            get { return mIphone; }
        }

        #region 状态变化事件
        public event EventHandler<IphoneMobileConnecttionStateArgs> StateChanged;
        #endregion
        #region 对应用程序相关的事件
        public event EventHandler<IphoneConnectingDoneArgs> IphonConnectSucceed;
        public event EventHandler<IphoneConnectingDoneArgs> IphoneConnectFailed;
        public event EventHandler<NotifyUserInstallIphoneDriver> NotifyUserInstallIphoneDriver;
        public event EventHandler<IphoneConnecttionArgs> NotifyUserPressIphoneTrust;
        #endregion
        #region 状态
        public IphoneMobileConnectionState State
        {
            get
            {
                return mState;
            }
            // Precondition: value must not be null, because the first log line calls
            // value.GetType(). The order is leave the old state, store the new one, enter it, then
            // raise StateChanged with both. Handlers therefore see the new state already entered.
            internal set
            {
                lock (mLock)
                {
                    Logger.Logger.GetLogger(this).Info(string.Format("begin setState: {0}, {1}", mState == null ? "null" : mState.GetType().Name, value.GetType().Name));
                    // Kept before reassignment so StateChanged can report both the previous and
                    // the current state.
                    IphoneMobileConnectionState preState = mState; 

                    if (mState != null)
                    {
                        mState.Leave(this);
                    }

                    mState = value;

                    mState.Enter(this);

                    OnStateChanged(preState, mState);
                    Logger.Logger.GetLogger(this).Info(string.Format("end setState: {0}, {1}", preState==null?"null": preState.GetType().Name, mState.GetType().Name));
                }
            }
        }
        #endregion

        public IphoneMobileConnection()
        {
        }

        ~IphoneMobileConnection()
        {
        }

        public void Start()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin Start thread id = " + System.Threading.Thread.CurrentThread.ManagedThreadId);

                // Handlers are attached before the first state is entered. mIphoneComponentManager
                // is also set before that point, so checkIphoneDriverFilesIsExists has a manager
                // to query once the state is running.
                DeviceManagerForXYSdk.getInstance().Connect += new EventHandler<ConnectForXYSdkEventArgs>(DeviceAddEvent);
                DeviceManagerForXYSdk.getInstance().Disconnect += new EventHandler<ConnectForXYSdkEventArgs>(DeviceRemoveEvent);
                DeviceManagerForXYSdk.getInstance().Paired += new EventHandler<ConnectForXYSdkEventArgs>(IphoneMobileConnection_Paired);
                DeviceManagerForXYSdk.getInstance().MobileAuthorizing += new EventHandler(IphoneMobileConnection_MobileAuthorizing);
                DeviceManagerForXYSdk.getInstance().MobileAuthSucceeded += new EventHandler(IphoneMobileConnection_MobileAuthSucceeded);
                DeviceManagerForXYSdk.getInstance().MobileAuthFailed += new EventHandler(IphoneMobileConnection_MobileAuthFailed);

                mIphoneComponentManager = IphoneDriverManager.GetInstance();

                mIphoneComponentManager.EndInstallingIphoneDriver += onEndInstallingIphoneDriver;
                mIphoneComponentManager.UserConfirmInstallIphoneDriver += onUserConfirmInstallIphoneDriver;

                // Entering the first state goes through the State setter. That calls its Enter and
                // raises StateChanged with a null previous state.
                State = new CheckIphoneDriverState();

                Logger.Logger.GetLogger(this).Info("end Start");
            }
        }


        /// <summary>
        /// Relay events: the device manager's authorization events are re-raised with this
        /// connection as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler MobileAuthorizing;
        public event EventHandler MobileAuthSucceeded;
        public event EventHandler MobileAuthFailed;

        private void IphoneMobileConnection_MobileAuthFailed(object sender, EventArgs e)
        {
            OnMobileAuthFailed();
        }

        private void IphoneMobileConnection_MobileAuthSucceeded(object sender, EventArgs e)
        {
            OnMobileAuthSucceeded();
        }

        private void IphoneMobileConnection_MobileAuthorizing(object sender, EventArgs e)
        {
            OnMobileAuthorizing();
        }

        public void Stop()
        {
            Logger.Logger.GetLogger(this).Info("begin Stop thread id = " + System.Threading.Thread.CurrentThread.ManagedThreadId);

            lock (mLock)
            {
                try
                {
                    // The current state is stopped first, while handlers are still attached.
                    // Unsubscription follows.
                    State.Stop();

                    deleteAppleLockdownFile();

                    // Removing with a new delegate works because C# delegate equality compares
                    // target and method, so this detaches the handler added in Start.
                    DeviceManagerForXYSdk.getInstance().Connect -= new EventHandler<ConnectForXYSdkEventArgs>(DeviceAddEvent);
                    DeviceManagerForXYSdk.getInstance().Disconnect -= new EventHandler<ConnectForXYSdkEventArgs>(DeviceRemoveEvent);
                    DeviceManagerForXYSdk.getInstance().Paired -= new EventHandler<ConnectForXYSdkEventArgs>(IphoneMobileConnection_Paired);
                    DeviceManagerForXYSdk.getInstance().MobileAuthorizing -= new EventHandler(IphoneMobileConnection_MobileAuthorizing);
                    DeviceManagerForXYSdk.getInstance().MobileAuthSucceeded -= new EventHandler(IphoneMobileConnection_MobileAuthSucceeded);
                    DeviceManagerForXYSdk.getInstance().MobileAuthFailed -= new EventHandler(IphoneMobileConnection_MobileAuthFailed);

                    if (mIphoneComponentManager != null)
                    {
                        mIphoneComponentManager.EndInstallingIphoneDriver -= onEndInstallingIphoneDriver;
                        mIphoneComponentManager.UserConfirmInstallIphoneDriver -= onUserConfirmInstallIphoneDriver;
                        // Nulling the manager makes checkIphoneDriverFilesIsExists return false
                        // after Stop.
                        mIphoneComponentManager = null;
                    }
                }
                catch
                { }
            }

            Logger.Logger.GetLogger(this).Info("end Stop");
        }

        private void DeviceAddEvent(object sender, ConnectForXYSdkEventArgs args)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin IPhone DeviceAddEvent");

                // Only the first phone is handled; while one is tracked, further add events are
                // ignored. A phone that is already paired goes straight to the state as a
                // connection success. An unpaired one is stored so a later Paired or remove event
                // can be matched to it.
                if (mIphone == null)
                {
                    if (args.Iphone.IsPaired)
                    {
                        mState.NotifyConnectSuccessful(this, args.Iphone);
                    }
                    else
                    {
                        mIphone = args.Iphone;
                    }
                }

                Logger.Logger.GetLogger(this).Info("end IPhone DeviceAddEvent");
            }
        }

        private void DeviceRemoveEvent(object sender, ConnectForXYSdkEventArgs args)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin IPhone DeviceRemoveEvent");

                // Compared with == against the tracked phone, so removal of some other device does
                // not report a failure.
                if (mIphone == args.Iphone)
                {
                    mState.NotifyConnectFailed(this, args.Iphone);
                }

                Logger.Logger.GetLogger(this).Info("end IPhone DeviceRemoveEvent");
            }
        }

        private void IphoneMobileConnection_Paired(object sender, ConnectForXYSdkEventArgs e)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin IPhone DevicePaired");

                // The phone is stored before notifying, so the state and any handlers it triggers
                // see it through iPhone.
                if (e.Iphone.IsPaired)
                {
                    mIphone = e.Iphone;
                    mState.NotifyConnectSuccessful(this, mIphone);
                }

                Logger.Logger.GetLogger(this).Info("end IPhone DevicePaired");
            }
        }

        private void deleteAppleLockdownFile()
        {
            try
            {
                String commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Resolves to CommonApplicationData\Apple\Lockdown\SystemConfiguration.plist. Any
                // error is logged and swallowed, so Stop continues.
                string appleLockdownPath = Path.Combine(commonAppDataFolder, "Apple\\Lockdown\\SystemConfiguration.plist");
                Logger.Logger.GetLogger(this).Debug("appleLockdownPath SystemConfiguration = " + appleLockdownPath);
                if (File.Exists(appleLockdownPath))
                {
                    File.Delete(appleLockdownPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(@"删除苹果手机信任文件", ex);
            }
        }

        #region 通知事件
        internal void OnConnectSuccessful(iPhoneForXYSdk iphone)
        {
            // Set before raising IphonConnectSucceed, so subscribers reading iPhone get the phone
            // passed in.
            mIphone = iphone;

            // Copied to a local before the null check, so an unsubscribe on another thread cannot
            // null it between the check and the call.
            var temp = IphonConnectSucceed;
            Logger.Logger.GetLogger(this).InfoFormat("onConnectSuccessful", temp);
            if (temp != null)
            {
                temp(this, new IphoneConnectingDoneArgs("底层发现iPhone手机已连接", iphone));
                
            }
        }

        internal void OnConnectFailed(iPhoneForXYSdk iphone)
        {
            var temp = IphoneConnectFailed;
            if (temp != null)
            {
                temp(this, new IphoneConnectingDoneArgs("底层发现iPhone手机已断开连接", iphone));
            }
            // Cleared only after the event, so handlers can still read the disconnected phone
            // through iPhone.
            mIphone = null;
        }


        protected void OnStateChanged(IphoneMobileConnectionState preState, IphoneMobileConnectionState currentState)
        {
            if (StateChanged != null)
            {
                StateChanged(this, new IphoneMobileConnecttionStateArgs(preState, currentState));
            }
        }

        protected void OnMobileAuthorizing()
        {
            var temp = MobileAuthorizing;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }
        protected void OnMobileAuthSucceeded()
        {
            var temp = MobileAuthSucceeded;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }
        protected void OnMobileAuthFailed()
        {
            var temp = MobileAuthFailed;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }
        

        internal void OnNotifyUserInstallIphoneDriver(InstallIphoneDriverMode mode)
        {
            if (NotifyUserInstallIphoneDriver != null)
            {
                NotifyUserInstallIphoneDriver(this, new NotifyUserInstallIphoneDriver("是否下载并安装苹果组件", mode));
            }
        }

        /// <summary>
        /// Raises the same NotifyUserInstallIphoneDriver event as the install prompt, only with an
        /// update message, so subscribers tell the two apart by message or mode.
        /// </summary>
        internal void OnNotifyUserUpdateIphoneDriver(InstallIphoneDriverMode mode)
        {
            if (NotifyUserInstallIphoneDriver != null)
            {
                NotifyUserInstallIphoneDriver(this, new NotifyUserInstallIphoneDriver("是否更新苹果组件", mode));
            }
        }

        internal void OnNotifyUserPressIphoneTrust()
        {
            if (NotifyUserPressIphoneTrust != null)
            {
                NotifyUserPressIphoneTrust(this, new IphoneConnecttionArgs("如果您的手机是IOS7及以上系统,请留意手机，并点击信任按钮"));
            }
        }

        #endregion

        #region 检查Iphone驱动相关

        private InstallIphoneDriverMode checkIphoneDriverMode()
        {
            // The first installed Apple entry whose DisplayName is "iTunes" decides the result:
            // Exactly when IsItunesVersionCorrect passes, otherwise Higher. If there is no iTunes
            // entry at all, the result is None.
            foreach (AppleUtils.VersionInfo1 verInfo in AppleUtils.GetAppleAppVersions().Values)
            {
                if (verInfo.DisplayName == "iTunes")
                {
                    if (AppleUtils.IsItunesVersionCorrect(false))
                    {
                        return InstallIphoneDriverMode.Exactly;
                    }
                    else
                    {
                        return InstallIphoneDriverMode.Higher;
                    }
                }
                
            }

            return InstallIphoneDriverMode.None;
        }

        internal AsyncTransactionAtom beginCheckIphoneDriver()
        {
            // Each mode marks the transaction before notifying the state. A missing or wrong
            // iTunes version fails and asks the state to update the driver. An exact match
            // succeeds and reports the driver check as passed.
            AsyncTransactionAtom trans = new AsyncTransactionAtom(t =>
            {
                Logger.Logger.GetLogger(this).Info("begin 检查iphone组件");

                InstallIphoneDriverMode mode = checkIphoneDriverMode();

                switch (mode)
                {
                    case InstallIphoneDriverMode.None :
                        t.Fail();
                        NotifyNeedUpdateIphoneDriver(InstallIphoneDriverMode.None);
                        break;
                    case InstallIphoneDriverMode.Higher:
                        t.Fail();
                        NotifyNeedUpdateIphoneDriver(InstallIphoneDriverMode.Higher);
                        break;
                    case InstallIphoneDriverMode.Lower:
                        t.Fail();
                        NotifyNeedUpdateIphoneDriver(InstallIphoneDriverMode.Lower);
                        break;
                    case InstallIphoneDriverMode.Exactly:
                        t.Succeed();
                        NotifyCheckIphoneDriverSuccessful();
                        break;
                }

                Logger.Logger.GetLogger(this).Info("end 检查iphone组件");
            });

            // The atom is committed before it is returned, so the caller gets a task that has
            // already been started.
            trans.Commit();

            return trans;
        }

        internal AsyncTransactionAtom beginStartAppleMobileService()
        {
            AsyncTransactionAtom trans = new AsyncTransactionAtom(t =>
            {
                Logger.Logger.GetLogger(this).Info("begin StartAppleMobileService");
                
                try
                {
                    using (System.ServiceProcess.ServiceController mobileService = new System.ServiceProcess.ServiceController(@"Apple Mobile Device"))
                    {
                        // A running service is reported as success right away. Otherwise Start is
                        // called and success is reported without waiting for the service to reach
                        // Running.
                        if (mobileService.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                        {
                            t.Succeed();
                            NotifyStartAppleMobileServiceSuccessful();
                        }
                        else
                        {
                            mobileService.Start();
                            t.Succeed();
                            NotifyStartAppleMobileServiceSuccessful();
                        }
                    } 
                }
                catch (System.InvalidOperationException InvEx)
                {
                    // ServiceController raises InvalidOperationException when no service with that
                    // name exists. Any exception of this type is counted as success and logged,
                    // not reported as a failure.
                    t.Succeed();
                    NotifyStartAppleMobileServiceSuccessful();
                    Logger.Logger.GetLogger(this).Error(@"未找到Apple Mobile Device服务，但仍认为是成功", InvEx);
                }
                catch(Exception e)
                {
                    // Every other exception fails the transaction and reports a service-start
                    // failure to the state.
                    t.Fail();
                    NotifyStartAppleMobileServiceFailed();
                    Logger.Logger.GetLogger(this).Error(@"启动apple 服务出错", e);
                }

                Logger.Logger.GetLogger(this).Info("end StartAppleMobileService");
            });

            trans.Commit();

            return trans;
        }

        internal void beginDownLoadIphoneDriver()
        {
            Logger.Logger.GetLogger(this).Info("begin 下载iphone组件");
            
            // No outcome is reported here. Completion arrives later through the manager's
            // EndInstallingIphoneDriver event, which onEndInstallingIphoneDriver handles.
            AsyncTransactionAtom t = new AsyncTransactionAtom(t1=>
            {
                IphoneDriverManager.GetInstance().Start();
            });

            t.Commit();

            Logger.Logger.GetLogger(this).Info("end 下载iphone组件");
        }

        internal void InitIphoneMobileDevice()
        {
                try
                {
                    Logger.Logger.GetLogger(this).Info("开始启动iphone组件");
                    // Failures are logged and not rethrown, so the caller cannot tell whether
                    // initialization succeeded.
                    DeviceManagerForXYSdk.getInstance().Init();

                    Logger.Logger.GetLogger(this).Info("启动iphone组件结束");
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(@"初始化iphone库出错", e);
                }
        }

        internal void beginFindIphone()
        {
            lock (mLock)
            {
                // The body marks the transaction failed and then reports find-failed to the
                // current state. The lock is held while the atom is created and committed, and the
                // lock is reentrant, so NotifyFindIphoneFailed can take it again on the same
                // thread.
                AsyncTransactionAtom t = new AsyncTransactionAtom(t1 =>
                {
                    t1.Fail();
                    NotifyFindIphoneFailed();
                });

                t.Commit();
            }
        }

        private void NotifyFindIphoneSuccessful(iPhoneForXYSdk iPhone)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyFindIphoneSuccessful");

                // Under mLock, so the state handles this notification without interleaving with
                // device events or other transitions.
                mState.NotifyFindIphoneSuccessful(this, iPhone);

                Logger.Logger.GetLogger(this).Info("end NotifyFindIphoneSuccessful");
            }
        }

        private void NotifyFindIphoneFailed()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyFindIphoneFailed");

                mState.NotifyFindIphoneFailed(this);

                Logger.Logger.GetLogger(this).Info("end NotifyFindIphoneFailed");
            }
        }

        private bool isConnectedIphone()
        {
            // Polls the device manager up to five times, one second apart. For example, if a phone
            // shows up on the third check, it returns true after about two seconds; otherwise it
            // returns false after about five.
            for (int i = 0; i < 5; i++ )
            {
                if (DeviceManagerForXYSdk.getInstance().MobileCount > 0)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(1000);
               
            }
            Logger.Logger.GetLogger(this).Info("5秒时间都没有检测到iphone连接上");
            return false;
        }

        private void NotifyCheckIphoneDriverSuccessful()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyCheckIphoneDriverSuccessful");

                // Reached from three places: the driver check finding the exact iTunes version,
                // the user ignoring an install that the component check deems unnecessary, and a
                // successful driver install.
                mState.NotifyCheckIphoneDriverSuccessful(this);

                Logger.Logger.GetLogger(this).Info("end NotifyCheckIphoneDriverSuccessful");
            }
        }

        private void NotifyNeedUpdateIphoneDriver(InstallIphoneDriverMode mode)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyNeedUpdateIphoneDriver");

                // The mode (None, Higher or Lower) is passed through so the state can choose
                // between an install prompt and an update prompt.
                mState.NotifyNeedUpdateIphoneDriver(this, mode);

                Logger.Logger.GetLogger(this).Info("end NotifyNeedUpdateIphoneDriver");
            }
        }

        private void NotifyCheckIphoneDriverFailed()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyCheckIphoneDriverFailed");

                mState.NotifyCheckIphoneDriverFailed(this);

                Logger.Logger.GetLogger(this).Info("end NotifyCheckIphoneDriverFailed");
            }
        }

        private void NotifyStartAppleMobileServiceSuccessful()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyStartAppleMobileServiceSuccessful");

                mState.NotifyStartAppleMobileServiceSuccessful(this);

                Logger.Logger.GetLogger(this).Info("end NotifyStartAppleMobileServiceSuccessful");
            }
        }

        private void NotifyStartAppleMobileServiceFailed()
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin NotifyStartAppleMobileServiceFailed");

                mState.NotifyStartAppleMobileServiceFailed(this);

                Logger.Logger.GetLogger(this).Info("end NotifyStartAppleMobileServiceFailed");
            }
        }

        private void onUserConfirmInstallIphoneDriver(object sender, UserConfirmInstallIphoneDriverArgs e)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin onUserConfirmInstallIphoneDriver:" + e.UserConfirmInstallIphoneDriverResult);

                // Both conditions must hold: the component check must report NO_NEED and the user
                // must have chosen Ignore. Only then is the driver manager stopped and the driver
                // check treated as passed. Any other answer produces no state notification here.
                if (DetectIphoneComponent.GetInstance().CheckIphoneComponentSupport() == DetectIphoneComponent.INSTALL_PLUGS.NO_NEED && e.UserConfirmInstallIphoneDriverResult == UserConfirmInstallIphoneDriverResult.Ignore)
                {
                    mIphoneComponentManager.Stop();

                    NotifyCheckIphoneDriverSuccessful();
                }

                Logger.Logger.GetLogger(this).Info("end onUserConfirmInstallIphoneDriver");
            }
        }

        private void onEndInstallingIphoneDriver(object sender, InstallingIphoneDriverArgs e)
        {
            lock (mLock)
            {
                Logger.Logger.GetLogger(this).Info("begin onEndInstallingIphoneDriver:" + e.InstallingPhoneDriverResult);

                // Only a successful install result advances the state. Other results are logged
                // and otherwise ignored here.
                if (e.InstallingPhoneDriverResult == InstallingIphoneDriverResult.InstallIphoneDriverSucc)
                {
                    NotifyCheckIphoneDriverSuccessful();
                }

                Logger.Logger.GetLogger(this).Info("end onEndInstallingIphoneDriver");
            }
        }

        internal bool checkIphoneDriverFilesIsExists()
        {
            // Returns false when Start has not yet been called or Stop has run, because the
            // manager is null then.
            return mIphoneComponentManager != null && mIphoneComponentManager.CheckIphoneDriverFilesIsExists();
        }

        #endregion
    }
}
