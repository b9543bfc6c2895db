using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Adb;
using AssistantDataProvider;
using Backend.Tests.Adb;
using DynaimicInterface;
using InstallCheckUtils;
using MobileBaseLib;
using MobileConnector;
using MobileManagerUtil;
using MobileUtil2;
using NewAdbDeviceWatcher;
using NewAndroidConnection;
using Newtonsoft.Json;
using Tools;
using USB;
using Xunit;

namespace Backend.Tests.Phones
{
    /// <summary>
    /// The phone jobs against the stand-in phone. AdbClientCore's per-phone commands carry a hidden
    /// (empty) serial and shell prefix, so every command these jobs send to the phone (getprop,
    /// install, uninstall, package list) fails: the tests follow each job as far as it runs.
    /// </summary>
    [Collection("AndroidPhone")]
    public class PhonesTests
    {
        private readonly PhoneFixture phone;

        public PhonesTests(PhoneFixture phone)
        {
            this.phone = phone;
        }

        private static string Take(BlockingCollection<string> items, int ms = 60000)
        {
            string item;
            Assert.True(items.TryTake(out item, ms), "nothing came");
            return item;
        }

        [Fact]
        public void TheAdbSentryFindsThePhone()
        {
            IMobileManager manager = DynamicFactory.MobileManagerObj;
            BlockingCollection<string> events = new BlockingCollection<string>();
            Mobile found = null;
            EventHandler attached = (s, e) =>
            {
                found = (Mobile)((MobileEventArgs)e).Mobile;
                events.Add("attached " + found.Id);
            };
            manager.MobileAttached += attached;
            try
            {
                DynamicFactory.AndroidMobileManagerObj.SetMoibleSentry(MOBILE_SENTRY.ADB);
                Assert.Equal("attached " + phone.Serial, Take(events));
                Assert.IsAssignableFrom<IAndroidMobile>(found);

                VelrinixMobileInfo info = new VelrinixMobileInfo();
                info.SetCurrentMobile(new Iphone());
                info.SetCurrentMobile(found);
                Assert.Equal(VelrinixMobileInfo.OsTypes.ANDROIDMOBILE, info.OsType);
                Assert.Equal(VelrinixMobileInfo.ConnectStatus.CONNECTED, info.Connectstatu);
            }
            finally
            {
                manager.MobileAttached -= attached;
                DynamicFactory.AndroidMobileManagerObj.SetMoibleSentry(MOBILE_SENTRY.sentryNone);
            }
        }

        [Fact]
        public void TheConnectionWizardReportsTheStepsOfTheAndroidConnection()
        {
            BlockingCollection<string> statuses = new BlockingCollection<string>();
            Type handlerType = typeof(AndroidMobileConnector).Assembly.GetType("AndroidDeviceSetup.AndroidDeviceSetupHandler");
            object handler = Activator.CreateInstance(handlerType, new Action<string, Dictionary<string, string>>((status, data) => statuses.Add(status)));
            AndroidMobileConnector connector = new AndroidMobileConnector();
            connector.DeviceInfo = new DeviceInfo { UsbClient = USBClient.GetInstance(), UsbId = "USB\\VID_18D1&PID_4EE2" };
            connector.IsOpenUsbDebug = true;
            handlerType.GetMethod("AttachConnector", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { connector });
            AndroidMobile mobile = new AndroidMobile(connector);
            IDeviceWatcher watcher = NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance();
            watcher.start();
            try
            {
                for (int i = 0; i < 200 && !watcher.IsInDeviceActive(phone.Serial); i++)
                {
                    Thread.Sleep(100);
                }
                mobile.connect();
                Assert.Equal("DeviceAlreadyInstallUsbDriver", Take(statuses));
                Assert.Equal("GettingMobileModelInfo", Take(statuses));

                // Disconnected, the connection has let go of the phone's adb device: its changes reach nothing.
                mobile.disconnect();
                AdbDevice device = watcher.getDeviceList().Find(d => d.SerialNumber == phone.Serial);
                device.setState(AdbDevice.AdbDeviceState.STATUS_OFFLINE);
                device.setState(AdbDevice.AdbDeviceState.STATUS_DEVICE);
            }
            finally
            {
                mobile.disconnect();
                watcher.stop();
            }
        }

