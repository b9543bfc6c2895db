using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace Backend.Tests.Upgrader
{
    /// <summary>
    /// The web-services stand-in on a free port, serving a temp data folder: files/configuration.xml (the
    /// latest version, with a newer fbs package, fbs_120.zip, and a res package no newer than the installed
    /// one), the same under badmd5/ with a wrong MD5 and under badzip/ with a package of the right MD5 and size
    /// that is no zip (its bytes reversed), nothing under missing/. Needs a display (Display.Ensure).
    /// </summary>
    public sealed class UpgraderFixture : IDisposable
    {
        public readonly string Server;
        /// <summary>fbs/app.dat as the fbs package holds it (beside fbs/plugins.v2/lib.dat, "lib", in a folder whose name has a dot).</summary>
        public readonly byte[] Content = new byte[300000];
        private readonly List<string> requests = new List<string>();
        private readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Process server;

        public UpgraderFixture()
        {
            Display.Ensure();

            string package = Path.Combine(data, "package");
            Directory.CreateDirectory(Path.Combine(package, "fbs"));
            new Random(11).NextBytes(Content);
            File.WriteAllBytes(Path.Combine(package, "fbs", "app.dat"), Content);
            Directory.CreateDirectory(Path.Combine(package, "fbs", "plugins.v2"));
            File.WriteAllText(Path.Combine(package, "fbs", "plugins.v2", "lib.dat"), "lib");
            string files = Path.Combine(data, "files");
            Directory.CreateDirectory(Path.Combine(files, "badmd5"));
            string zip = Path.Combine(files, "fbs_120.zip");
            new FastZip().CreateZip(zip, package, true, null);
            File.Copy(zip, Path.Combine(files, "badmd5", "fbs_120.zip"));
            byte[] broken = File.ReadAllBytes(zip);
            Array.Reverse(broken);
            Directory.CreateDirectory(Path.Combine(files, "badzip"));
            File.WriteAllBytes(Path.Combine(files, "badzip", "fbs_120.zip"), broken);
            string md5, brokenMd5;
            using (MD5 hash = MD5.Create())
            {
                md5 = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(zip))).Replace("-", "");
                brokenMd5 = BitConverter.ToString(hash.ComputeHash(broken)).Replace("-", "");
            }
            string latest = "<welralix><update-res versioncode='120' version='2.1.0' datetime='2024/01/01 00:00:00' type='Mfbs' clientVersionId='up-120' ispub='1'>"
                + "<name>Client</name><upgradeDescription>Faster installs.\nFewer errors.</upgradeDescription><Packages>"
                + "<Package versioncode='120' type='fbs' md5='{0}' size='" + new FileInfo(zip).Length + "' /><Package versioncode='100' type='res' md5='' size='0' />"
                + "</Packages><KillProcess /><RunApp /></update-res></welralix>";
            File.WriteAllText(Path.Combine(files, "configuration.xml"), string.Format(latest, md5));
            File.WriteAllText(Path.Combine(files, "badmd5", "configuration.xml"), string.Format(latest, new string('0', 32)));
            File.WriteAllText(Path.Combine(files, "badzip", "configuration.xml"), string.Format(latest, brokenMd5));

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Server = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServices.exe"), Server.Split(':')[1], data));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            ManualResetEvent listening = new ManualResetEvent(false);
            server = Process.Start(start);
            server.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null) return;
                lock (requests) requests.Add(e.Data);
                if (e.Data.Contains("listening")) listening.Set();
            };
            server.BeginOutputReadLine();
            if (!listening.WaitOne(30000))
            {
                Dispose();
                throw new InvalidOperationException("the WebServices stand-in did not start");
            }
        }

        /// <summary>Whether the stand-in has logged a request line ("GET /x -> 200") holding text since the last Clear.</summary>
        public bool Requested(string text)
        {
            lock (requests) return requests.Exists(line => line.Contains(text));
        }

        public void Clear()
        {
            lock (requests) requests.Clear();
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
                server.WaitForExit(5000);
            }
            Display.Release();
            Directory.Delete(data, true);
        }
    }
}
