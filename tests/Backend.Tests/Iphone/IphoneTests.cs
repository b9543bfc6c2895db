using System;
using System.Linq;
using System.Threading;
using IphoneConnection;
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
