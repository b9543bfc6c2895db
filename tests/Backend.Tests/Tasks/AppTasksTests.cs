using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Adb;
using Backend.Tests.Adb;
using Backend.Tests.WebServices;
using DynaimicInterface;
using DynaimicInterface.SolidTaskUtils;
using MobileBaseLib;
using MobileConnector;
using MobileUtil2;
using Tools;
using VELRINIX.BLL;
using Xunit;

namespace Backend.Tests.Tasks
{
    /// <summary>
    /// App tasks through the task manager as the client gets it (DynamicFactory.TaskManager()):
    /// downloaded from the web-services stand-in, then pushed and installed on the stand-in phone as
    /// far as the hidden adb commands let them, and the history read back after a restart (a second
    /// AppDomain).
    /// </summary>
    [Collection("AndroidPhone")]
    public class AppTasksTests : IClassFixture<WebServicesFixture>
    {
        private readonly PhoneFixture phone;
        private readonly WebServicesFixture web;

        public AppTasksTests(PhoneFixture phone, WebServicesFixture web)
        {
            this.phone = phone;
            this.web = web;
        }

        private static string Take(BlockingCollection<string> items)
        {
            string item;
            Assert.True(items.TryTake(out item, 120000), "no task event came");
            return item;
        }

        [Fact]
        public void ADownloadedAppGoesThroughPushAndInstallAndIsInTheHistoryAfterARestart()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string served = Path.Combine(bin, "WebServices", "data", "files", "apps", "standin.apk");
            Directory.CreateDirectory(Path.GetDirectoryName(served));
            File.Copy(Path.Combine(bin, "Adb", "standin.apk"), served, true);
            string md5 = MD5Helper.GetMd5OfFile(served);
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "TaskInfo.db");
            string file = Path.Combine(dir, "apps", md5 + ".apk");
            NewTask task = new NewTask("task1", md5, "http://" + web.Server + "/apps/standin.apk", file, false, NewTask.DownloadTaskType.Tasking) { PhoneType = "android" };

            ITaskManager manager = DynamicFactory.TaskManager();
            BlockingCollection<string> events = new BlockingCollection<string>();
            manager.DownloadSucceeded += (s, e) => events.Add("downloaded " + e.Task.ID);
            manager.PushSucceeded += (s, e) => events.Add("pushed " + e.Task.ID);
            manager.PushFailed += (s, e) => events.Add("push failed " + e.Task.ID);
            manager.InstallSucceeded += (s, e) => events.Add("installed " + e.Task.ID);
            manager.InstallFailed += (s, e) => events.Add("install failed " + e.Task.ID);
            AdbDevice device = new AdbDevice(phone.Serial, AdbDevice.AdbDeviceState.STATUS_DEVICE);
            AndroidMobile mobile = new AndroidMobile(new AdbConnector(null, device, null, null));
            mobile.setFunction(new AndroidFunction(device, null));
            try
            {
                manager.Init(ClientTypeMode.Tool, db);
                manager.LoadHistoryTask();
                manager.SetMobile(mobile);
                manager.StartInstaller();

                manager.AddTask(task, true);

                Assert.Equal("downloaded task1", Take(events));
                // Push and install to the phone are hidden adb commands (empty), so both fail: the
                // failed push still hands the app to the installer.
                Assert.Equal("push failed task1", Take(events));
                Assert.Equal("install failed task1", Take(events));
                Assert.Equal(NewTask.InstallTaskStatus.INSTALLFAILED, manager.GetDownloadedTaskList().Single().InstallStatus);

                for (int i = 0; i < 100 && Count(db, "DownloadedTaskInfoTable2") == 0; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(new[] { "task1 DownloadSucceeded " + file }, AfterARestart(history => history.Downloaded(db)));
            }
            finally
            {
                manager.StopInstaller();
                manager.SetMobile(null);
                File.Delete(served);
                Delete(dir);
            }
        }

