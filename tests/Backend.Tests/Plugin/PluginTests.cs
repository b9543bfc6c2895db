using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tools;
using VELRINIX;
using WelraLix;
using Xunit;

namespace Backend.Tests.Plugin
{
    /// <summary>
    /// The page's jobs through FunctionLibrary.ReflectionInvoke, as the browser shell passes them;
    /// the answers come back as return values and as the scripts the plug-in runs in the page. No
    /// phone is connected (the client's adb commands and USB listing are not to be had here).
    /// </summary>
    [Collection("Plugin")]
    public class PluginTests
    {
        private readonly PluginFixture f;

        public PluginTests(PluginFixture fixture)
        {
            f = fixture;
        }

        /// <summary>The result envelope the page reads: [{"success":"true","dataInfo":...}].</summary>
        private static JToken Data(string json, bool success = true)
        {
            JObject result = (JObject)JArray.Parse(json)[0];
            Assert.Equal(success ? "true" : "false", (string)result["success"]);
            return result["dataInfo"];
        }

        [Fact]
        public void TheShellStartsThePluginAndCallsThePagesMethods()
        {
            Assert.Equal("True", f.Plugin.Eval(p => FunctionLibrary.Initialized.ToString()));
            Assert.Equal("file:///html/PC/DRATENIX/app.html", f.Plugin.Eval(p => p.Library.GetUiIndexFile()));
            Assert.Contains("GetMobileStatus : function", f.Plugin.Eval(p => FunctionLibrary.GetJavascriptExtensionText("VELRINIX")));
            Assert.Equal("", f.Plugin.Call("NoSuchFunction"));
            // The window's icons (from Resource.dll beside the program) are saved and handed to the browser.
            Assert.True(File.Exists(f.Plugin.Js("TaskBar")));
            Assert.True(File.Exists(f.Plugin.Js("Tray")));
            // An asynchronous call runs the view's method and sends its result to the callback.
            f.Plugin.Call("__AsyncInvoke", "GetCurrentTheme", "[]", "onAsync");
            Assert.Equal(f.Plugin.Call("GetCurrentTheme"), f.Plugin.Js("onAsync"));
        }

        [Fact]
        public void TheLoggedInUserAndTheClientsVersionReachThePage()
        {
            f.Plugin.Call("GetConfigInfo", "onConfig");
            JToken config = Data(f.Plugin.Js("onConfig"));
            Assert.Equal("120", (string)config["versionCode"]);
            Assert.Equal("Client", (string)config["name"]);
            Assert.Equal("Ann", f.Plugin.Eval(p => MonitorInfo.GetInstance().UserName));
            // The agreement's fields need the user and a phone: without a phone they are empty.
            f.Plugin.Call("GetProtocolInfo", "onProtocol");
            Assert.Empty(Data(f.Plugin.Js("onProtocol")));
            f.Plugin.Call("GetLoginUrl", "onLoginUrl");
            Assert.Equal("", (string)Data(f.Plugin.Js("onLoginUrl"))["url"]);
        }

        [Fact]
        public void WithoutAPhoneTheStatusAndThePhonesAppsSayNone()
        {
            f.Plugin.Call("GetMobileStatus", "onStatus");
            Assert.Equal("0", (string)Data(f.Plugin.Js("onStatus"))["connectResult"]);
            f.Plugin.Call("GetMobileInfo", "onInfo");
            Assert.Equal("", (string)Data(f.Plugin.Js("onInfo"))["$MobileModel"]);
            f.Plugin.Call("ListMobileApps", "user", "onApps");
            Assert.Contains("no android or iphone connected", (string)Data(f.Plugin.Js("onApps"), false));
            f.Plugin.Call("GetUpgradableAppList", "onUpgradable");
            Assert.Equal("no mobile connected!", (string)Data(f.Plugin.Js("onUpgradable"), false));
            f.Plugin.Call("RefreshMobilePicture", "onPicture");
            Data(f.Plugin.Js("onPicture"), false);
            // The full-screen window opens (on the display) with no picture to show.
            Assert.Equal("True", f.Plugin.Call("FullScreenMobilePicture"));
        }

