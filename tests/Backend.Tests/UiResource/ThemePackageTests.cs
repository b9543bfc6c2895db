using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Backend.Tests.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Tools;
using UiResource;
using Xunit;

namespace Backend.Tests.UiResource
{
    public class ThemePackageTests
    {
        [Fact]
        public void DownloadsAThemePackageSwitchesToItAndReportsTheIcons()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string ui = Path.Combine(root, "ui");
            string theme = Path.Combine(root, "theme");
            Directory.CreateDirectory(ui);
            Directory.CreateDirectory(theme);
            File.WriteAllText(Path.Combine(ui, "index.html"), "base");
            File.WriteAllText(Path.Combine(ui, "about.html"), "base about");
            File.WriteAllText(Path.Combine(theme, "index.html"), "blue");
            File.WriteAllText(Path.Combine(theme, "VELRINIX.json"), "{\"taskbar\":\"Blue Client\",\"tray\":\"Blue Tray\"}");
            File.WriteAllText(Path.Combine(theme, "taskbar.ico"), "icon");
            string zip = Path.Combine(root, "blue.zip");
            new FastZip().CreateZip(zip, theme, true, null);
            Settings.UpgradeDir = Path.Combine(root, "upgrade") + Path.DirectorySeparatorChar;
            Settings.SwitchUiSavePath = root;
            File.WriteAllText(string.Format("{0}\\{1}", root, "SwitchUiPath.velrinix"), ui);

            using (LoopbackFileServer server = new LoopbackFileServer())
            {
                byte[] package = File.ReadAllBytes(zip);
                server.Files["/themes/blue.zip"] = package;
                BlockingCollection<int> states = new BlockingCollection<int>();
                ThemeResourcePackage themePackage = new ThemeResourcePackage();
                themePackage.ThemePackageName = "blue";
                themePackage.ToJsonDataString = (ok, data) => JsonConvert.SerializeObject(data);
                themePackage.ResourcePackageProgress += (rate, speed, status, statusStr, error) => states.Add(status);
                themePackage.DownloadResourcePackage(LoopbackFileServer.Md5(package), server.BaseUrl + "themes/blue.zip", "blue.zip");
                int state;
                while (states.TryTake(out state, 15000) && state != 6) { }
                Assert.Equal(6, state);
            }

            UiResourceManager manager = UiResourceManager.GetInstance();
            // The theme name is written beside the theme right after the install is reported.
            Assert.True(SpinWait.SpinUntil(() => manager.GetThemeOf("VELRINIX", "blue") != "", 5000));
            manager.Guid = "H2O/CustomThemeForC#(CN)/test";
            ThemeArgs taskbar = null, tray = null;
            manager.TaskbarThemeChanged += (s, e) => taskbar = e;
            manager.TrayThemeChanged += (s, e) => tray = e;

            Assert.Equal(1, manager.SetTheme("VELRINIX", "red", "MobileTheme"));
            Assert.Equal(0, manager.SetTheme("VELRINIX", "blue", "MobileTheme"));

            Assert.Equal("blue", manager.GetCurrentTheme());
            Assert.Equal("Blue Client", taskbar.DisplayName);
            Assert.Equal("Blue Tray", tray.DisplayName);
            Assert.Equal("icon", File.ReadAllText(Path.Combine(ui, taskbar.ThemeIconPath)));
            Assert.Equal("blue", Encoding.UTF8.GetString(manager.GetUiResource().GetData("/index.html")));
            Assert.Equal("base about", Encoding.UTF8.GetString(manager.GetUiResource().GetData("/about.html")));
        }
    }
}
