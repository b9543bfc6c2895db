using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Backend.Tests.BugLogUploader
{
    public class BugLogUploaderTests
    {
        [Fact]
        public async Task UploadsTheLogFolderToTheServerItsSettingNames()
        {
            Logger.Logger.GetLogger(this).Info("bug log test"); // the log folder it sends
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            Task<byte[]> received = Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                context.Response.Close();
                return body.ToArray();
            });
            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"bugLogServer\" value=\"http://127.0.0.1:" + port + "/\" /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("BugLogUploader", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.ExecuteAssemblyByName("BugLogUploader", "userPath", "description");
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
                string body = Encoding.ASCII.GetString(await received);
                Assert.Contains("PK", body);
                Assert.Contains("Backend.log", body);
            }
            finally
            {
                AppDomain.Unload(domain);
                server.Close();
            }
        }
    }
}
