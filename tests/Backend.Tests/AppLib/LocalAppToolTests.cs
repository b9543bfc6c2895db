using System;
using System.Collections.Generic;
using System.IO;
using AppLib;
using Tools;
using Xunit;

namespace Backend.Tests.AppLib
{
    public class LocalAppToolTests
    {
        [Fact]
        public void ListsTheApksWithTheirPackagesFetchesOneByMd5AndDeletesIt()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string apk = Path.Combine(root, "games", "standin.apk");
            Directory.CreateDirectory(Path.GetDirectoryName(apk));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adb", "standin.apk"), apk);
            LocalAppTool.SetAppRootPath(root);

            App listed = Assert.Single(LocalAppTool.GetLocalApps());
            Assert.Equal("com.example.standin", listed.PackageName);

            string md5 = MD5Helper.GetMd5OfFile(apk);
            Assert.Null(LocalAppTool.FetchLocalApp(Path.Combine("games", "standin.apk"), "0" + md5.Substring(1), "7", 1));
            App fetched = LocalAppTool.FetchLocalApp(Path.Combine("games", "standin.apk"), md5, "7", 1);
            Assert.Equal("7", fetched.Id);

            LocalAppTool.DeleteLocalApp(new List<App> { fetched });
            Assert.False(Directory.Exists(Path.GetDirectoryName(apk)));
        }
    }
}
