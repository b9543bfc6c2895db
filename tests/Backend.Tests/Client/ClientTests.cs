using System.Collections.Generic;
using System.IO;
using System.Threading;
using ClientUtils.CustomAppUtils;
using Tools;
using Xunit;

namespace Backend.Tests.Client
{
    [Collection("Client domain")]
    public class ClientTests
    {
        private readonly ClientDomainFixture f;

        public ClientTests(ClientDomainFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void ReadsTheVersionInfoAndChecksForANewVersion()
        {
            Assert.Equal("2.1.0|Mfbs|Client|//False|120/2.1.0/False", f.Client.CheckVersion());
        }

        [Fact]
        public void DownloadsAFirmwareFileAndListsTheLocalOnes()
        {
            string dir = Path.Combine(f.Dir, "roms");
            Directory.CreateDirectory(dir);
            string url = "http://" + f.Web.Server + "/roms/demo.velrinix";
            Assert.Equal(new[] { "demo|demo.velrinix|demo firmware image" }, f.Client.DownloadRom("demo", url, dir));
            // A failed download is not listed.
            Assert.Equal(new[] { "demo|demo.velrinix|demo firmware image" }, f.Client.DownloadRom("gone", url + ".missing", dir));
        }

        [Fact]
        public void AFirmwareDownloadPausedAndStartedAgainEndsOnceAndIsListed()
        {
            string dir = Path.Combine(f.Dir, "resumed");
            Directory.CreateDirectory(dir);
            Assert.Equal(new[] { "pauses 2", "DownloadSuccess", "again|again.velrinix" }, f.Client.PauseAndResumeRom("again", dir));
        }

        [Fact]
        public void ImportsLocalApksAsInstallTasks()
        {
            string apk = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Adb", "standin.apk");
            string dir = Path.Combine(f.Dir, "custom");
            List<NewTask> tasks = null;
            object error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            CustomAppManager.Instance.AppToTask(new List<string> { apk, "", Path.Combine(f.Dir, "client.config") }, dir, (t, e) => { tasks = t; error = e; done.Set(); });
            Assert.True(done.WaitOne(30000));
            Assert.Null(error);
            NewTask task = Assert.Single(tasks);
            Assert.Equal("com.example.standin", task.PackageName);
            Assert.Equal("android", task.PhoneType);
            Assert.EndsWith("1-android-app-import", task.ID);
            Assert.Equal(new FileInfo(apk).Length.ToString(), task.Size);
            Assert.True(File.Exists(Path.Combine(dir, MD5Helper.GetMd5OfFile(apk) + ".apk")));
        }
    }
}
