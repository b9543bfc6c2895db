using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using IDBTool;
using IphoneMobileCore;
using IphoneMobileCore.Event;
using Microsoft.Win32;
using MobileSentry;
using Xunit;

namespace Backend.Tests.Iphone
{
    /// <summary>
    /// Opens the SDK once for the collection on a copy of the stand-in iPhone's state (libXYSDK.so and
    /// AddressList.exe read $XYSDK_STATE) and keeps what the connection reported.
    /// </summary>
    public class IphoneFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly ManualResetEvent Connected = new ManualResetEvent(false);
        public readonly ManualResetEvent Authorizing = new ManualResetEvent(false);
        public readonly ManualResetEvent AuthSucceeded = new ManualResetEvent(false);
        public ConnectForXYSdkEventArgs Connect;

        public IphoneFixture()
        {
            Directory.CreateDirectory(Dir);
            string state = Path.Combine(Dir, "XYSDK.state");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XYSDK.state"), state);
            Environment.SetEnvironmentVariable("XYSDK_STATE", state);
            DeviceManagerForXYSdk manager = DeviceManagerForXYSdk.getInstance();
            manager.Connect += (s, e) => { Connect = e; Connected.Set(); };
            manager.MobileAuthorizing += (s, e) => Authorizing.Set();
            manager.MobileAuthSucceeded += (s, e) => AuthSucceeded.Set();
            manager.Init();
            Assert.True(Connected.WaitOne(5000), "the stand-in iPhone did not connect");
            Assert.True(AuthSucceeded.WaitOne(5000), "the stand-in iPhone was not authorised");
        }

        public XYSdk Sdk { get { return Connect.Iphone.XYSdk; } }

        public string Id { get { return Connect.Iphone.DeviceConnectId; } }

        /// <summary>An .ipa: a zip holding Payload/Demo.app/Info.plist.</summary>
        public string MakeIpa(string bundleId)
        {
            string path = Path.Combine(Dir, bundleId + ".ipa");
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ZipEntry("Payload/Demo.app/Info.plist"));
                byte[] plist = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
                    + "<key>CFBundleIdentifier</key><string>" + bundleId + "</string><key>CFBundleName</key><string>Demo &amp; Co</string>"
                    + "<key>CFBundleShortVersionString</key><string>1.2</string></dict></plist>");
                zip.Write(plist, 0, plist.Length);
            }
            return path;
        }

        /// <summary>Tells the USB detector (DetectDeviceType) that a device came or went, as its listing would.</summary>
        public static void Usb(string method, params object[] args)
        {
            typeof(DetectDeviceType).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DetectDeviceType.Instance, args);
        }

        /// <summary>Unplugs the stand-in iPhone (its state file's device line) and plugs it in again.</summary>
        public static void Replug()
        {
            string state = Environment.GetEnvironmentVariable("XYSDK_STATE");
            string[] lines = File.ReadAllLines(state);
            ManualResetEvent gone = new ManualResetEvent(false);
            EventHandler<ConnectForXYSdkEventArgs> onGone = (s, e) => gone.Set();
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

        private const string UNINSTALL = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\BackendTests ";
        private static readonly string[] AppleComponents = { "iTunes", "Apple Mobile Device Support", "Apple Application Support" };

        /// <summary>The Apple components as Windows lists installed programs (here Mono's registry).</summary>
        public static void InstallAppleComponents(bool installed)
        {
            foreach (string name in AppleComponents)
            {
                if (installed)
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UNINSTALL + name))
                    {
                        key.SetValue("Publisher", "Apple Inc.");
                        key.SetValue("DisplayName", name);
                    }
                }
                else
                {
                    Registry.LocalMachine.DeleteSubKeyTree(UNINSTALL + name, false);
                }
            }
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Runs alone: the contacts test sets the working folder, as the client has it, to find
    /// IphoneLib/AddressList.exe.
    /// </summary>
    [CollectionDefinition("Iphone", DisableParallelization = true)]
    public class IphoneCollection : ICollectionFixture<IphoneFixture>
    {
    }
}
