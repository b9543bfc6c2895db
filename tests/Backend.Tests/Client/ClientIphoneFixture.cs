using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Adb;
using Backend.Tests.Iphone;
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

        /// <summary>The client's handlers on the phone manager (events of DynamicFactory.MobileManagerObj).</summary>
        private static readonly string[][] Handlers = { new[] { "MobileAttached", "OnMobileAttached" }, new[] { "MobileConnected", "OnMobileConnected" },
            new[] { "CurmobileDisconnected", "OnMobileDisconnected" }, new[] { "MobileAuthFailed", "HandleMobileAuthFailed" },
            new[] { "MobileAuthSucceeded", "HandleMobileAuthSucceeded" }, new[] { "MobileAuthorizing", "HandleMobileAuthorizing" } };

        public ClientIphoneFixture()
        {
            // The iPhone connects once the Apple components are installed (as Windows lists programs; here Mono's registry).
            IphoneFixture.InstallAppleComponents(true);
            VelrinixSetting.GetInstance().SetAppSavePath(Path.Combine(Dir, "app"));
            VelrinixSetting.GetInstance().SetFirmwareSavePath(Path.Combine(Dir, "rom"));
            Client = VelrinixClient.GetInstance((url, done) => done("offline", null), VersionInfo.GetCurrentVersionInfo(), true);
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
            IphoneFixture.Usb("OnUsbConnected", UsbDeviceTypeEnum.iPhone, usb, false);
            IphoneFixture.Replug();
        }

        public void Unplug()
        {
            IphoneFixture.Usb("OnUsbDisconnected", usb);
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
            IphoneFixture.InstallAppleComponents(false);
            AdbClientCore.killServer();
            AdbClient.ConfigPort(0);
            if (Directory.Exists(Dir))
            {
                Directory.Delete(Dir, true);
            }
        }
    }
}
