using System;
using System.IO;
using System.Linq;
using System.Threading;
using Backend.Tests.WebServices;
using ClientUtils;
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
    }
}
