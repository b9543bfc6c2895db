using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading;
using Adb;
using MessagePortLib;
using MobileBaseLib;
using NewAdbDeviceWatcher;
using TcpTunnelLibrary;
using Tools;
using Xunit;

namespace Backend.Tests.Adb
{
    /// <summary>
    /// The adb jobs against the real adb and the stand-in phone. AdbClientCore's own per-phone
    /// methods put a hidden prefix (the serial and shell words are hidden strings, left empty)
    /// before each command, so these tests hand adb the whole command line through
    /// AdbClientCore.ExecuteAdbCommand with no serial: the server holds only this phone.
    /// </summary>
    [Collection("AndroidPhone")]
    public class AdbJobsTests
    {
        private readonly PhoneFixture phone;

        public AdbJobsTests(PhoneFixture phone)
        {
            this.phone = phone;
        }

        private static T Run<T>(ChainedErrnoFactory factory, string args) where T : AdbErrno
        {
            return (T)AdbClientCore.ExecuteAdbCommand(null, factory, args, AdbClientCore.ONE_MIN, 1);
        }

        [Fact]
        public void TheWatcherSeesThePhoneComeAndGo()
        {
            IDeviceWatcher watcher = NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance();
            BlockingCollection<string> events = new BlockingCollection<string>();
            AdbDeviceEventHandler added = d => events.Add("add " + d.SerialNumber + " " + d.State);
            AdbDeviceEventHandler removed = d => events.Add("remove " + d.SerialNumber);
            watcher.DeviceAddEvent += added;
            watcher.DeviceRemoveEvent += removed;
            string e;
            try
            {
                watcher.start();
                Assert.True(events.TryTake(out e, 20000));
                Assert.Equal("add " + phone.Serial + " " + AdbDevice.AdbDeviceState.STATUS_DEVICE, e);
                Assert.True(watcher.IsInDeviceActive(phone.Serial));

                phone.Adb("disconnect " + phone.Serial);
                Assert.True(events.TryTake(out e, 20000));
                Assert.Equal("remove " + phone.Serial, e);
                Assert.False(watcher.IsInDeviceActive(phone.Serial));
            }
            finally
            {
                watcher.stop();
                watcher.DeviceAddEvent -= added;
                watcher.DeviceRemoveEvent -= removed;
                phone.Connect();
            }
        }

        [Fact]
        public void ReadsThePropertiesAndTheAbi()
        {
            PropErrno props = Run<PropErrno>(new PropErrnoFactory(), "shell getprop");
            Assert.Same(AdbErrno.OK, props.Code);
            Assert.Equal("SP-1", props.Props["ro.product.model"]);
            Assert.Equal("867530912345678", props.Props["ro.ril.oem.imei"]);
            Assert.False(props.Props.ContainsKey("ro.build.version.sdk"));

            AbiErrno abi = Run<AbiErrno>(new AbiErrnoFactory(), "shell getprop ro.product.cpu.abi");
            Assert.Same(AdbErrno.OK, abi.Code);
            Assert.Equal("arm64-v8a", abi.Abi);
        }

        [Fact]
        public void AnUnsetAbiIsAShellErrorOfItsOwnType()
        {
            AbiErrno abi = Run<AbiErrno>(new AbiErrnoFactory(), "shell getprop no.such.property");
            Assert.Same(AdbErrno.SHELL_ERROR, abi.Code);
        }

        [Fact]
        public void InstallsListsAndUninstallsAnApk()
        {
            string apk = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adb", "standin.apk");
            Assert.Same(AdbErrno.OK, Run<InstallErrno>(new InstallErrnoFactory(), "install \"" + apk + "\"").Code);

            PackageErrno packages = Run<PackageErrno>(new PackageErrnoFactory(), "shell pm list packages -f");
            Assert.Equal("/data/app/com.example.standin-1/base.apk", packages.Packages["com.example.standin"]);
            Assert.Equal("/system/app/Settings/Settings.apk", packages.Packages["com.android.settings"]);

            Assert.Same(AdbErrno.OK, Run<UninstallErrno>(new UninstallErrnoFactory(), "uninstall com.example.standin").Code);
            Assert.Same(AdbErrno.FAILED, Run<UninstallErrno>(new UninstallErrnoFactory(), "uninstall com.example.standin").Code);
            packages = Run<PackageErrno>(new PackageErrnoFactory(), "shell pm list packages -f");
            Assert.False(packages.Packages.ContainsKey("com.example.standin"));
        }

        [Fact]
        public void PushesAndPullsAFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string local = Path.Combine(dir, "note.txt"), back = Path.Combine(dir, "back.txt");
                File.WriteAllText(local, "from the PC\n");
                Assert.Same(AdbErrno.OK, Run<PushErrno>(new PushErrnoFactory(), "push \"" + local + "\" /sdcard/note.txt").Code);
                Assert.Same(AdbErrno.OK, Run<PullErrno>(new PullErrnoFactory(), "pull /sdcard/note.txt \"" + back + "\"").Code);
                Assert.Equal("from the PC\n", File.ReadAllText(back));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>With one phone on the server, a client with no serial addresses it.</summary>
        [Fact]
        public void TheTunnelForwardsAPortToThePhonesAgent()
        {
            TcpTunnel tunnel = new TcpTunnel(new AdbClient(null));
            tunnel.Init(new AndroidDaemonConfig2 { Server = "agent", Package = "com.android.settings" });
            ManualResetEventSlim connected = new ManualResetEventSlim();
            tunnel.Successed += (s, e) => connected.Set();
            try
            {
                tunnel.Start(1);
                Assert.True(connected.Wait(60000));
                Assert.True(tunnel.IsConnected);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + tunnel.connectedPort + "/com.android.settings");
                request.Method = "HEAD";
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                }
            }
            finally
            {
                tunnel.Close();
                phone.Adb("forward --remove-all");
            }
        }

        [Fact]
        public void TheMessagePortHandsAPhonesMessageToItsListener()
        {
            AdbClient client = new AdbClient(phone.Serial);
            MessagePort port = new MessagePort(client, new MessageSender(client, "agent"));
            BlockingCollection<JsonMessage> received = new BlockingCollection<JsonMessage>();
            port.addListeningHandler("p1", received.Add);
            port.active();
            try
            {
                Assert.Same(MessagePortState.ACTIVED, port.State);
                JsonMessage msg = null;
                // The phone's agent sends by broadcasting the port's action; it is sent again until
                // the receiving shell is up on the phone.
                for (int i = 0; i < 40 && msg == null; i++)
                {
                    phone.Adb("-s " + phone.Serial + " shell am broadcast -a " + MessagePort.ACTION_MESSAGE
                        + " --es data '{\\\"portId\\\":\\\"p1\\\",\\\"verb\\\":\\\"hello\\\"}'");
                    received.TryTake(out msg, 500);
                }
                Assert.NotNull(msg);
                Assert.Equal("hello", msg[MessageSender.KEY_VERB]);
            }
            finally
            {
                port.disactive();
            }
            Assert.Same(MessagePortState.DISACTIVED, port.State);
        }
    }
}