        [Fact]
        public void AppsFromTheServerJsonAreDownloadedAndListed()
        {
            string id = Guid.NewGuid().ToString("N");
            string served = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServices", "data", "files", id + ".apk");
            // Content of its own (the client keeps a downloaded app under its MD5 across runs).
            File.WriteAllText(served, id);
            try
            {
                f.Plugin.Call("SetXFolder", "http://" + f.Web.Server + "/");
                f.Plugin.Call("DownloadApps", "{\"dlPackageInfo\":{\"id\":\"p" + id + "\",\"exInfo\":\"\"},\"dlAppInfo\":["
                    + "{\"id\":\"t1\",\"taskId\":\"a" + id + "\",\"phoneType\":\"android\",\"appname\":\"Standin\",\"match\":\"1\",\"md5\":\"" + MD5Helper.GetMd5OfFile(served) + "\",\"url\":\"" + id + ".apk\",\"path\":\"\\\\" + id + ".apk\"},"
                    + "{\"id\":\"t2\",\"taskId\":\"b" + id + "\",\"phoneType\":\"android\",\"appname\":\"Gone\",\"match\":\"1\",\"md5\":\"" + id + "\",\"url\":\"no-" + id + ".apk\",\"path\":\"\\\\no-" + id + ".apk\"}]}");
                f.Plugin.Js("SendVelrinixTaskInfo", "a" + id);
                f.Plugin.Js("onDownloadAndRunList_uncurrent", "b" + id);

                f.Plugin.Call("GetAllDownloadList");
                JToken failed = Data(f.Plugin.Js("download", "b" + id)).Single(t => (string)t["taskId"] == "b" + id);
                Assert.Equal("downloadError", (string)failed["statusName"]);
                // The page hears of the download before the task joins the downloaded list.
                JToken downloaded = null;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    f.Plugin.Call("GetDownloadedList", "onDownloaded");
                    downloaded = Data(f.Plugin.Js("onDownloaded")).SingleOrDefault(t => (string)t["taskId"] == "a" + id);
                    return downloaded != null;
                }, 10000));
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes((string)downloaded["url"]));
                f.Plugin.Call("GetTaskIdArray", "onIds");
                JToken ids = Data(f.Plugin.Js("onIds"))[0];
                Assert.Contains("b" + id, ids["doingTaskList"].Select(t => (string)t));
                Assert.Contains("a" + id, ids["doneTaskList"].Select(t => (string)t));

                f.Plugin.Call("DeleteDownloadedTasks", "a" + id, true);
                f.Plugin.Call("DeleteTasks", "b" + id, true);
                f.Plugin.Call("GetTaskIdArray", "onIds");
                Assert.DoesNotContain("a" + id, Data(f.Plugin.Js("onIds")).ToString());
            }
            finally
            {
                File.Delete(served);
            }
        }

        [Fact]
        public void AnImportedAppIsQueuedOnceAsADownloadedAppWaitingForInstall()
        {
            string apk = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adb", "standin.apk");
            string copy = MD5Helper.GetMd5OfFile(apk) + ".apk";
            // The same file twice: two tasks of one app, of which one is queued.
            f.Plugin.Call("ImportCustomApp", JsonConvert.SerializeObject(new[] { apk, apk }), "true", "onImport");
            Data(f.Plugin.Js("onImport"));
            f.Plugin.Js("SendVelrinixTaskDownLoadStatus", copy);
            f.Plugin.Call("GetDownloadedList", "onDownloaded");
            JToken imported = Data(f.Plugin.Js("onDownloaded")).Single(t => ((string)t["url"]).EndsWith(copy));
            f.Plugin.Call("GetTaskIdArray", "onIds");
            Assert.Contains((string)imported["taskId"], Data(f.Plugin.Js("onIds"))[0]["doneTaskList"].Select(t => (string)t));
        }

        [Fact]
        public void AMalformedDownloadPathRequestPutsBackTheDefaultPaths()
        {
            f.Plugin.Eval(p => { VelrinixSetting.GetInstance().SetAppSavePath("/elsewhere"); return ""; });
            f.Plugin.Call("SetDownloadPath", "not json");
            string root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            Assert.Equal(Path.Combine(root, "app"), f.Plugin.Eval(p => VelrinixSetting.GetInstance().AppSavePath));
            Assert.Equal(Path.Combine(root, "firmware"), f.Plugin.Eval(p => VelrinixSetting.GetInstance().FirmwareSavePath));
        }

        [Fact]
        public void LocalStorageKeepsAValue()
        {
            f.Plugin.Call("SetLocalStorage", "FilterPhones", "138", "onSet");
            Data(f.Plugin.Js("onSet"));
            f.Plugin.Call("GetLocalStorage", "FilterPhones", "onGet");
            Assert.Contains("138", Data(f.Plugin.Js("onGet")).ToString());
        }

        [Fact]
        public void ABackupRecordIsWrittenAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                f.Plugin.Call("MobileInfoBackup", Path.Combine(dir, "phone"));
                Assert.Equal("True", f.Plugin.Call("PutMobileBackupInfo", "contacts", "count", "12"));
                f.Plugin.Call("MobileInfoRecover", Directory.GetFiles(dir, "phone_INFO_*.vdi").Single());
                Assert.Equal("12", f.Plugin.Call("GetMobileBackupInfo", "contacts", "count"));
                Assert.Equal("True", f.Plugin.Call("ClearMobileBackupInfo", "contacts"));
                Assert.Equal("", f.Plugin.Call("GetMobileBackupInfo", "contacts", "count"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AWebFileIsDownloadedAndFoundThere()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                f.Plugin.Call("SetXFolder", "http://" + f.Web.Server + "/");
                f.Plugin.Call("DownloadWebFile", "{\"url\":\"configuration.xml\",\"filePath\":\"" + dir.Replace("\\", "\\\\") + "\",\"fileName\":\"c.xml\",\"filetaskId\":\"w1\"}", "onWeb");
                f.Plugin.Js("downLoadFile", "\"TaskStates\":" + (int)NewTask.DownloadTaskStatus.DownloadSucceeded);
                Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServices", "data", "files", "configuration.xml")),
                    File.ReadAllText(Path.Combine(dir, "c.xml")));
                f.Plugin.Call("FileIsExist", "{\"localFilePath\":\"" + dir.Replace("\\", "\\\\") + "\",\"fileName\":\"c.xml\",\"IsCheckSize\":\"0\"}", "onExist");
                Data(f.Plugin.Js("onExist"));
            }
            finally
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void AThemeIsSetAndTheAutostartSwitchedOnAndOff()
        {
            f.Plugin.Call("SetTheme", "VELRINIX", "Blue", "MobileTheme", "onTheme");
            Assert.NotNull(Data(f.Plugin.Js("onTheme"))["Code"]);
            try
            {
                f.Plugin.Call("SetWinStart", "true", "onSetWin");
                Data(f.Plugin.Js("onSetWin"));
                f.Plugin.Call("GetWinStart", "onWin");
                Assert.Equal("success", (string)Data(f.Plugin.Js("onWin"))["state"]);
            }
            finally
            {
                f.Plugin.Call("SetWinStart", "false", "onSetWin");
            }
            f.Plugin.Call("GetWinStart", "onWin");
            Assert.Equal("fail", (string)Data(f.Plugin.Js("onWin"), false)["state"]);
        }

        [Fact]
        public void ContactsAndFoldersAnswerThePage()
        {
            f.Plugin.Call("GetContacts", "onContacts");
            Assert.Equal("democlient", (string)Data(f.Plugin.Js("onContacts"))["mWechat"]);
            f.Plugin.Call("BackupContacts", "onBackup");
            Assert.Contains("null mobile", (string)JObject.Parse(f.Plugin.Js("onBackup"))["Error"]);
            f.Plugin.Call("OpenFolder", "{\"folderPath\":\"/nonexistent-folder\"}", "onFolder");
            Assert.Equal("未和找文件夹", (string)Data(f.Plugin.Js("onFolder"))[0]["error"]);
            f.Plugin.Call("GetPlatformComponentStatus", "onPlatform", false);
            Assert.Equal("PC", (string)Data(f.Plugin.Js("onPlatform"))[0]["clientTypeMode"]);
            f.Plugin.Call("GetLocalRoms", "onRoms");
            Assert.Empty(Data(f.Plugin.Js("onRoms")));
        }
    }
}