        /// <summary>No adb device and USB debugging off: the user is asked to turn it on; after the
        /// user's word no USB device answers (none here), so the phone is reported gone.</summary>
        [Fact]
        public void WithUsbDebuggingOffTheWizardAsksForItAndThenReportsThePhoneGone()
        {
            BlockingCollection<string> statuses = new BlockingCollection<string>();
            Type handlerType = typeof(AndroidMobileConnector).Assembly.GetType("AndroidDeviceSetup.AndroidDeviceSetupHandler");
            object handler = Activator.CreateInstance(handlerType, new Action<string, Dictionary<string, string>>((status, data) => statuses.Add(status)));
            AndroidMobileConnector connector = new AndroidMobileConnector();
            connector.DeviceInfo = new DeviceInfo { UsbClient = USBClient.GetInstance(), UsbId = "USB\\VID_18D1&PID_4EE2" };
            connector.OnMobileRemoveEvent += c => statuses.Add("removed");
            handlerType.GetMethod("AttachConnector", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { connector });
            AndroidMobile mobile = new AndroidMobile(connector);
            try
            {
                mobile.connect();
                Assert.Equal("DeviceAlreadyInstallUsbDriver", Take(statuses));
                Assert.Equal("AskUserToTurnOnUsbDeBug", Take(statuses));
                handlerType.GetMethod("ConfirmUsbDebugOpen").Invoke(handler, null);
                Assert.Equal("DeviceAlreadyInstallUsbDriver", Take(statuses, 10000));
                Assert.Equal("removed", Take(statuses, 1000));
            }
            finally
            {
                mobile.disconnect();
            }
        }

        [Fact]
        public void TheInstallCheckerConfirmsWhatThePhoneLists()
        {
            AdbDevice device = new AdbDevice(phone.Serial, AdbDevice.AdbDeviceState.STATUS_DEVICE);
            AndroidMobile mobile = new AndroidMobile(new AdbConnector(null, device, null, null));
            mobile.setFunction(new AndroidFunction(device, null));
            string apk = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adb", "standin.apk");

            IInstallChecker checker = DynamicFactory.InstallChecker;
            BlockingCollection<string> results = new BlockingCollection<string>();
            EventHandler<SucceededEventArgs> succeeded = (s, e) => results.Add("ok " + e.PackageName);
            EventHandler<FailedEventArgs> failed = (s, e) => results.Add("failed " + string.Join(",", e.PackageNameList));
            checker.InstallSucceeded += succeeded;
            checker.InstallFailed += failed;
            checker.Start(mobile);
            try
            {
                checker.AddPackageName("com.example.standin");
                checker.AddPackageName("com.example.missing");
                // The install the hidden command stands for, by the whole command line.
                phone.Adb("-s " + phone.Serial + " install \"" + apk + "\"");
                string installed = ListPackages();
                for (int i = 0; i < 3; i++)
                {
                    ReportPoll(installed);
                }
                Assert.Equal("ok com.example.standin", Take(results, 1000));
                Assert.Equal("failed com.example.missing", Take(results, 1000));
                Assert.Empty(checker.GetPackageName());
            }
            finally
            {
                checker.Stop();
                checker.InstallSucceeded -= succeeded;
                checker.InstallFailed -= failed;
                phone.Adb("-s " + phone.Serial + " uninstall com.example.standin");
            }
        }

        /// <summary>The phone's packages as AndroidFunction hands them out (InstalledApp JSON).</summary>
        private static string ListPackages()
        {
            PackageErrno packages = (PackageErrno)AdbClientCore.ExecuteAdbCommand(null, new PackageErrnoFactory(), "shell pm list packages -f", AdbClientCore.ONE_MIN, 1);
            return JsonConvert.SerializeObject(new InstalledApp
            {
                Apps = packages.Packages.Keys.Select(name => new InstalledAppPackage { PakcageName = name }).ToList()
            });
        }

        /// <summary>What the checker's 30-second poll hands it.</summary>
        private static void ReportPoll(string installed)
        {
            Type polling = typeof(InstallChecker).Assembly.GetType("InstallCheckUtils.InstalledAppsPolling");
            object instance = polling.GetMethod("GetInstance").Invoke(null, null);
            polling.GetMethod("OnReceivedInstallerAppsInfo", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(instance, new object[] { new InstallerAppsInfoEventArgs(installed) });
        }

        private class Iphone : IMobile
        {
            public string Type { get { return "Iphone"; } }
            public PhoneDescription PhoneDes { get { return null; } }
            public PhoneInfo PhoneInfo { get { return null; } }
            public object install(string apkPath, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll) { return null; }
            public bool uninstall(string packageName) { return false; }
            public bool ListApps(string type, Action<bool, object> onDone) { return false; }
            public bool CreateShortCut(string packages) { return false; }
            public double getInstallSpeed(double size) { return 0; }
            public void updateInstallSpeed(double size, double speed) { }
        }
    }
}
