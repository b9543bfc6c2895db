using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Tools.XYApi
{
    /// <summary>
    /// XY应用接口：查询苹果应用的下载信息，并记住各应用最近一次的下载地址与保存路径。
    /// 接口地址由 ApiUrl 设置，请求为 GET，应答为JSON。
    /// </summary>
    public static class XYZSWebApi
    {
        /// <summary>
        /// 接口根地址（如 http://127.0.0.1:8080/xyapi）
        /// </summary>
        public static string ApiUrl { get; set; }

        private static string sChannelId;
        private static string sSubChannelId;

        private static Dictionary<string, KeyValuePair<string, string>> sAppleAppInfos = new Dictionary<string, KeyValuePair<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static void SetChannelInfo(string channelId, string subChannelId)
        {
            sChannelId = channelId;
            sSubChannelId = subChannelId;
        }

        /// <summary>
        /// 取该应用记下的下载地址与保存路径，没有时均为 null
        /// </summary>
        public static void GetAppleAppInfo(string packageName, out string requestUrl, out string cachePath)
        {
            requestUrl = null;
            cachePath = null;
            lock (sAppleAppInfos)
            {
                KeyValuePair<string, string> info;
                if (packageName != null && sAppleAppInfos.TryGetValue(packageName, out info))
                {
                    requestUrl = info.Key;
                    cachePath = info.Value;
                }
            }
        }

        public static void AddOrUpdateAppleAppInfo(string packageName, string requestUrl, string cachePath)
        {
            if (packageName == null)
                return;
            lock (sAppleAppInfos)
            {
                sAppleAppInfos[packageName] = new KeyValuePair<string, string>(requestUrl, cachePath);
            }
        }

        /// <summary>
        /// 应用的下载信息，请求或解析失败时返回 null
        /// </summary>
        public static XYAppInfo GetAppDownloadInfo(string bundleId, string cert, string udid, string version, bool isAppStore)
        {
            return request<XYAppInfo>("app/download", bundleId, cert, udid, version, isAppStore ? "1" : "0");
        }

        /// <summary>
        /// 应用各来源（jailbreak、sign、app）的下载地址，请求或解析失败时返回 null
        /// </summary>
        public static Dictionary<string, XYAppUrlInfo> GetAppAllDownloadInfo(string bundleId, string cert, string udid, string version)
        {
            return request<Dictionary<string, XYAppUrlInfo>>("app/alldownload", bundleId, cert, udid, version, null);
        }

        private static T request<T>(string method, string bundleId, string cert, string udid, string version, string appStore) where T : class
        {
            try
            {
                StringBuilder url = new StringBuilder(ApiUrl.TrimEnd('/') + "/" + method + "?bundleid=" + Uri.EscapeDataString(bundleId ?? ""));
                string[,] parameters = { { "cert", cert }, { "udid", udid }, { "version", version }, { "appstore", appStore },
                    { "channel", sChannelId }, { "subchannel", sSubChannelId } };
                for (int i = 0; i < parameters.GetLength(0); i++)
                {
                    if (!string.IsNullOrEmpty(parameters[i, 1]))
                        url.Append("&" + parameters[i, 0] + "=" + Uri.EscapeDataString(parameters[i, 1]));
                }
                using (WebClient client = new WebClient() { Encoding = Encoding.UTF8 })
                {
                    return JsonConvert.DeserializeObject<T>(client.DownloadString(url.ToString()));
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(XYZSWebApi)).Error("XY接口请求失败：" + method + "," + bundleId, ex);
                return null;
            }
        }
    }

    /// <summary>
    /// 应用下载信息；Status 为 "3" 时不可下载
    /// </summary>
    public class XYAppInfo
    {
        public string Status { get; set; }
        public string Title { get; set; }
        public string BundleId { get; set; }
        public string ITunesId { get; set; }
        public string Version { get; set; }
        public string Type { get; set; }
        public string Size { get; set; }
        public string ResUrl { get; set; }
        /// <summary>
        /// 图标地址
        /// </summary>
        public string Src { get; set; }
        public string PListUrl { get; set; }
    }

    /// <summary>
    /// 一个下载来源：Type 为 jailbreak、sign 或 app
    /// </summary>
    public class XYAppUrlInfo
    {
        public string Type { get; set; }
        public string Url { get; set; }
    }
}
