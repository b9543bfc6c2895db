using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Backend.Tests.Iphone;
using ClientUtils;
using MobileBaseLib;
using MobileUtil2;
using Newtonsoft.Json.Linq;
using Tools;
using Xunit;

namespace Backend.Tests.Client
{
    /// <summary>The client's phone jobs over the stand-in iPhone, as the page's business layer calls them.</summary>
    [Collection("Iphone")]
    public class ClientIphoneTests : IClassFixture<ClientIphoneFixture>
    {
        private readonly IphoneFixture iphone;
        private readonly ClientIphoneFixture f;

        public ClientIphoneTests(IphoneFixture iphone, ClientIphoneFixture f)
        {
            this.iphone = iphone;
            this.f = f;
            if (f.Events.Count > 0 || f.Client.CurMobileInfo == null || f.Client.CurMobileInfo.Connectstatu != VelrinixMobileInfo.ConnectStatus.CONNECTED)
            {
                Assert.StartsWith("add ", f.Take());
            }
        }

        private List<VelrinixAppInfo> Apps()
        {
            object apps = null;
            ManualResetEvent done = new ManualResetEvent(false);
            f.Client.ListMobileApps("", (ok, data) => { apps = ok ? data : null; done.Set(); });
            Assert.True(done.WaitOne(20000));
            return Assert.IsType<List<VelrinixAppInfo>>(apps);
        }

        [Fact]
        public void APhoneConnectsWithItsInfoAndIsReportedGone()
        {
            Assert.Equal(VelrinixMobileInfo.OsTypes.IPHONE, f.Client.CurMobileInfo.OsType);
            Assert.Equal("00008030-001A2B3C4D5E6F70", f.Client.IphoneUDID);
            Assert.True(f.Client.IsIphoneAuth);

            // The page's InitMobileManager starts the watch again: each phone event is still handled once.
            f.Client.InitMobileManager(true);
            f.Unplug();
            Assert.Equal("remove iPhone 11 DISCONNECT", f.Take());
            Assert.Null(f.Client.IphoneUDID);
            f.Plug();
            Assert.Equal("add IPHONE iPhone 11 CONNECTED", f.Take());
            Assert.False(f.Events.TryTake(out string again, 3000), again);
        }

        [Fact]
        public void ListsThePhonesAppsAndItsStorage()
        {
            Assert.Contains(Apps(), app => app.packageName == "com.tencent.xin" && app.name == "WeChat" && app.versionName == "8.0.2");
            Assert.Equal(31250000000L, f.Client.CurMobileInfo.SystemAvailableCapacity);
            // The storage refresh reads an Android phone's sizes; an iPhone gives none.
            Assert.Null(f.Client.RefreshStorageInfo());
            // The screenshot is an Android phone's (and its command is hidden).
            Assert.False(f.Client.FetchImage(Path.Combine(f.Dir, "shot.png")));
        }

        [Fact]
        public void UninstallsAppsInBatch()
        {
            IMobile phone = (IMobile)typeof(WelraLix.VelrinixClient).GetField("m_mobile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f.Client);
            phone.install(iphone.MakeIpa("com.example.one"), ApkInstallLocationMode.Auto, true);
            phone.install(iphone.MakeIpa("com.example.two"), ApkInstallLocationMode.Auto, true);
            List<string> done = new List<string>();
            ManualResetEvent all = new ManualResetEvent(false);
            EventHandler<UninstallTaskArgs> onDone = (s, e) => { lock (done) done.Add(e.PackageName + " " + e.TaskStatus); if (e.IsAllCompleted) all.Set(); };
            Uninstaller.GetInstance().UninstallSuccess += onDone;
            Uninstaller.GetInstance().UninstallFailed += onDone;
            try
            {
                Uninstaller.GetInstance().AddTask(new List<PackageTask> { new PackageTask("com.example.one"), new PackageTask("com.example.two"), new PackageTask("com.example.two") });
                Assert.True(all.WaitOne(20000));
            }
            finally
            {
                Uninstaller.GetInstance().UninstallSuccess -= onDone;
                Uninstaller.GetInstance().UninstallFailed -= onDone;
            }
            Assert.Equal(new[] { "com.example.one UNINSTALLSUCCESS", "com.example.two UNINSTALLSUCCESS" }, done);
            Assert.DoesNotContain(Apps(), app => app.packageName.StartsWith("com.example."));
        }

        [Fact]
        public void BacksUpAndRestoresTheIphonesContacts()
        {
            JObject backup = JObject.FromObject(f.Client.BackupContacts());
            JToken li = backup.SelectTokens("contacts[*].contact").Single(c => (string)c["lastname"] == "Li");
            li["firstname"] = "Wen";
            f.Client.RestoreContacts(backup.ToString());
            string error;
            Assert.Equal("Wen", iphone.Sdk.GetContactData(iphone.Id, out error).Single(c => c.LName == "Li").FName);
        }
    }
}
