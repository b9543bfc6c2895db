using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Backend.Tests.WebServices;
using ClientUtils;
using Tools;
using WelraLix;
using Xunit;

namespace Backend.Tests.Client
{
    /// <summary>
    /// The web-services stand-in, and an AppDomain for the client whose settings point at it (upgradeServer).
    /// The firmware downloads need a display (RomDownloadManager's Forms timer). Runs alone, after the
    /// parallel collections.
    /// </summary>
    public sealed class ClientDomainFixture : IDisposable
    {
        public readonly WebServicesFixture Web = new WebServicesFixture();
        public readonly ClientRunner Client;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly AppDomain domain;

        public ClientDomainFixture()
        {
            Display.Ensure();
            Directory.CreateDirectory(Dir);
            string config = Path.Combine(Dir, "client.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='upgradeServer' value='" + Web.Server
                + "/welralix/api/update/pubapi/checkupdate' /></appSettings></configuration>");
            domain = AppDomain.CreateDomain("client", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            Client = (ClientRunner)domain.CreateInstanceAndUnwrap(typeof(ClientRunner).Assembly.FullName, typeof(ClientRunner).FullName);
        }

        public void Dispose()
        {
            try { AppDomain.Unload(domain); } catch (CannotUnloadAppDomainException) { }
            Web.Dispose();
            Display.Release();
            Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition("Client domain", DisableParallelization = true)]
    public class ClientDomainCollection : ICollectionFixture<ClientDomainFixture>
    {
    }

    /// <summary>The client's calls, run in the fixture's AppDomain; async answers are awaited (bounded).</summary>
    public sealed class ClientRunner : MarshalByRefObject
    {
        /// <summary>"version|mode|name" of the installed configuration.xml, then the check's "versioncode/version/force"
        /// as installed and as if 100 were installed.</summary>
        public string CheckVersion()
        {
            VersionInfo current = VersionInfo.GetCurrentVersionInfo();
            string result = current.Version + "|" + current.ClientTypeMode + "|" + current.Name + "|" + Check(current);
            current.VersionCode = "100";
            return result + "|" + Check(current);
        }

        private static string Check(VersionInfo current)
        {
            string result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            VersionInfo.GetNewVersion(current, (latest, force) => { result = latest.VersionCode + "/" + latest.Version + "/" + force; done.Set(); });
            Assert.True(done.WaitOne(30000), "no answer");
            return result;
        }

        /// <summary>Downloads the firmware into dir: each progress report ("id status" of each), then the
        /// local firmware a new manager lists ("id|file|content").</summary>
        public string[] DownloadRom(string id, string url, string dir)
        {
            VelrinixSetting.GetInstance().SetFirmwareSavePath(dir);
            RomDownloadManager manager = new RomDownloadManager();
            ManualResetEvent finished = new ManualResetEvent(false);
            manager.RomDownloadProgress += roms =>
            {
                if (roms.Any(rom => rom.ID == id && rom.RomDownloadStauts != RomDownloadStauts.Downloading))
                {
                    finished.Set();
                }
            };
            Assert.True(manager.StartDownload(new RomDownloadInfo(id, id + ".velrinix", "", "", url, "", "", "", "Demo", "9")));
            Assert.True(finished.WaitOne(30000), "the download did not end");
            return new RomDownloadManager().GetDownloadedRoms().Select(rom => rom.ID + "|" + Path.GetFileName(rom.Path) + "|" + File.ReadAllText(rom.Path).Trim()).ToArray();
        }

        /// <summary>Starts a firmware download from a server that leaves the first two requests
        /// unanswered and sends the file for the third; pauses it and starts it again twice, then
        /// returns "pauses n" (the task's pause events), the first report of the download that is not
        /// "Downloading", and the local firmware ("id|file").</summary>
        public string[] PauseAndResumeRom(string id, string dir)
        {
            VelrinixSetting.GetInstance().SetFirmwareSavePath(dir);
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            AutoResetEvent asked = new AutoResetEvent(false);
            new Thread(() =>
            {
                for (int i = 0; ; i++)
                {
                    TcpClient client = server.AcceptTcpClient();
                    client.GetStream().Read(new byte[4096], 0, 4096);
                    if (i < 2)
                    {
                        asked.Set();
                        continue;
                    }
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 8\r\nConnection: close\r\n\r\nfirmware");
                    client.GetStream().Write(reply, 0, reply.Length);
                    client.Close();
                    return;
                }
            }) { IsBackground = true }.Start();
            RomDownloadManager manager = new RomDownloadManager();
            BlockingCollection<string> reports = new BlockingCollection<string>();
            manager.RomDownloadProgress += roms =>
            {
                foreach (RomDownloadInfo rom in roms.Where(rom => rom.ID == id && rom.RomDownloadStauts != RomDownloadStauts.Downloading))
                {
                    reports.Add(rom.RomDownloadStauts.ToString());
                }
            };
            string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/" + id + ".velrinix";
            Assert.True(manager.StartDownload(new RomDownloadInfo(id, id + ".velrinix", "", "", url, "", "", "", "Demo", "9")));
            RomDownloadTask task = ((List<RomDownloadTask>)typeof(RomDownloadManager).GetField("_tasks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).Single();
            DownloadTask download = (DownloadTask)typeof(RomDownloadTask).GetField("download", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(task);
            int pauses = 0;
            task.RomDownloadPaused += (sender, taskId, flag, message) => Interlocked.Increment(ref pauses);
            for (int round = 0; round < 2; round++)
            {
                Assert.True(asked.WaitOne(30000), "the download did not ask");
                manager.StopDownload(id);
                download.Join();
                manager.ReDownload(id);
            }
            string ended;
            reports.TryTake(out ended, 30000);
            server.Stop();
            return new[] { "pauses " + pauses, ended }.Concat(new RomDownloadManager().GetDownloadedRoms().Select(rom => rom.ID + "|" + Path.GetFileName(rom.Path))).ToArray();
        }
    }
}
