using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Backend.Tests.WebServices
{
    /// <summary>
    /// Starts the stand-in (stubs/WebServices) under mono on a free port with WebServices/data, and an
    /// AppDomain for the client whose app settings point at it, as a client's .exe.config would.
    /// </summary>
    public sealed class WebServicesFixture : IDisposable
    {
        public readonly string Server;
        public readonly ClientSide Client;
        private readonly Process process;
        private readonly AppDomain domain;

        public WebServicesFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Server = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string bin = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(bin, "WebServices.exe"), Server.Split(':')[1], Path.Combine(bin, "WebServices", "data")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            ManualResetEvent listening = new ManualResetEvent(false);
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.Contains("listening")) listening.Set(); };
            process.BeginOutputReadLine();
            if (!listening.WaitOne(30000))
            {
                Dispose();
                throw new InvalidOperationException("the WebServices stand-in did not start");
            }

            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            File.WriteAllText(config, "<configuration><appSettings>"
                + "<add key='loginConfigUrl' value='http://" + Server + "/xml/ServerTest.xml' />"
                + "<add key='webApiUri' value='http://" + Server + "/webapi/' />"
                + "<add key='upgradeServer' value='" + Server + "/welralix/api/update/pubapi/checkupdate' />"
                + "<add key='upgradeApiServer' value='" + Server + "/upgradeApi' />"
                + "</appSettings></configuration>");
            domain = AppDomain.CreateDomain("client", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config });
            Client = (ClientSide)domain.CreateInstanceAndUnwrap(typeof(ClientSide).Assembly.FullName, typeof(ClientSide).FullName);
        }

        public void Dispose()
        {
            if (domain != null)
            {
                try { AppDomain.Unload(domain); } catch (CannotUnloadAppDomainException) { }
            }
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit(5000);
            }
            process.Dispose();
        }
    }
}
