using System;
using System.IO;
using System.Linq;
using System.Threading;
using IphoneAddressList;
using IphoneConnection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.Iphone
{
    [Collection("Iphone")]
    public class IphoneTests
    {
        private readonly IphoneFixture f;

        public IphoneTests(IphoneFixture fixture)
        {
            f = fixture;
        }

        private bool Listed(string bundleId)
        {
            return f.Sdk.GetAppList(f.Id).Any(a => a.AppBundleId == bundleId);
        }

        [Fact]
        public void ConnectsPairedAndIsAuthorised()
        {
            Assert.True(f.Connect.Iphone.IsPaired);
            Assert.Equal("00008030-001A2B3C4D5E6F70", f.Connect.Iphone.DeviceId);
            Assert.True(f.Authorizing.WaitOne(2000));
        }

        [Fact]
        public void ListsApps()
        {
            var pages = f.Sdk.GetAppList(f.Id).Single(a => a.AppBundleId == "com.apple.Pages");
            Assert.Equal("10.3", pages.AppBundleShortVersion);
        }

        [Fact]
        public void InstallsAnIpaInOneStep()
        {
            Assert.Null(f.Sdk.InstallApp(f.Id, f.MakeIpa("com.example.one")));
            var app = f.Sdk.GetAppList(f.Id).Single(a => a.AppBundleId == "com.example.one");
            Assert.Equal("Demo & Co", app.AppName);
        }

        [Fact]
        public void UploadsAnIpaAndInstallsTheDeviceFile()
        {
            string devicePath;
            Assert.True(f.Sdk.UploadAppFile(f.Id, f.MakeIpa("com.example.two"), out devicePath));
            Assert.False(Listed("com.example.two"));
            Assert.Null(f.Sdk.InstallAppByDeviceFile(f.Id, devicePath));
            Assert.True(Listed("com.example.two"));
            // The uploaded file is used up by the install.
            Assert.NotNull(f.Sdk.InstallAppByDeviceFile(f.Id, devicePath));
        }

        [Fact]
        public void UninstallsAnApp()
        {
            Assert.True(f.Sdk.UninstallApp(f.Id, "com.tencent.xin"));
            Assert.False(Listed("com.tencent.xin"));
            Assert.False(f.Sdk.UninstallApp(f.Id, "com.tencent.xin"));
        }

        [Fact]
        public void ReadsDeviceDetailsAndCapacity()
        {
            Assert.Equal("iPhone12,1", f.Sdk.GetDeviceDetailInfo(f.Id).ProductType);
            string error;
            var capacity = f.Sdk.GetDeviceCapacity(f.Id, out error);
            Assert.Null(error);
            Assert.Equal("63840000000", capacity.DataCapacity);
            Assert.Equal(f.Sdk.GetAppList(f.Id).Count, capacity.AppCount);
        }

        [Fact]
        public void ReadsContactsSortedByLastName()
        {
            string error;
            var contacts = f.Sdk.GetContactData(f.Id, out error);
            Assert.Null(error);
            Assert.Equal(new[] { "Li", "Zhang" }, contacts.Select(c => c.LName).ToArray());
            Assert.Equal("13800138001", contacts[1].PhoneNumList[0].Value);
        }

        [Fact]
        public void BacksUpAndRestoresContacts()
        {
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                var backup = JObject.FromObject(IphoneAddressListHelper.GetContacts());
                Assert.Equal("13800138001", (string)backup.SelectToken("contacts[0].contact.phoneNumber[0].data"));
                backup.SelectToken("contacts[0].contact.firstname").Replace("Wu");
                IphoneAddressListHelper.Restore(backup.ToString());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            string error;
            var zhang = f.Sdk.GetContactData(f.Id, out error).Single(c => c.LName == "Zhang");
            Assert.Equal("Wu", zhang.FName);
            Assert.Equal("Shenzhen", zhang.AddressInfoList[0].City);
        }

        [Fact]
        public void RefusesAFileThatIsNoIpaAndAnUnknownPhone()
        {
            string path = Path.Combine(f.Dir, "plain.ipa");
            File.WriteAllText(path, "not a zip");
            Assert.NotNull(f.Sdk.InstallApp(f.Id, path));
            Assert.Empty(f.Sdk.GetAppList("999"));
        }

        [Fact]
        public void WithoutAppleComponentsTheConnectionAsksToInstallThem()
        {
            var connection = new IphoneMobileConnection();
            var asked = new ManualResetEvent(false);
            InstallIphoneDriverMode mode = InstallIphoneDriverMode.Exactly;
            connection.NotifyUserInstallIphoneDriver += (s, e) => { mode = e.InstallIphoneDriverMode; asked.Set(); };
            connection.Start();
            Assert.True(asked.WaitOne(5000));
            Assert.Equal(InstallIphoneDriverMode.None, mode);
            Assert.IsType<DownLoadIphoneDriverState>(connection.State);
            connection.Stop();
        }
    }
}
