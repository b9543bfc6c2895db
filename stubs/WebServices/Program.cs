// Stand-in for the product's web services, which cannot be had here: the login server (044), the
// login-config XML (045), the upgrade server (007 check, 005 notices and configuration.xml), the SOAP
// service SampOutWebService (008/049), the XY app API (016 XYZSWebApi) and plain file downloads. One
// HttpListener on 127.0.0.1; every answer is worked out from the request and the data folder.
// Usage: WebServices.exe <port> <dataFolder>
//   dataFolder/accounts.xml      accounts that may log in (LoginService)
//   dataFolder/LoginConfig.xml   the login-config XML; "{server}" stands for this server's address
//   dataFolder/models.json       phone models (SampOutService): {databaseVersion, models: [MobilePhone]}
//   dataFolder/apps.json         apps (XYApiService, SampOutService.appTransfer): [{Id, BundleId, Title,
//                                Version, Size, ..., Sources: {type: url}}]; "{server}" as above
//   dataFolder/files/            served as plain downloads (Range supported); files/configuration.xml
//                                is the latest client version this server holds (UpgradeService)
//   dataFolder/files/mobile      the model database getMobileSynData offers, when there (SampOutService)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServices
{
    /// <summary>Answers one request; rest is the part of the path after a prefix route.</summary>
    internal delegate void Handler(HttpListenerContext context, string rest);

    internal static class Program
    {
        public static string DataFolder;

        /// <summary>
        /// The one dispatch: a path, or a prefix ending in '/'. Anything else is a file download.
        /// The login paths are those that data/LoginConfig.xml names under its UrlContext.
        /// </summary>
        private static readonly Dictionary<string, Handler> Routes = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase)
        {
            { "/xml/ServerTest.xml", LoginService.LoginConfig },
            { "/nc/login", LoginService.Login },
            { "/nc/logout", LoginService.Logout },
            { "/webapi/login/byAccount/", LoginService.StaffLogin },
            { "/welralix/api/update/pubapi/checkupdate", UpgradeService.CheckUpdate },
            { "/upgradeApi/api/updatePackageNotify/updateBegin", UpgradeService.UpdateBegin },
            { "/upgradeApi/api/updatePackageNotify/updateFinished", UpgradeService.UpdateFinished },
            { "/SampOutWebService.asmx", SampOutService.Invoke },
            { "/SampOutWebService.asmx/", SampOutService.ReadBack },
            { "/xyapi/app/download", XYApiService.Download },
            { "/xyapi/app/alldownload", XYApiService.AllDownload },
        };

        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: WebServices.exe <port> <dataFolder>");
                return 2;
            }
            DataFolder = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("WebServices listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Serve(context));
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            try
            {
                Handler handler = null;
                string rest = null;
                foreach (KeyValuePair<string, Handler> route in Routes)
                {
                    if (path.Equals(route.Key, StringComparison.OrdinalIgnoreCase)
                        || (route.Key.EndsWith("/") && path.StartsWith(route.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        handler = route.Value;
                        rest = path.Substring(Math.Min(route.Key.Length, path.Length));
                        break;
                    }
                }
                if (handler != null)
                {
                    handler(context, rest);
                }
                else
                {
                    ServeFile(context, Uri.UnescapeDataString(path));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(path + ": " + e);
                try { Reply(context, 500, "text/plain", e.Message); } catch (Exception) { }
            }
            finally
            {
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.RawUrl + " -> " + context.Response.StatusCode);
                context.Response.Close();
            }
        }

        /// <summary>The query string, decoded as UTF-8.</summary>
        public static NameValueCollection Query(HttpListenerContext context)
        {
            string url = context.Request.RawUrl;
            int start = url.IndexOf('?');
            return HttpUtility.ParseQueryString(start < 0 ? string.Empty : url.Substring(start + 1));
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        public static void ReplyJson(HttpListenerContext context, object value)
        {
            Reply(context, 200, "application/json", JsonConvert.SerializeObject(value));
        }

        /// <summary>A JSON file of the data folder, "{server}" in it replaced by this server's address.</summary>
        public static JToken DataJson(HttpListenerContext context, string name)
        {
            string text = File.ReadAllText(Path.Combine(DataFolder, name));
            return JToken.Parse(text.Replace("{server}", context.Request.Url.GetLeftPart(UriPartial.Authority)));
        }

        /// <summary>A file under data/files; one byte range ("bytes=a-b", "bytes=a-", "bytes=-n") when asked.</summary>
        private static void ServeFile(HttpListenerContext context, string path)
        {
            string root = Path.Combine(DataFolder, "files");
            string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Reply(context, 404, "text/plain", "not found: " + path);
                return;
            }
            HttpListenerResponse response = context.Response;
            using (FileStream stream = File.OpenRead(file))
            {
                long length = stream.Length, start = 0, end = length - 1;
                response.AddHeader("Accept-Ranges", "bytes");
                string range = context.Request.Headers["Range"];
                if (range != null)
                {
                    Match match = Regex.Match(range.Trim(), @"^bytes=(\d*)-(\d*)$");
                    string from = match.Groups[1].Value, to = match.Groups[2].Value;
                    if (from.Length > 0)
                    {
                        start = long.Parse(from);
                        end = to.Length > 0 ? Math.Min(long.Parse(to), length - 1) : length - 1;
                    }
                    else if (to.Length > 0)
                    {
                        start = Math.Max(0, length - long.Parse(to));
                    }
                    if (!match.Success || (from.Length == 0 && to.Length == 0) || start >= length || end < start)
                    {
                        response.AddHeader("Content-Range", "bytes */" + length);
                        Reply(context, 416, "text/plain", "bad range: " + range);
                        return;
                    }
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + length);
                }
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = end - start + 1;
                if (context.Request.HttpMethod == "HEAD")
                {
                    return;
                }
                stream.Seek(start, SeekOrigin.Begin);
                byte[] buffer = new byte[81920];
                for (long left = end - start + 1; left > 0; )
                {
                    int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (read <= 0)
                    {
                        break;
                    }
                    response.OutputStream.Write(buffer, 0, read);
                    left -= read;
                }
            }
        }
    }
}
