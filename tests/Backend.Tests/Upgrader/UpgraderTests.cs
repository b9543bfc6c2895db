using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Backend.Tests.Upgrader
{
    public class UpgraderTests : IClassFixture<UpgraderFixture>
    {
        private readonly UpgraderFixture fixture;

        public UpgraderTests(UpgraderFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GetConfigInfoAnswersTheCurrentAndTheLatestConfiguration()
        {
            using (Install install = new Install(fixture, string.Empty))
            {
                install.Upgrader.Call("getConfigInfo", "false", "current");
                install.Upgrader.Call("getConfigInfo", "true", "latest");
                string calls = install.Upgrader.PageCalls();
                Assert.Contains("current([{\"success\":\"true\",\"dataInfo\":{\"versionCode\":100,\"version\":\"2.0.0\",\"clientVersionId\":\"up-100\","
                    + "\"clientType\":\"Mfbs\",\"clientName\":\"Client\",\"upgradeDescription\":\"Line one</br>Line two\"}}])", calls);
                Assert.Contains("latest([{\"success\":\"true\",\"dataInfo\":{\"versionCode\":120,\"version\":\"2.1.0\",\"clientVersionId\":\"up-120\","
                    + "\"clientType\":\"Mfbs\",\"clientName\":\"Client\",\"upgradeDescription\":\"Faster installs.</br>Fewer errors.\"}}])", calls);
            }
        }

        [Fact]
        public void UpgradeReplacesTheFilesOfTheNewerPackageAndSendsTheNotices()
        {
            using (Install install = new Install(fixture, string.Empty))
            {
                install.Upgrader.Call("upgradeStart");
                Assert.True(Until(() => fixture.Requested("updateFinished?serialNo=up-120 -> 200")));
                Assert.True(fixture.Requested("updateBegin?serialNo=up-120 -> 200"));
                Assert.False(fixture.Requested("res_100.zip")); // no newer than the installed res package
                Assert.Equal(fixture.Content, File.ReadAllBytes(install.AppFile));
                Assert.Equal("lib", File.ReadAllText(Path.Combine(install.Root, "fbs", "plugins.v2", "lib.dat")));
                Assert.Contains("versioncode=\"120\"", File.ReadAllText(Path.Combine(install.Root, "update", "client", "configuration.xml")));
                string calls = install.Upgrader.PageCalls();
                Assert.Matches("tasking\\(\\[\\{\"success\":\"true\",\"dataInfo\":\\{\"progressRate\":\"\\d+%\",\"status\":\"downloading\"", calls);
                Assert.Contains("tasking([{\"success\":\"true\",\"dataInfo\":{\"progressRate\":\"100%\",\"status\":\"downloadSuccess\"}}])", calls);
            }
        }

        [Fact]
        public void StoppedUpgradeResumesItsDownloadWhenStartedAgain()
        {
            using (Install install = new Install(fixture, string.Empty))
            {
                install.Upgrader.HoldAtFirstProgress();
                install.Upgrader.Call("upgradeStart");
                Assert.True(install.Upgrader.AtProgress());
                install.Upgrader.Call("upgradeStop");
                install.Upgrader.Go();
                install.Upgrader.Call("upgradeStart");
                Assert.True(Until(() => fixture.Requested("updateFinished?serialNo=up-120 -> 200")));
                Assert.True(fixture.Requested("GET /fbs_120.zip -> 206")); // the rest of the partial download
                Assert.Equal(fixture.Content, File.ReadAllBytes(install.AppFile));
                Assert.DoesNotContain("downloadFailed", install.Upgrader.PageCalls());
            }
        }

        [Fact]
        public void AConfigurationThatCannotBeFetchedReportsFileOfConfig()
        {
            using (Install install = new Install(fixture, "/missing"))
            {
                install.Upgrader.Call("upgradeStart");
                Assert.True(Until(() => install.Upgrader.PageCalls().Contains("fileOfConfig()")));
                Assert.False(fixture.Requested("updateBegin"));
            }
        }

        [Fact]
        public void APackageFailingItsMd5IsReportedAndNotInstalled()
        {
            using (Install install = new Install(fixture, "/badmd5"))
            {
                install.Upgrader.Call("upgradeStart");
                Assert.True(Until(() => install.Upgrader.PageCalls().Contains("{\"progressRate\":\"0%\",\"status\":\"downloadFailed\"}")));
                Assert.Equal("old", File.ReadAllText(install.AppFile));
                Assert.False(fixture.Requested("updateFinished"));
            }
        }

        [Fact]
        public void APackageThatDoesNotUnzipIsReportedAndEndsTheUpgrade()
        {
            using (Install install = new Install(fixture, "/badzip"))
            {
                install.Upgrader.Call("upgradeStart");
                Assert.True(Until(() => install.Upgrader.PageCalls().Contains("{\"progressRate\":\"0%\",\"status\":\"downloadFailed\"}")));
                Assert.Contains("versioncode='100'", File.ReadAllText(Path.Combine(install.Root, "update", "client", "configuration.xml")));
                Assert.False(fixture.Requested("updateFinished"));
            }
        }

        private static bool Until(Func<bool> condition)
        {
            for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 30000; Thread.Sleep(50))
            {
                if (condition()) return true;
            }
            return false;
        }

        /// <summary>
        /// An install folder in a temp folder: fbs/app.dat and the upgrader's folder update/client, with the
        /// current configuration.xml and the test output linked in as its bin; the upgrader runs there in an
        /// AppDomain of its own, whose app settings point it at the stand-in (path: under the served files).
        /// </summary>
        private sealed class Install : IDisposable
        {
            public readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            public readonly string AppFile;
            public readonly UpgraderSide Upgrader;
            private readonly AppDomain domain;

            public Install(UpgraderFixture fixture, string path)
            {
                fixture.Clear();
                string client = Path.Combine(Root, "update", "client");
                Directory.CreateDirectory(client);
                Directory.CreateDirectory(Path.Combine(Root, "fbs"));
                AppFile = Path.Combine(Root, "fbs", "app.dat");
                File.WriteAllText(AppFile, "old");
                File.WriteAllText(Path.Combine(client, "configuration.xml"), "<welralix><update-res versioncode='100' version='2.0.0' datetime='2023/01/01 00:00:00'"
                    + " type='Mfbs' clientVersionId='up-100' ispub='1'><name>Client</name><upgradeDescription>Line one\nLine two</upgradeDescription>"
                    + "<Packages><Package versioncode='100' type='fbs' /><Package versioncode='100' type='res' /></Packages></update-res></welralix>");
                File.WriteAllText(Path.Combine(client, "app.config"), "<configuration><appSettings>"
                    + "<add key='upgradeServer' value='" + fixture.Server + path + "' />"
                    + "<add key='upgradeApiServer' value='" + fixture.Server + "/upgradeApi' />"
                    + "</appSettings></configuration>");
                Run("ln", "-s \"" + AppDomain.CurrentDomain.BaseDirectory + "\" \"" + Path.Combine(client, "bin") + "\"");
                domain = AppDomain.CreateDomain("upgrader", null, new AppDomainSetup
                {
                    ApplicationBase = client + "/", // a program's base directory ends in a separator
                    PrivateBinPath = "bin",
                    ConfigurationFile = Path.Combine(client, "app.config"),
                });
                Upgrader = (UpgraderSide)domain.CreateInstanceAndUnwrap(typeof(UpgraderSide).Assembly.FullName, typeof(UpgraderSide).FullName);
                Upgrader.Start();
            }

            public void Dispose()
            {
                Upgrader.Close();
                AppDomain.Unload(domain);
                Run("rm", "-rf \"" + Root + "\""); // not into the linked bin
            }

            private static void Run(string program, string arguments)
            {
                Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }).WaitForExit();
            }
        }
    }
}
