using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Adb;
using Backend.Tests.Adb;
using FileManager;
using MobileBaseLib;
using TcpTunnelLibrary;
using Tools;
using Xunit;

namespace Backend.Tests.Tasks
{
    /// <summary>
    /// Uploads to the stand-in phone's HTTP file server, reached over 028's tunnel (adb forward to
    /// the phone's agent port).
    /// </summary>
    [Collection("AndroidPhone")]
    public class FileUploadTests
    {
        private readonly PhoneFixture phone;

        public FileUploadTests(PhoneFixture phone)
        {
            this.phone = phone;
        }

        private static string Take(BlockingCollection<string> items)
        {
            string item;
            Assert.True(items.TryTake(out item, 30000), "no upload status came");
            return item;
        }

        [Fact]
        public void UploadsAFileAndAFolderAndSolvesANameConflictByRenaming()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "folder", "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "new a");
            File.WriteAllText(Path.Combine(dir, "folder", "b.txt"), "b");
            File.WriteAllText(Path.Combine(dir, "folder", "sub", "c.txt"), "c");
            File.WriteAllText(Path.Combine(dir, "folder", "d.log"), "d");
            string target = Path.Combine(phone.StateDir, "fs", "sdcard", "Download");
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(target, "a.txt"), "old a");

            TcpTunnel tunnel = new TcpTunnel(new AdbClient(null));
            tunnel.Init(new AndroidDaemonConfig2 { Server = "agent", Package = "com.android.settings" });
            ManualResetEventSlim connected = new ManualResetEventSlim();
            tunnel.Successed += (s, e) => connected.Set();
            FileUploadManager manager = new FileUploadManager();
            BlockingCollection<string> statuses = new BlockingCollection<string>();
            try
            {
                tunnel.Start(1);
                Assert.True(connected.Wait(60000), "the tunnel did not connect");
                Uri folderUri = new Uri("http://127.0.0.1:" + tunnel.connectedPort + "/file/sdcard/Download");
                manager.IsConnected = true;
                manager.Start();

                FileUploadTask file = new FileTask("file", folderUri, Path.Combine(dir, "a.txt"));
                file.CallBack = (status, args) => { if (status != FileUploadTask.TaskStatus.Uploading) statuses.Add("file " + status); };
                manager.Add(file);
                Assert.Equal("file FileConflict", Take(statuses));
                manager.SolveFileConflict("file", FileConflictOperate.Rename, false);
                Assert.Equal("file Succeeded", Take(statuses));
                Assert.Equal("file UploadFinished", Take(statuses));
                Assert.Equal("old a", File.ReadAllText(Path.Combine(target, "a.txt")));
                Assert.Equal("new a", File.ReadAllText(Path.Combine(target, "a(1).txt")));

                // 014 passes the page's filter "txt" as "*.txt".
                FileUploadTask folder = new FolderTask("folder", folderUri, Path.Combine(dir, "folder"), new List<string> { "*.txt" });
                folder.CallBack = (status, args) => { if (status != FileUploadTask.TaskStatus.Uploading) statuses.Add("folder " + status); };
                manager.Add(folder);
                Assert.Equal("folder Succeeded", Take(statuses));
                Assert.Equal("folder Succeeded", Take(statuses));
                Assert.Equal("folder UploadFinished", Take(statuses));
                Assert.Equal("b", File.ReadAllText(Path.Combine(target, "b.txt")));
                Assert.Equal("c", File.ReadAllText(Path.Combine(target, "c.txt")));
                Assert.False(File.Exists(Path.Combine(target, "d.log")));

                // A task no worker has picked up yet is cancelled before it starts.
                FileUploadManager idle = new FileUploadManager();
                idle.Add(new FileTask("queued", folderUri, Path.Combine(dir, "a.txt")));
                Assert.True(idle.Remove("queued"));
            }
            finally
            {
                manager.Stop();
                tunnel.Close();
                phone.Adb("forward --remove-all");
                Directory.Delete(dir, true);
                Directory.Delete(target, true);
            }
        }
    }
}
