/*
 * Keeps a list of Android phones that are reported by pluggable detectors, and passes each arrival
 * and departure on to listeners. The manager is created lazily as a single shared instance. init
 * reads a broadcast target, starts adb on a thread-pool thread, and installs the detectors chosen
 * by a bit flag. Every detector feeds onMobileAdd and onMobileRemove, which filter out repeats,
 * raise this class's own events and notify MobileManager. Switching detectors stops the old ones,
 * queues removal notices for the phones held, and empties the list. destroy stops the detectors
 * and kills adb.
 */
using MobileManagerUtil;
using System;
using Logger;
using System.Threading;
using MobileSentry;
using System.Collections.Generic;
using AdbProtection;
using NewAdbDeviceWatcher;
using Tools;


namespace MobileUtil2
{
    public class AndroidMobileManager : IAndroidMobileManager
    {
        // 新设备到来事件
        public event MobileSentry.MobileSentry.OnMobileHandler OnMobileAdd;
        // 设备移除事件
        public event MobileSentry.MobileSentry.OnMobileHandler OnMobileRemove;
        // 指定用于检测手机来回穿梭的时间
        private int __requestNameCount = 0;
        // 指定Adb守护程序
        private AdbProtect __adbProtect;

        private static AndroidMobileManager __instance;
        private byte[] __mobileLocker = new byte[0];

        // 手柄检测器位域标志
        private MOBILE_SENTRY __sentry;
        /// <summary>
        /// 机器检测器集合
        /// </summary>
        private List<MobileSentry.MobileSentry> __sentryList;

        // ADB 手机列表
        private List<AndroidMobile> __mobileList = new List<AndroidMobile>();
        // adb 程序路径
        private string __adbExePath = AppDomain.CurrentDomain.BaseDirectory + @"adb\adb.exe";
        // adb 日志路径
        private string __adbLogPath;
        // 广播地址
        private string __broadcastAddress;

        /// <summary>
        /// Returns the one shared instance, creating it on the first call.
        /// </summary>
        public static AndroidMobileManager getInstance()
        {
            if (__instance == null) __instance = new AndroidMobileManager();

            return __instance;
        }

        #region MOBILE_COMPOSITE_OPERATION 设置手机检测器
        /// <summary>
        /// Tears down the previous detector set, if any, before installing the new one. A stored
        /// value of zero means nothing was installed, so the first call skips the teardown.
        /// </summary>
        public void SetMoibleSentry(MOBILE_SENTRY sentry)
        {
            bool needRemoveMobile = false;
            // 1. 若之前已设置过手机检测器，则停止已有检测器并移除已有手机
            if (__sentry != 0)
            {
                // Removal notices for the phones already held are queued to the thread pool here,
                // yet the list is cleared just below, so each queued item must carry its own
                // phone reference rather than read __mobileList later.
                needRemoveMobile = true;
                // 必须停止已存在的传感器
                if (__sentryList != null)
                {
                    foreach (var item in __sentryList)
                    {
                        item.Stop();
                    }
                    // Clearing after Stop keeps the list from keeping stopped detectors alive. The
                    // install helpers then refill this same list instance.
                    __sentryList.Clear();
                }
                // 移除已存在手机
                foreach (var adbMobile in __mobileList)
                {
                    ThreadPool.QueueUserWorkItem(__removeMobile, adbMobile);
                }
            }
            // Clearing happens before the new detectors start, so a phone they report straight away
            // stays in the list.
            if (needRemoveMobile)
            {
                // 减少检测器后需清理手机列表，避免界面有手机无数据
                __mobileList.Clear();
                // The watcher is reset along with the list, so phones it already knew are not kept
                // from a reappearance once the new detectors run.
                NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().clear();
            }
            // Stored before the detectors start, so the next call knows there is something to tear
            // down.
            __sentry = sentry;
            // Each flag is tested on its own bit. For example, ANDROID|ADB starts the Android
            // detector first and then the ADB detector, and both feed the same handlers.
            if (MOBILE_SENTRY.ANDROID == (MOBILE_SENTRY.ANDROID & sentry))
            {
                // Android手机检测器
                __androidSentry();
            }

            if ((MOBILE_SENTRY.ADB & sentry) == MOBILE_SENTRY.ADB)
            {
                // ADB检测器
                __adbSentry();
            }
        }
        void __removeMobile(object item)
        {
            // The queued items come from __mobileList, which holds only AndroidMobile objects, so
            // the cast yields a phone here.
            AndroidMobile mobileItem = item as AndroidMobile;
            MobileManager.getInstance().onMobileRemoved(mobileItem);
        }
        /// <summary>
        /// 初始化 Android 手机检测器
        /// </summary>
        private void __androidSentry()
        {
            AndroidMobileSentry androidSentry = new AndroidMobileSentry();
            androidSentry.OnMobileAdd += onMobileAdd;
            androidSentry.OnMobileRemove += onMobileRemove;
            if (__sentryList == null)
            {
                __sentryList = new List<MobileSentry.MobileSentry>();
            }
            __sentryList.Add(androidSentry);
            androidSentry.Start();
        }
        /// <summary>
        /// 初始化 ADB 手机检测器
        /// </summary>
        private void __adbSentry()
        {
            // Reads __broadcastAddress, which init sets before calling SetMoibleSentry. A direct
            // call made before init passes whatever the field holds at that point.
            AdbSentry adbSentry = new AdbSentry(__adbExePath,__adbLogPath, __broadcastAddress);
            adbSentry.OnMobileAdd += onMobileAdd;
            adbSentry.OnMobileRemove += onMobileRemove;
            if (__sentryList == null)
            {
                __sentryList = new List<MobileSentry.MobileSentry>();
            }
            __sentryList.Add(adbSentry);
            adbSentry.Start();
        }

