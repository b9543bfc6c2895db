// Stand-in for the XY app API (016 Tools.XYApi.XYZSWebApi with ApiUrl = http://127.0.0.1:port/xyapi):
// app lookups by bundle id in data/apps.json.
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace WebServices
{
    internal static class XYApiService
    {
        /// <summary>?bundleid=: the app's download info without its Sources; Status "3" (not downloadable) for an app not held.</summary>
        public static void Download(HttpListenerContext context, string rest)
        {
            string bundleId = Program.Query(context)["bundleid"];
            JObject app = Find((JArray)Program.DataJson(context, "apps.json"), bundleId);
            if (app == null)
            {
                app = new JObject { { "Status", "3" }, { "BundleId", bundleId } };
            }
            app.Remove("Sources");
            Program.ReplyJson(context, app);
        }

        /// <summary>?bundleid=: the app's download sources by type (jailbreak, sign, app) as {Type, Url}; none for an app not held.</summary>
        public static void AllDownload(HttpListenerContext context, string rest)
        {
            JObject app = Find((JArray)Program.DataJson(context, "apps.json"), Program.Query(context)["bundleid"]);
            JObject sources = new JObject();
            if (app != null && app["Sources"] is JObject)
            {
                foreach (JProperty source in ((JObject)app["Sources"]).Properties())
                {
                    sources[source.Name] = new JObject { { "Type", source.Name }, { "Url", source.Value } };
                }
            }
            Program.ReplyJson(context, sources);
        }

        public static JObject Find(JArray apps, string bundleId)
        {
            return apps.OfType<JObject>().FirstOrDefault(app => string.Equals((string)app["BundleId"], bundleId, StringComparison.OrdinalIgnoreCase));
        }
    }
}
