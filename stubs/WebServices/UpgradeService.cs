// Stand-in for the upgrade server: 007 VersionInfo.GetNewVersion's check against the latest version
// held in data/files/configuration.xml, and 005 VersionInfo's updateBegin/updateFinished notices.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Xml;

namespace WebServices
{
    internal static class UpgradeService
    {
        /// <summary>Serial numbers of upgrades begun and not yet finished.</summary>
        private static readonly HashSet<string> sRunning = new HashSet<string>();

        /// <summary>
        /// ?type=&amp;versioncode=&amp;isPub=: one welralix/updates/package when the held version of that
        /// client type is newer than the one sent, none when the client is up to date.
        /// </summary>
        public static void CheckUpdate(HttpListenerContext context, string rest)
        {
            NameValueCollection query = Program.Query(context);
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Program.DataFolder, "files", "configuration.xml"));
            XmlElement latest = (XmlElement)config.SelectSingleNode("/welralix/update-res");
            long held, sent;
            long.TryParse(latest.GetAttribute("versioncode"), out held);
            long.TryParse(query["versioncode"], out sent);
            string package = string.Empty;
            if (string.Equals(latest.GetAttribute("type"), query["type"], StringComparison.OrdinalIgnoreCase) && held > sent)
            {
                string force = latest.GetAttribute("forceupdate");
                package = string.Format("<package versioncode=\"{0}\" version=\"{1}\" forceupdate=\"{2}\" />", held,
                    SecurityElement.Escape(latest.GetAttribute("version")),
                    force == "1" || force.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
            }
            Program.Reply(context, 200, "text/xml", "<welralix><updates>" + package + "</updates></welralix>");
        }

        /// <summary>?serialNo=: {"success":"True"} (the client reads the value as a string) when a serial number is given.</summary>
        public static void UpdateBegin(HttpListenerContext context, string rest)
        {
            string serialNo = Program.Query(context)["serialNo"];
            bool success = !string.IsNullOrEmpty(serialNo);
            if (success)
            {
                lock (sRunning)
                {
                    sRunning.Add(serialNo);
                }
            }
            Program.ReplyJson(context, new Dictionary<string, string> { { "success", success.ToString() } });
        }

        /// <summary>?serialNo=: {"success":"True"} only for an upgrade begun and not finished before.</summary>
        public static void UpdateFinished(HttpListenerContext context, string rest)
        {
            string serialNo = Program.Query(context)["serialNo"];
            bool success;
            lock (sRunning)
            {
                success = serialNo != null && sRunning.Remove(serialNo);
            }
            Program.ReplyJson(context, new Dictionary<string, string> { { "success", success.ToString() } });
        }
    }
}
