using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Adb;
using Tools;
using Xunit;

namespace Backend.Tests.Adb
{
    [CollectionDefinition("AndroidPhone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    /// <summary>
    /// The stand-in phone (stubs/AndroidPhone) on a free loopback port, connected to an adb server
    /// of its own on another free port; both are stopped at the end.
    /// </summary>
    public class PhoneFixture : IDisposable
    {
        private readonly Process phone;

        public string StateDir { get; private set; }
        public int AdbPort { get; private set; }
        public string Serial { get; private set; }

        public PhoneFixture()
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            StateDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Copy(Path.Combine(here, "Adb", "Phone"), StateDir);
            int phonePort = FreePort();
            Serial = "127.0.0.1:" + phonePort;
            string exe = Path.Combine(here, "AndroidPhone.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + phonePort + " \"" + StateDir + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            phone = Process.Start(info);
            phone.ErrorDataReceived += (s, e) => { };
            phone.BeginErrorReadLine();
            Assert.True(phone.StandardOutput.ReadLineAsync().Wait(20000), "the stand-in phone did not start");

            AdbPort = FreePort();
            AdbClient.ConfigPort(AdbPort);
            NewAdbDeviceWatcher.NewAdbDeviceWatcher.RedefineAdbPort(AdbPort);
            Assert.Same(AdbErrno.OK, AdbClientCore.startServer().Code);
            Connect();
        }

        /// <summary>adb connect, then waits until the phone is online.</summary>
        public void Connect()
        {
            Adb("connect " + Serial);
            for (int i = 0; i < 100 && !Adb("-s " + Serial + " get-state").Output.Contains("device"); i++)
            {
                Thread.Sleep(100);
            }
        }

        public CommandErrno Adb(string args)
        {
            return CommandHelper.excute(AdbClient.GetAdbExeName(), AdbClient.PrefixAdbArgs(args), true);
        }

        public void Dispose()
        {
            AdbClientCore.killServer();
            AdbClient.ConfigPort(0);
            phone.Kill();
            phone.WaitForExit(5000);
            Directory.Delete(StateDir, true);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