        #endregion
        #region 初始化
        /// <summary>
        /// 初始化手机管理器
        /// </summary>
        /// <param name="sentry">手机检测器</param>
        public void init(MOBILE_SENTRY sentry = MOBILE_SENTRY.ANDROID)
        {
            // Android手机管理者目前需要增加使用广播地址的功能（对于脱网手机）
            __broadcastAddress = AndroidDaemonConfig.GetBroadcastTarget();
            // Must be assigned before __startAdb is queued, because the pool thread reads the
            // field.
            __adbProtect = new AdbProtect();
            // adb starts asynchronously, so the detectors below may begin before adb is running.
            ThreadPool.QueueUserWorkItem(__startAdb);
            SetMoibleSentry(sentry);
        }

        #endregion

        #region 销毁动作
        public void destroy()
        {
            try
            {
                if (__sentryList != null)
                {
                    foreach (var item in __sentryList)
                    {
                        item.Stop();
                    }
                    __sentryList.Clear();
                }
                // Any exception thrown here or by a detector's Stop is swallowed by the empty
                // catch below.
                __adbProtect.KillAdb();

            }
            catch { }
        }
        #endregion

        #region 侦测到手机插入或拔出事件
        // 当手机掉线之后
        private void onMobileOffline(object sender, EventArgs e)
        {
            Mobile mobile = (Mobile)sender;
            MobileManager.getInstance().onMobileOffline(mobile);
        }
        /// <summary>
        /// 当有设备进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mobile">新的设备</param>
        protected void onMobileAdd(object sender, Mobile mobile)
        {
            // Contains compares by Equals. A phone reported twice, for instance by both detectors,
            // raises its events only once. The cast throws if the object is not an AndroidMobile.
            if (false == __mobileList.Contains((AndroidMobile)mobile))
            {
                // 额外的事件监听
                __mobileList.Add((AndroidMobile)mobile);
                if (OnMobileAdd != null)
                {
                    // Local subscribers hear about the phone before MobileManager does.
                    OnMobileAdd(this, mobile);
                }
                // 对于最终的类来说，它的任务是通知所有监听器注册手机事件
                MobileManager.getInstance().onMobileAdd(mobile);
            }
        }
        protected void onMobileRemove(object sender, Mobile mobile)
        {
            Logger.Logger.GetLogger("MobileUtil").Debug("onMobileRemove");
            // Removals of phones that are not in the list are ignored. Subscribers are told first,
            // then the phone leaves the list, and only then is its USB-disconnect handling run.
            if (__mobileList.Contains((AndroidMobile)mobile))
            {
                if (OnMobileRemove != null)
                {
                    Logger.Logger.GetLogger(this).Info("OnMobileRemove");
                    OnMobileRemove(this, mobile);
                }
                __mobileList.Remove((AndroidMobile)mobile);
                // 对于Android来说，需要检测信息已经销毁了
                mobile.OnPhoneUSBDisconnected();
            }
        }
        #endregion
        /// <summary>
        /// Runs on a thread-pool thread, so a slow adb start does not block init.
        /// </summary>
        void __startAdb(object o)
        {
            __adbProtect.StartAdb();
        }
    }
}
