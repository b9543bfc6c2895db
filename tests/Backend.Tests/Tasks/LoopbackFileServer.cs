using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Backend.Tests.Tasks
{
    /// <summary>
    /// Serves files from memory on 127.0.0.1 (free port) for download tests: Range requests get 206,
    /// a matching If-None-Match gets 304, a path in Redirects gets 302. A file named in Gated sends
    /// its first 64 KB and then waits for Gate before sending the rest.
    /// </summary>
    public sealed class LoopbackFileServer : IDisposable
    {
        public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
        public readonly ConcurrentDictionary<string, string> Redirects = new ConcurrentDictionary<string, string>();
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(false);
        public string Gated;
        public readonly string BaseUrl;
        private readonly HttpListener listener = new HttpListener();

        public LoopbackFileServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            listener.BeginGetContext(Accept, null);
        }

        private void Accept(IAsyncResult result)
        {
            try
            {
                HttpListenerContext context = listener.EndGetContext(result);
                listener.BeginGetContext(Accept, null);
                Serve(context);
            }
            catch (Exception) { }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            response.KeepAlive = false;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string range = context.Request.Headers["Range"];
                Requests.Enqueue(path + (range == null ? "" : " " + range));
                string target;
                byte[] data;
                if (Redirects.TryGetValue(path, out target))
                {
                    response.StatusCode = 302;
                    response.RedirectLocation = target;
                }
                else if (!Files.TryGetValue(path, out data))
                {
                    response.StatusCode = 404;
                }
                else if (context.Request.Headers["If-None-Match"] == "\"" + path + "\"")
                {
                    response.StatusCode = 304;
                }
                else
                {
                    long start = range == null ? 0 : long.Parse(range.Substring(6).TrimEnd('-'));
                    if (start > 0)
                    {
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", "bytes " + start + "-" + (data.Length - 1) + "/" + data.Length);
                    }
                    response.AddHeader("ETag", "\"" + path + "\"");
                    response.ContentLength64 = data.Length - start;
                    int first = path == Gated && start == 0 ? 64 * 1024 : (int)(data.Length - start);
                    response.OutputStream.Write(data, (int)start, first);
                    response.OutputStream.Flush();
                    if (first < data.Length - start)
                    {
                        Gate.Wait(TimeSpan.FromSeconds(20));
                        response.OutputStream.Write(data, (int)start + first, (int)(data.Length - start) - first);
                    }
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }

        public void Dispose()
        {
            Gate.Set();
            listener.Close();
        }

        public static byte[] RandomBytes(int size)
        {
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            return data;
        }

        public static string Md5(byte[] data)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