        /// <summary>CheckDownloadTaskMD5: the server names the MD5 of the app it wants; a downloaded
        /// file with another MD5 is an old app, dropped (file too) and reported.</summary>
        [Fact]
        public void ADownloadedAppWhoseMd5IsNotTheOneTheServerNamesIsDroppedAsAnOldApp()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string served = Path.Combine(bin, "WebServices", "data", "files", "old.apk");
            File.Copy(Path.Combine(bin, "Adb", "standin.apk"), served, true);
            string md5 = MD5Helper.GetMd5OfFile(served);
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            NewTask task = new NewTask("old1", md5, "http://" + web.Server + "/old.apk", Path.Combine(dir, "old.apk"), false, NewTask.DownloadTaskType.Tasking);
            ITaskManager manager = DynamicFactory.TaskManager();
            BlockingCollection<string> events = new BlockingCollection<string>();
            EventHandler<TaskArgs> downloaded = (s, e) => events.Add("downloaded " + e.Task.ID);
            EventHandler<CheckOldAppResultEventArgs> oldApp = (s, e) => events.Add("old " + string.Join(",", e.TaskIdList));
            manager.DownloadSucceeded += downloaded;
            manager.CheckOldAppResult += oldApp;
            try
            {
                // No phone and installs only with a phone: the app stays downloaded.
                manager.InstallMode = InstallModeEnum.Local;
                manager.Init(ClientTypeMode.Tool, Path.Combine(dir, "TaskInfo.db"));
                manager.AddTask(task, true);
                Assert.Equal("downloaded old1", Take(events));
                // Listeners hear of the download before the task joins the downloaded list.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetDownloadedTaskList().Any(t => t.ID == "old1"), 10000));
                manager.CheckAppMD5("old1", md5.ToUpper());
                // A null MD5 names no app: the download stays.
                manager.CheckAppMD5("old1", null);
                Assert.Contains(manager.GetDownloadedTaskList(), t => t.ID == "old1");
                manager.CheckAppMD5("old1", new string('0', 32));
                Assert.Equal("old old1", Take(events));
                Assert.DoesNotContain(manager.GetDownloadedTaskList(), t => t.ID == "old1");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => !File.Exists(task.FilePath), 10000));
                Assert.Empty(events);
            }
            finally
            {
                manager.InstallMode = InstallModeEnum.Auto;
                manager.DownloadSucceeded -= downloaded;
                manager.CheckOldAppResult -= oldApp;
                File.Delete(served);
                Delete(dir);
            }
        }

        /// <summary>A download the user paused is still unfinished, and paused, after a restart.</summary>
        [Fact]
        public void APausedDownloadIsUnfinishedAfterARestart()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "TaskInfo.db");
            // A server that takes the connection and never answers: the download stays under way.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/app.apk";
            NewTask task = new NewTask("paused1", null, url, Path.Combine(dir, "app.apk"), false, NewTask.DownloadTaskType.Tasking);
            ITaskManager manager = DynamicFactory.TaskManager();
            try
            {
                manager.Init(ClientTypeMode.Tool, db);
                manager.AddTask(task, true);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.PauseTask("paused1"), 10000));
                for (int i = 0; i < 100 && Status(db, "paused1") != "Pause"; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(new[] { "paused1 Pause" }, AfterARestart(history => history.Unfinished(db)));
            }
            finally
            {
                manager.RemoveUnfinisedTask("paused1");
                silent.Stop();
                Delete(dir);
            }
        }

        /// <summary>What the client started again (a second AppDomain) reads from its history.</summary>
        private static string[] AfterARestart(Func<History, string[]> read)
        {
            AppDomain restarted = AppDomain.CreateDomain("restarted", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                return read((History)restarted.CreateInstanceAndUnwrap(typeof(History).Assembly.FullName, typeof(History).FullName));
            }
            finally
            {
                try { AppDomain.Unload(restarted); } catch (CannotUnloadAppDomainException) { }
            }
        }

        /// <summary>The task database is written in the background: its journal may come and go meanwhile.</summary>
        private static void Delete(string dir)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    Directory.Delete(dir, true);
                    return;
                }
                catch (IOException) when (i < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        private static string Status(string db, string id)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("select DownloadStatus from [TaskInfoTable] where ID = @id", connection))
                {
                    command.Parameters.AddWithValue("@id", id);
                    return command.ExecuteScalar() as string;
                }
            }
        }

        private static long Count(string db, string table)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("select count(*) from [" + table + "]", connection))
                {
                    return (long)command.ExecuteScalar();
                }
            }
        }

        /// <summary>The client started again: its task manager loads the history from the database.</summary>
        public sealed class History : MarshalByRefObject
        {
            public string[] Downloaded(string db)
            {
                return Load(db, manager => manager.GetDownloadedTaskList().Select(t => t.ID + " " + t.DownloadStatus + " " + t.FilePath));
            }

            public string[] Unfinished(string db)
            {
                return Load(db, manager => manager.GetAllDownloadTaskList().Select(t => t.ID + " " + t.DownloadStatus));
            }

            private static string[] Load(string db, Func<ITaskManager, IEnumerable<string>> read)
            {
                ITaskManager manager = DynamicFactory.TaskManager();
                manager.Init(ClientTypeMode.Tool, db);
                manager.LoadHistoryTask();
                string[] tasks = read(manager).ToArray();
                manager.Destroy();
                return tasks;
            }
        }
    }
}
