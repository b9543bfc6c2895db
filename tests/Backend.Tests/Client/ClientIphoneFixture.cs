using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Adb;
using ClientUtils;
using IphoneMobileCore;
using Microsoft.Win32;
using MobileSentry;
using USB;
using WelraLix;
using Xunit;

namespace Backend.Tests.Client
{
    /// <summary>
    /// The client (015 VelrinixClient) as the page's business layer (014) sets it up, watching phones; the
    /// stand-in iPhone of the "Iphone" collection is plugged in (the USB detector is told, as its listing
    /// would, and the SDK reports the phone) and connects. Its Android side starts an adb server of its
    /// own, which is stopped at the end.
    /// </summary>
    public sealed class ClientIphoneFixture : IDisposable
    {
        public readonly VelrinixClient Client;
        /// <summary>"add ..." and "remove ..." with the phone's info as the events gave it.</summary>
        public readonly BlockingCollection<string> Events = new BlockingCollection<string>();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly USBDevice usb = new USBDevice { HId = @"USB\VID_05AC&PID_12A8", InstanceId = @"USB\VID_05AC&PID_12A8\00008030001A2B3C" };

        private const string UNINSTALL = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ClientTests ";
        private static readonly string[] AppleComponents = { "iTunes", "Apple Mobile Device Support", "Apple Application Support" };
        /// <summary>The client's handlers on the phone manager (events of DynamicFactory.MobileManagerObj).</summary>
        private static readonly string[][] Handlers = { new[] { "MobileAttached", "OnMobileAttached" }, new[] { "MobileConnected", "OnMobileConnected" },
            new[] { "CurmobileDisconnected", "OnMobileDisconnected" }, new[] { "MobileAuthFailed", "HandleMobileAuthFailed" },
            new[] { "MobileAuthSucceeded", "HandleMobileAuthSucceeded" }, new[] { "MobileAuthorizing", "HandleMobileAuthorizing" } };

        public ClientIphoneFixture()
        {
            // The iPhone connects once the Apple components are installed (as Windows lists programs; here Mono's registry).
            foreach (string name in AppleComponents)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UNINSTALL + name))
                {
                    key.SetValue("Publisher", "Apple Inc.");
                    key.SetValue("DisplayName", name);
                }
            }
            VelrinixSetting.GetInstance().SetAppSavePath(Path.Combine(Dir, "app"));
            VelrinixSetting.GetInstance().SetFirmwareSavePath(Path.Combine(Dir, "rom"));
            Client = VelrinixClient.GetInstance((url, done) => done("offline", null), VersionInfo.GetCurrentVersionInfo(), true);
            Client.GetSilentManager();
            Client.GetTaskManager();
            Client.OnMobileAdd += (s, e) => Events.Add("add " + e.MobileInfo.OsType + " " + e.MobileInfo.ModelName + " " + e.MobileInfo.Connectstatu);
            Client.OnMobileRemove += (s, e) => Events.Add("remove " + e.MobileInfo.ModelName + " " + e.MobileInfo.Connectstatu);
            for (int i = 0; i < 200 && AdbClient.PrefixAdbArgs("") == ""; i++)
            {
                Thread.Sleep(100);
            }
            Plug();
        }

        public string Take()
        {
            string item;
            Assert.True(Events.TryTake(out item, 20000), "no event came");
            return item;
        }

        /// <summary>The iPhone comes on the USB; the SDK then reports it (its state file's device line goes and comes back).</summary>
        public void Plug()
        {
            Usb("OnUsbConnected", UsbDeviceTypeEnum.iPhone, usb, false);
            string state = Environment.GetEnvironmentVariable("XYSDK_STATE");
            string[] lines = File.ReadAllLines(state);
            ManualResetEvent gone = new ManualResetEvent(false);
            EventHandler<IphoneMobileCore.Event.ConnectForXYSdkEventArgs> onGone = (s, e) => gone.Set();
            DeviceManagerForXYSdk.getInstance().Disconnect += onGone;
            try
            {
                File.WriteAllLines(state, lines.Where(line => !line.StartsWith("device ")));
                Assert.True(gone.WaitOne(5000), "the stand-in iPhone did not go");
            }
            finally
            {
                DeviceManagerForXYSdk.getInstance().Disconnect -= onGone;
                File.WriteAllLines(state, lines);
            }
        }

        public void Unplug()
        {
            Usb("OnUsbDisconnected", usb);
        }

        private static void Usb(string method, params object[] args)
        {
            typeof(DetectDeviceType).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DetectDeviceType.Instance, args);
        }

        public void Dispose()
        {
            Client.Destroy();
            // The process goes on after the client: its handlers are taken off the phone manager.
            object manager = DynaimicInterface.DynamicFactory.MobileManagerObj;
            foreach (string[] handler in Handlers)
            {
                EventInfo e = manager.GetType().GetEvent(handler[0]);
                e.RemoveEventHandler(manager, Delegate.CreateDelegate(e.EventHandlerType, Client, handler[1]));
            }
            foreach (string name in AppleComponents)
            {
                Registry.LocalMachine.DeleteSubKeyTree(UNINSTALL + name, false);
            }
            AdbClientCore.killServer();
            AdbClient.ConfigPort(0);
            if (Directory.Exists(Dir))
            {
                Directory.Delete(Dir, true);
            }
        }
    }
}
