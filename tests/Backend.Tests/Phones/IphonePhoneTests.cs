using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Backend.Tests.Iphone;
using DynaimicInterface;
using IphoneMobileCore;
using Microsoft.Win32;
using MobileConnector;
using MobileManagerUtil;
using MobileSentry;
using MobileUtil2;
using USB;
using Xunit;

namespace Backend.Tests.Phones
{
    /// <summary>
    /// The stand-in iPhone as the client's phone. There is no USB listing here, so the tests tell the
    /// USB detector (DetectDeviceType) that an Apple device came or went, as its listing would.
    /// </summary>
    [Collection("Iphone")]
    public class IphonePhoneTests
    {

        private readonly IphoneFixture f;

        public IphonePhoneTests(IphoneFixture fixture)
        {
            f = fixture;
        }

        private static string Take(BlockingCollection<string> items, int ms = 20000)
        {
            string item;
            Assert.True(items.TryTake(out item, ms), "nothing came");
            return item;
        }




        [Fact]
        public void TheIphoneSentryFindsTheStandInIphoneWhichBecomesTheCurrentPhoneWithItsDetails()
        {
            IMobileManager manager = DynamicFactory.MobileManagerObj;
            BlockingCollection<string> events = new BlockingCollection<string>();
            IMobile found = null;
            EventHandler attached = (s, e) => { found = ((MobileEventArgs)e).Mobile; events.Add("attached"); };
            EventHandler connected = (s, e) => events.Add("connected " + (((MobileEventArgs)e).Mobile == found));
            EventHandler authorised = (s, e) => events.Add("authorised");
            EventHandler gone = (s, e) => events.Add("gone");
            manager.MobileAttached += attached;
            manager.MobileConnected += connected;
            manager.MobileAuthSucceeded += authorised;
            manager.CurmobileDisconnected += gone;
            USBDevice usb = new USBDevice { HId = @"USB\VID_05AC&PID_12A8", InstanceId = @"USB\VID_05AC&PID_12A8\00008030001A2B3C" };
            IphoneManager iphones = (IphoneManager)DynamicFactory.IphoneManagerObj;
            try
            {
                IphoneFixture.InstallAppleComponents(true);
                Assert.Equal(0, iphones.CheckRun());
                // MobileManager.init's iPhone side (its Android side would start an adb server).
                iphones.init();
                IphoneFixture.Usb("OnUsbConnected", UsbDeviceTypeEnum.iPhone, usb, false);
                Assert.Equal("attached", Take(events));
                IIphoneMobile iphone = Assert.IsAssignableFrom<IIphoneMobile>(found);
                // The Apple service cannot be started here (Windows), so the connection waits for
                // the phone in that step: it connects when the SDK reports it.
                IphoneFixture.Replug();
                Assert.Equal(new[] { "authorised", "connected True" }, new[] { Take(events), Take(events) }.OrderBy(e => e));
                Assert.True(iphone.IsAuth);
                Assert.Equal("00008030-001A2B3C4D5E6F70", iphone.UDID);

                VelrinixMobileInfo info = new VelrinixMobileInfo();
                info.SetCurrentMobile(iphone);
                Assert.Equal(VelrinixMobileInfo.OsTypes.IPHONE, info.OsType);
                Assert.Equal("iPhone 11", info.ModelName);
                Assert.Equal("iPhone12,1", info.ModelType);
                Assert.Equal("356789101234567", info.Imei);
                Assert.Equal("Activated", info.ActivationState);
                Assert.Equal(31250000000L, info.SystemAvailableCapacity);
                Assert.Equal("64", info.Storage);
                Assert.Equal(85, info.IphoneBattery.Level);
                Assert.Null(info.ModelId);
                string packages = null;
                iphone.GetPackagesName(json => packages = json);
                Assert.Contains("\"PakcageName\":\"com.apple.Pages\"", packages);

                IphoneFixture.Usb("OnUsbDisconnected", usb);
                Assert.Equal("gone", Take(events));
            }
            finally
            {
                manager.MobileAttached -= attached;
                manager.MobileConnected -= connected;
                manager.MobileAuthSucceeded -= authorised;
                manager.CurmobileDisconnected -= gone;
                iphones.destroy();
                IphoneFixture.InstallAppleComponents(false);
            }
        }

        /// <summary>The wizard's iPhone step the page sees: some 3 s after the phone left the USB it is
        /// reported gone.</summary>
        [Fact]
        public void TheWizardReportsTheIphoneGoneAboutThreeSecondsAfterItLeftTheUsb()
        {
            BlockingCollection<string> statuses = new BlockingCollection<string>();
            Type handlerType = typeof(IphoneMobileConnector).Assembly.GetType("IphoneConnectionHandling.IphoneConnectionHandler");
            object handler = Activator.CreateInstance(handlerType, new Action<string, Dictionary<string, string>>((status, data) => statuses.Add(status + " " + data["message"])));
            IphoneMobileConnector connector = new IphoneMobileConnector();
            handlerType.GetMethod("AttachConnector", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { connector });
            Stopwatch watch = Stopwatch.StartNew();
            connector.OnUsbDeviceRemove();
            Assert.Equal("DeviceAlreadyInstallUsbDriver MobileAlreadyInstalledTheDriver", Take(statuses, 10000));
            Assert.InRange(watch.ElapsedMilliseconds, 2500, 8000);
        }
    }
}
