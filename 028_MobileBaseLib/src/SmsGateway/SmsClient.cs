/*
 * Talks to a remote package-manager HTTP API rooted at the given endpoint string. SendSms uploads
 * with a PUT and takes the first returned link. It then hands that link to a thread-pool loop that
 * polls the install status every five seconds through HttpGet and reports the outcome once through
 * the callback. SendSmsAndWait posts an uninstall request and blocks for the reply, returning
 * whether no failures were listed. Both parse replies with Newtonsoft.Json into the nested
 * SmsResponse type and log errors through Logger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Threading;
using Logger;

namespace SmsGateway
{
    class SmsClient
    {
        /// <summary>
        /// The private constructor means the class is used only through its static methods.
        /// </summary>
        private SmsClient()
        {
        }

        /// <summary>
        /// Returns as soon as polling is queued, and the final result arrives later on a
        /// thread-pool thread. When callback is null, the reply body is not read and no polling
        /// starts. The callback is also never called when the upload returns a non-throwing status
        /// other than OK, or an empty JSON object.
        /// </summary>
        public static void SendSms(String connectedIPEndPoint, String apkFilePath, String apkFileFilePath, Action<bool,String> callback)
        {
            try
            {
                // The endpoint is concatenated before formatting, so apkFilePath fills the {0}
                // placeholder: for example, endpoint E and path a.apk give
                // E/PackageManager/API/UploadPackage/a.apk.
                var request = (WebRequest.CreateDefault(new Uri(String.Format(connectedIPEndPoint + "/PackageManager/API/UploadPackage/{0}", apkFilePath))) as HttpWebRequest);
                request.Method = "PUT";
                var parameter = new Dictionary<String, String>();
                parameter.Add("FileName", apkFileFilePath);
                String jsonParam = JsonConvert.SerializeObject(parameter);
                // The body is a one-key JSON object such as {"FileName":"x"}, and ContentLength
                // must hold its UTF-8 byte count before the request stream is opened.
                byte[] bs = Encoding.UTF8.GetBytes(jsonParam);
                request.ContentLength = bs.Length;
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK && callback != null)
                    {
                        using (Stream s = response.GetResponseStream())
                        {
                            var response2 = new StreamReader(s, Encoding.UTF8).ReadToEnd();
                            // The reply is read as names mapped to lists of string maps. Only the
                            // first entry of the links list is used, and its href identifies the
                            // upload in later status checks.
                            var json = JsonConvert.DeserializeObject<Dictionary<String, List<Dictionary<String, String>>>>(response2);
                            if (json != null && json.Count > 0)
                            {
                                var links = json["links"];

                                String ReInstallHref = links[0]["href"];
                                // Polling runs on a thread-pool thread with no cap on attempts and
                                // ends only on a terminal state or a transport error.
                                ThreadPool.QueueUserWorkItem((o) =>
                                {
                                    while (true)
                                    {
                                        String errorMsg = null;
                                        // A non-OK status returns null with errorMsg still null,
                                        // so that case sleeps and polls again.
                                        String responseString = HttpGet(new Uri(String.Format(connectedIPEndPoint + "/PackageManager/API/CheckPackageInstallStatus/{0}", ReInstallHref)), out errorMsg);
                                        if (errorMsg == null && responseString == null)
                                        {
                                            Thread.Sleep(5000);
                                            continue;
                                        }
                                        if (errorMsg == null)
                                        {
                                            var respObj = JsonConvert.DeserializeObject<SmsResponse>(responseString);
                                            // Completed and FailedNeedRetry both end polling,
                                            // compared case-insensitively. Success requires an
                                            // empty failsms list, so a reply with one failed entry
                                            // gives callback(false, message).
                                            if (respObj.State.Equals("Completed", StringComparison.OrdinalIgnoreCase) || respObj.State.Equals("FailedNeedRetry", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (respObj.FailedSms.Count == 0)
                                                {
                                                    callback(true, null);
                                                }
                                                else
                                                {
                                                    callback(false, "응용프로그램 설치에 실패하였습니다.");
                                                }
                                                break;
                                            }
                                            else if (respObj.State.Equals("InvalidId", StringComparison.OrdinalIgnoreCase))
                                            {
                                                // An InvalidId state stops polling with a failure
                                                // message instead of retrying.
                                                callback(false, "설치 객체를 알 수 없습니다.");
                                                break;
                                            }
                                        }
                                        else {
                                            // Any exception inside HttpGet ends polling and passes
                                            // the full exception text to the callback.
                                            Logger.Logger.GetLogger(typeof(SmsClient)).Error("전송에러:" + errorMsg);
                                            callback(false, errorMsg);
                                            break;
                                        }
                                        // Any other state value waits five seconds and then polls
                                        // again.
                                        Thread.Sleep(5000);
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the upload, reading or parsing the reply, or the links lookup
                // land here and report failure once. Errors inside the polling loop are not caught
                // here because that loop runs on another thread.
                Logger.Logger.GetLogger(typeof(SmsClient)).Error("ApkTool : ", ex);
                if (callback != null)
                {
                    callback(false, "응용프로그램 설치를 위한 초기화단계에서 실패하였습니다.");
                }
            }
        }
        /// <summary>
        /// Synchronous counterpart: posts {"PackageName":...} to UnInstallAsync with apkFilePath in
        /// the path and a 30-second timeout. Returns true only for an OK reply whose failsms list
        /// is empty; any exception or other status returns false.
        /// </summary>
        public static bool SendSmsAndWait(String connectedIPEndPoint, String apkFilePath, String packageName)
        {
            try
            {
                var request = (WebRequest.CreateDefault(new Uri(String.Format(connectedIPEndPoint + "/PackageManager/API/UnInstallAsync/{0}", apkFilePath))) as HttpWebRequest);
                request.Method = "POST";
                var parameter = new Dictionary<String, String>();
                parameter.Add("PackageName", packageName);
                String jsonParam = JsonConvert.SerializeObject(parameter);
                byte[] bs = Encoding.UTF8.GetBytes(jsonParam);
                request.Timeout = 30000;
                request.ContentLength = bs.Length;
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (Stream s = response.GetResponseStream())
                        {
                            var response2 = new StreamReader(s, Encoding.UTF8).ReadToEnd();
                            var json = JsonConvert.DeserializeObject<SmsResponse>(response2);
                            return json.FailedSms.Count == 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SmsClient)).Error("ApkTool : ", ex);
            }
            return false;
        }

        /// <summary>
        /// A 200 reply returns its body with errorMsg null. A non-throwing other status gives null
        /// with errorMsg null, and any exception gives null with errorMsg set to the exception
        /// text. The polling loop relies on errorMsg to tell a retryable empty result from a hard
        /// error.
        /// </summary>
        private static String HttpGet(Uri connectedIPEndPoint, out String errorMsg)
        {
            String response = null;
            errorMsg = null;
            try
            {
                var request1 = (WebRequest.CreateDefault(connectedIPEndPoint) as HttpWebRequest);
                request1.Method = "GET";
                using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
                {
                    if (response1.StatusCode == HttpStatusCode.OK)
                    {
                        using (Stream s = response1.GetResponseStream())
                        {
                            response = new StreamReader(s, Encoding.UTF8).ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                response = null;
                errorMsg = ex.ToString();
            }
            return response;
        }

        /// <summary>
        /// Reply shape shared by the status poll and the uninstall call, with JSON names mapped to
        /// properties through JsonProperty.
        /// </summary>
        class SmsResponse
        {
            [JsonProperty("state")]
            public String State { get; set; }

            [JsonProperty("Reason")]
            public String Reason { get; set; }

            [JsonProperty("failsms")]
            public List<SmsEntry> FailedSms { get; set; }

            [JsonProperty("sucsms")]
            public List<SmsEntry> SucceededSms { get; set; }

            /// <summary>
            /// Starting with empty lists keeps FailedSms non-null when a reply omits failsms, so
            /// the Count checks above do not throw.
            /// </summary>
            public SmsResponse()
            {
                FailedSms = new List<SmsEntry>();
                SucceededSms = new List<SmsEntry>();
            }
        }

        /// <summary>
        /// Its properties are private but still bound by Newtonsoft.Json because they carry
        /// JsonProperty, and the code here only counts these entries.
        /// </summary>
        class SmsEntry
        {
            [JsonProperty("smsId")]
            String SmsId { get;  set; }

            [JsonProperty("number")]
            String Number { get;  set; }

            [JsonProperty("name")]
            String Name { get;  set; }

            [JsonProperty("retry")]
            String Retry { get;  set; }
        }
    }
}
