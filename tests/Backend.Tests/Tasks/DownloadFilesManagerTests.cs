using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using TaskManagerUtils;
using Tools;
using Xunit;

namespace Backend.Tests.Tasks
{
    public class DownloadFilesManagerTests : IDisposable
    {
        private readonly LoopbackFileServer server = new LoopbackFileServer();
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly DownloadFilesManager manager = new DownloadFilesManager();
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();

        public DownloadFilesManagerTests()
        {
            manager.DownloadPaused += (s, e) => events.Add("paused " + e.Task.ID);
            manager.DownloadSucceeded += (s, e) => events.Add("succeeded " + e.Task.ID);
            manager.DownloadFailed += (s, e) => events.Add("failed " + e.Task.ID);
            manager.Start();
        }

        public void Dispose()
        {
            manager.Stop();
            server.Dispose();
        }

        private string NextEvent()
        {
            string e;
            Assert.True(events.TryTake(out e, 15000), "no download event within 15 s");
            return e;
        }

        private NewTask AddFile(string id, byte[] data, string md5)
        {
            server.Files["/" + id] = data;
            NewTask task = new NewTask(id, md5, server.BaseUrl + id, Path.Combine(dir, id + ".apk"), false, NewTask.DownloadTaskType.Tasking);
            manager.AddTask(task);
            return task;
        }

        [Fact]
        public void ResumesAPausedDownloadAndSkipsAFileWhoseMd5AlreadyMatches()
        {
            byte[] data = LoopbackFileServer.RandomBytes(512 * 1024);
            server.Gated = "/app";
            NewTask task = AddFile("app", data, LoopbackFileServer.Md5(data));

            Assert.True(SpinWait.SpinUntil(() => task.AlreadyDownloadedSize == 64 * 1024, 15000));
            Assert.True(manager.PauseTask("app"));
            Assert.Equal("paused app", NextEvent());
            Assert.True(SpinWait.SpinUntil(() => !task.IsDownloadingLock, 15000));
            Assert.Equal(64 * 1024, new FileInfo(task.TempFilePos.TmpFilePath).Length);

            server.Gate.Set();
            manager.ResumeTask("app");
            Assert.Equal("succeeded app", NextEvent());
            Assert.Equal(data, File.ReadAllBytes(task.FilePath));
            Assert.False(File.Exists(task.TempFilePos.TmpFilePath));
            Assert.Equal(new[] { "/app", "/app bytes=65536-" }, server.Requests.ToArray());

            NewTask again = new NewTask("again", task.MD5, task.URL, task.FilePath, false, NewTask.DownloadTaskType.Tasking);
            manager.AddTask(again);
            Assert.Equal("succeeded again", NextEvent());
            Assert.Equal(2, server.Requests.Count);
        }

        [Fact]
        public void AnUpdatedFileReplacesItsTaskOnceAndIsRemovedWholly()
        {
            byte[] first = LoopbackFileServer.RandomBytes(1000), second = LoopbackFileServer.RandomBytes(1001);
            AddFile("upd", first, LoopbackFileServer.Md5(first));
            Assert.Equal("succeeded upd", NextEvent());
            AddFile("upd", second, LoopbackFileServer.Md5(second));
            Assert.Equal("succeeded upd", NextEvent());

            Assert.Single(manager.GetAllTaskList(), t => t.ID == "upd");
            manager.RemoveTask("upd");
            Assert.DoesNotContain(manager.GetAllTaskList(), t => t.ID == "upd");
        }

        [Fact]
        public void AFileWithTheWrongMd5FailsAndLeavesNothingBehind()
        {
            NewTask task = AddFile("bad", LoopbackFileServer.RandomBytes(1000), "00000000000000000000000000000000");

            Assert.Equal("failed bad", NextEvent());
            Assert.Contains("MD5", task.ErrorInfo);
            Assert.False(File.Exists(task.FilePath));
            Assert.False(File.Exists(task.TempFilePos.TmpFilePath));
        }

        [Fact]
        public void CacheResourcesFollowRedirectsOnTheSameHostOnly()
        {
            server.Files["/static.css"] = LoopbackFileServer.RandomBytes(100);
            server.Redirects["/same"] = server.BaseUrl + "static.css";
            server.Redirects["/other"] = server.BaseUrl.Replace("127.0.0.1", "localhost") + "static.css";

            manager.AddTaskForCacheResources("same", server.BaseUrl + "same", null, null, null, Path.Combine(dir, "same.css"));
            Assert.Equal("succeeded same", NextEvent());
            NewTask same = manager.GetSucceededTask("same");
            Assert.Equal(server.BaseUrl + "static.css", same.StaticUrl);
            Assert.Equal("\"/static.css\"", same.ETag);
            Assert.Equal(server.Files["/static.css"], File.ReadAllBytes(same.FilePath));

            manager.AddTaskForCacheResources("other", server.BaseUrl + "other", null, null, null, Path.Combine(dir, "other.css"));
            Assert.Equal("failed other", NextEvent());
            Assert.False(File.Exists(Path.Combine(dir, "other.css")));
        }
    }
}
