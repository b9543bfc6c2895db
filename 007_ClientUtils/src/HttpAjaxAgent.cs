/*
 * Turns a script-side AJAX request (URL, JSON parameters, JSON headers, timeout) into a GET and
 * returns the outcome as a JavaScript argument string through a callback. AjaxAgentCall appends
 * the parameters to the URL. doHttpRequest then picks a route by URL substring. Known service
 * paths go through the host-supplied BeginHttpGetMsg delegate, and their XML reply is parsed by
 * one of the nested Parse methods and re-serialized as JSON. Any other URL is fetched directly
 * with HttpWebRequest. Both routes end in the same result lambda, so callers see one format, and
 * SetWebkitHttpGetMsg must be called on the shared instance before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Web.UI;
using System.Globalization;
using Newtonsoft.Json;
using Microsoft.JScript;
using System.Web;

namespace ClientUtils
{
    /// <summary>
    /// Process-wide singleton whose only instance state is the delegate stored by
    /// SetWebkitHttpGetMsg; AjaxAgentCall refuses to run until it is set.
    /// </summary>
    public sealed class HttpAjaxAgent
    {
        /// <summary>
        /// Typed shape of the XML reply for /getAppRp URLs; XmlSerializer maps each public field to
        /// a child element of the same name and leaves absent elements null.
        /// </summary>
        public class AppInstallVo
        {
            /// <summary>
            /// One entry of appRpList; after the renaming in Parse its element must be named AppRp,
            /// because XmlSerializer names list items after the item type by default.
            /// </summary>
            public class AppRp    // com.lx.websamp.pojo.AppRp
            {
                public class AppRpChannelRelList
                {
                    public string initialized;
                    public string owner;
                    public string cachedSize;
                    public string role;
                    public string key;
                    public string dirty;
                    public string flag;
                }

                public class AppInstallItem     // com.lx.websamp.bean.AppInstallItem
                {
                    public string appId;
                    public string name;
                    public string fileSize;
                    public string picPath;
                    public string downloadTimes;
                    public string stateDate;
                    public string recommendLevel;
                    public string appDesc;
                    public string isPersonal;
                }

                public string id;
                public string name;
                public string capacity;
                public string dlTimes;
                public string type;
                public string flag;
                public string flagDt;
                public string updateDt;
                public string updater;
                public string appRpDetailList;
                public string appRpUserRelList;
                public AppRpChannelRelList appRpChannelRelList;
                // 下面两个是非公司字段
                public List<AppInstallItem> appInstallItems;
                public string clientType;
            }

            public string modelId;
            public string clientType;
            public string tab;
            public string needSearchParams;
            public string dataSize;
            public string pageSize;
            public string offset;
            public List<AppRp> appRpList;
            public string showMode;
            public string operUserId;
            public string channelId;

            /// <summary>
            /// Returns the parsed object, or null with the exception placed in error, so
            /// deserialization failures are reported rather than thrown. The three Replace calls
            /// rewrite fully qualified element names to the short class names, because
            /// XmlSerializer expects the root element to be AppInstallVo and the list items AppRp
            /// and AppInstallItem; without them the root name does not match and Deserialize
            /// throws.
            /// </summary>
            public static AppInstallVo Parse(string rsp, out object error)
            {
                rsp = rsp.Replace("com.lx.websamp.bean.AppInstallVo", "AppInstallVo");
                rsp = rsp.Replace("com.lx.websamp.pojo.AppRp", "AppRp");
                rsp = rsp.Replace("com.lx.websamp.bean.AppInstallItem", "AppInstallItem");
                AppInstallVo res = null;
                error = null;
                try
                {
                    var serializer = new XmlSerializer(typeof(AppInstallVo));
                    res = (AppInstallVo)serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(rsp)));
                }
                catch (Exception e)
                {
                    error = e;
                }
                return res;
            }
        }

        /// <summary>
        /// Wrapper used only to parse a reply that is a bare sequence of message elements with no
        /// common root.
        /// </summary>
        [XmlRoot("ROOT")]
        public class SampMsgList
        {
            /// <summary>
            /// Each child element carrying the fully qualified message name becomes one SampMsg, so
            /// the list keeps document order.
            /// </summary>
            [XmlElement("com.lx.websamp.pojo.SampMsg")]
            public List<SampMsg> list { get; set; }

            /// <summary>
            /// Returns the inner list rather than the wrapper, and that list is what gets
            /// serialized to JSON for the caller. Example: a reply of two message elements back to
            /// back becomes &lt;ROOT&gt;…&lt;/ROOT&gt; with two children and yields a two-item
            /// list. On failure the result is null and the exception is in error.
            /// </summary>
            public static List<SampMsg> Parse(string rsp, out object error)
            {
                // Wrapping is needed because a well-formed XML document has exactly one root
                // element; the sibling elements alone would fail to deserialize.
                rsp = "<ROOT>" + rsp + "</ROOT>";
                List<SampMsg> res = null;
                error = null;
                try
                {
                    var serializer = new XmlSerializer(typeof(SampMsgList));
                    res = ((SampMsgList)serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(rsp)))).list;
                }
                catch (Exception e)
                {
                    error = e;
                }
                return res;
            }
        }

        public class SampMsg
        {
            public string id;
            public string title;
            public string content;
            public string createTime;
            public string msgCatas;
            public string msgFiles;
            public string msgLazyCatas;
        }

        /// <summary>
        /// Shape of the login reply: the same isSuccess and message fields as ResultBean plus a
        /// nested user object.
        /// </summary>
        public class CxlmLoginInfo
        {
            public class UserObject
            {
                public string vericode;
                public string servNum;
                public string nickName;
            }
            public string isSuccess;
            public string message;
            public UserObject userObject;

            public static CxlmLoginInfo Parse(string rsp, out object error)
            {
                CxlmLoginInfo res = null;
                error = null;
                // The login reply uses the same fully qualified root name as ResultBean, so it is
                // renamed to this class's name to let userObject be read as well.
                rsp = rsp.Replace("com.lx.lib.bean.ResultBean", "CxlmLoginInfo");
                try
                {
                    var serializer = new XmlSerializer(typeof(CxlmLoginInfo));
                    res = (CxlmLoginInfo)serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(rsp)));
                }
                catch (Exception e)
                {
                    error = e;
                }
                return res;
            }
        }

        /// <summary>
        /// Generic success-and-message reply used for the prodServ, logout and customizeAppRp save
        /// and delete URLs.
        /// </summary>
        public class ResultBean
        {
            public string isSuccess;
            public string message;

            public static ResultBean Parse(string rsp, out object error)
            {
                // Two fully qualified root names are accepted and both are mapped to ResultBean;
                // any other root name makes Deserialize throw, which is reported through error.
                rsp = rsp.Replace("com.lx.lib.bean.ResultBean", "ResultBean");
                rsp = rsp.Replace("com.lx.lbm.bean.ResultBean", "ResultBean");
                ResultBean res = null;
                error = null;
                try
                {
                    var serializer = new XmlSerializer(typeof(ResultBean));
                    res = (ResultBean)serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(rsp)));
                }
                catch (Exception e)
                {
                    error = e;
                }
                return res;
            }
        }

        /// <summary>
        /// Matches the static Parse methods, whose typed return values convert to object, so any of
        /// them can be held in one variable in doHttpRequest.
        /// </summary>
        private delegate object Xml2Json(string responseText, out object error);
        /// <summary>
        /// Internal result sink shared by both request routes; statusCode is a string because it
        /// may hold an HTTP code or a WebExceptionStatus name.
        /// </summary>
        private delegate void AjaxAgentCallResult(bool isSuccess, string statusCode, string responseText);

        /// <summary>
        /// Receives the final argument string built in doHttpRequest.
        /// </summary>
        public delegate void AjaxAgentCallback(string js);
        // 与Webkit调用使用的方法一致
        public delegate void BeginHttpGetMsg(string url, EndHttpGetMsg info);
        /// <summary>
        /// Completion for BeginHttpGetMsg; a non-null error means the fetch failed, and httpResult
        /// is then passed on unparsed.
        /// </summary>
        public delegate void EndHttpGetMsg(object error, string httpResult);

        private static HttpAjaxAgent sInstance;
        private static object sInstanceLock = new object();
        private HttpAjaxAgent.BeginHttpGetMsg mBeginHttpGetMsg;

        /// <summary>
        /// Takes the lock on every call, so concurrent first calls still create only one instance.
        /// </summary>
        public static HttpAjaxAgent GetInstance()
        {
            lock (sInstanceLock)
            {
                if (null == sInstance)
                {
                    sInstance = new HttpAjaxAgent();
                }
            }

            return sInstance;
        }

        private HttpAjaxAgent()
        {
        }

        /// <summary>
        /// Stores the delegate used for the parsed-XML route; setting it to null makes every later
        /// AjaxAgentCall throw.
        /// </summary>
        public void SetWebkitHttpGetMsg(BeginHttpGetMsg beginHttpGetMsg)
        {
            mBeginHttpGetMsg = beginHttpGetMsg;
        }

        /// <summary>
        /// Entry point. It throws before any network work when the delegate is unset or the
        /// callback is null, even for URLs that would use the direct HttpWebRequest route. The
        /// callback may run on another thread, since completion comes from the delegate or from an
        /// asynchronous response.
        /// </summary>
        public void AjaxAgentCall(string url, string paramsJsonString, string headersJsonString, string strTimeout, AjaxAgentCallback ajaxAgentCallback)
        {
            if (mBeginHttpGetMsg == null || ajaxAgentCallback == null)
            {
                throw new Exception("传入参数不正确或者是未初始化成员变量");
            }

            // Parameters are merged into the URL first, so the route match in doHttpRequest also
            // sees the query string.
            string tmp = makeUrlWithParamsString(url, paramsJsonString);
            doHttpRequest(tmp, headersJsonString, strTimeout, ajaxAgentCallback);
        }

        #region doAjaxAgentCall

        /// <summary>
        /// Chooses a parser by URL substring, and the first matching test wins, so cxlm/login is
        /// checked before the ResultBean group. A null parser means no known service path matched,
        /// and the request goes out directly with the caller's headers and timeout. The parsed
        /// route ignores both headers and timeout.
        /// </summary>
        private void doHttpRequest(string url, string headersJsonString, string strTimeout, AjaxAgentCallback ajaxAgentCallback)
        {
            Xml2Json parseWebkitHttpResultToJson = null; // 该值不为空说明是webkit调用使用
            if (url.Contains("cxlm/login"))
            {
                parseWebkitHttpResultToJson = CxlmLoginInfo.Parse;
            }
            else if (url.Contains("cxlm/prodServ")
                || url.Contains("cxlm/logout")
                || url.Contains("customizeAppRp/save")
                || url.Contains("customizeAppRp/delete"))
            {
                parseWebkitHttpResultToJson = ResultBean.Parse;
            }
            else if (url.Contains("/findSampMsg"))
            {
                parseWebkitHttpResultToJson = SampMsgList.Parse;
            }
            else if (url.Contains("/getAppRp"))
            {
                parseWebkitHttpResultToJson = AppInstallVo.Parse;
            }

            // Formats the result for the script side. Example: success with status 200 and body
            // {a:1} gives 'true','{status:200,responseText:%7Ba%3A1%7D}'. The escape call
            // percent-encodes the body so quotes and braces in it cannot break out of the
            // single-quoted argument.
            AjaxAgentCallResult beginHttpRequestMsgCallback = (bool isSuccess, string status, string responseText) =>
            {
                responseText = GlobalObject.escape(responseText);
                string webkitJs = "'" + isSuccess.ToString().ToLower() + "','{status:" + status + ",responseText:" + responseText + "}'";
                ajaxAgentCallback(webkitJs);
            };

            if (parseWebkitHttpResultToJson != null)
            {
                // webkit
                ajaxAgentCallUsingWebkitBrowser(url, parseWebkitHttpResultToJson, beginHttpRequestMsgCallback);
            }
            else
            {
                // AjaxAgent
                Dictionary<string, string> headersDic = null;
                // Headers are only parsed on this route; the JSON text null deserializes to a null
                // dictionary, which setHttpHeader skips.
                headersDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(headersJsonString);

                int timeout = -1;
                // A non-numeric timeout leaves 0, which the minimum applied in
                // ajaxAgentCallUsingHttpRequest raises.
                int.TryParse(strTimeout, out timeout);
                ajaxAgentCallUsingHttpRequest(url, headersDic, timeout, beginHttpRequestMsgCallback);
            }
        }

        private string makeUrlWithParamsString(string url, string paramsJsonString)
        {
            string paramsStr = string.Empty;
            if (!paramsJsonString.Equals("null", StringComparison.InvariantCultureIgnoreCase)
                && !paramsJsonString.Equals("undefined", StringComparison.InvariantCultureIgnoreCase)
                && !string.IsNullOrEmpty(paramsJsonString))
            {
                Dictionary<string, string> paramsDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(paramsJsonString);
                foreach (KeyValuePair<string, string> kv in paramsDic)
                {
                    if (!string.IsNullOrEmpty(paramsStr))
                    {
                        paramsStr += "&";
                    }
                    paramsStr += kv.Key + "=" + System.Web.HttpUtility.UrlEncode(kv.Value);
                }
            }

            if (!string.IsNullOrEmpty(paramsStr))
            {
                // Uses & when the URL already has a query string; otherwise it starts one with ?.
                if (url.Contains("?"))
                {
                    url += "&";
                }
                else
                {
                    url += "?";
                }
                url += paramsStr;
            }

            return url;
        }

        /// <summary>
        /// Hands the URL to the stored delegate and converts its completion. A fetch error gives
        /// status 501 with the raw result. A parse error gives 501 with the exception text. A
        /// successful parse gives 200 with the object serialized as JSON. Only fetch errors are
        /// logged here.
        /// </summary>
        private void ajaxAgentCallUsingWebkitBrowser(string url, Xml2Json parser, AjaxAgentCallResult ajaxAgentCallResult)
        {
            mBeginHttpGetMsg(url, (object error, string res) =>
            {
                bool isSuccess = false;
                // Default for the fetch-error branch, which leaves both values as initialized.
                string statusCode = "501";
                if (error == null)
                {
                    // Reuses error as the out target, so from here on it holds the parser's
                    // exception rather than the fetch error.
                    object jsonObj = parser(res, out error);
                    if (error != null)
                    {
                        isSuccess = false;
                        res = error.ToString();
                        statusCode = "501";
                    }
                    else
                    {
                        isSuccess = true;
                        statusCode = "200";
                        res = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj);
                    }
                }
                else
                {
                    Logger.Logger.GetLogger(this).Error("url: " + url + " error: " + error.ToString() + " res: " + res);
                }
                ajaxAgentCallResult(isSuccess, statusCode, res);
            });
        }

        /// <summary>
        /// Issues an asynchronous GET and reports through ajaxAgentCallResult. A 200 response gives
        /// its body. A non-200 response that did not throw gives 400 with the status description. A
        /// WebException gives its WebExceptionStatus name, such as Timeout, and any other exception
        /// gives 500.
        /// </summary>
        private void ajaxAgentCallUsingHttpRequest(string url, Dictionary<string, string> headersDic, int timeout, AjaxAgentCallResult ajaxAgentCallResult)
        {
            HttpWebRequest request = null;
            try
            {
                request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";

                setHttpHeader(headersDic, request);

                // The timeout is given in seconds with a minimum of 3, for example "0" or "2"
                // gives 3000 ms and "10" gives 10000 ms. BeginGetResponse ignores this timeout,
                // so the request is aborted separately when it elapses.
                request.Timeout = ((timeout < 3) ? 3 : timeout) * 1000;   // 设置请求的超时时间, 
                // Separate 20-second limit on reading the response stream, not covered by the wait
                // registered below.
                request.ReadWriteTimeout = 20000;

                // Separate reference for the timeout callback, because the completion lambda may
                // set request to null in its catch block.
                HttpWebRequest pending = request;
                IAsyncResult asyncResult = request.BeginGetResponse((IAsyncResult ar) =>
                {
                    bool isSuccess = false;
                    string responseText = string.Empty;
                    string statusCode = string.Empty;
                    try
                    {
                        // EndGetResponse rethrows any failure of the request, including the
                        // cancellation caused by the timeout abort, and those failures land in the
                        // catch below.
                        using (var response = (HttpWebResponse)request.EndGetResponse(ar))
                        {
                            // Only exactly 200 counts as success; other codes that reach here,
                            // such as 204, are reported as 400 with the status description.
                            if ((int)response.StatusCode == 200)
                            {
                                using (var reader = new StreamReader(response.GetResponseStream()))
                                {
                                    responseText = reader.ReadToEnd();
                                }
                                statusCode = "200";
                                isSuccess = true;
                            }
                            else
                            {
                                statusCode = "400";
                                isSuccess = false;
                                responseText = response.StatusDescription;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (null != request)
                        {
                            request.Abort();
                            request = null;
                        }

                        responseText = e.ToString();
                        isSuccess = false;
                        WebException ex = e as WebException;
                        // A WebException carries a status name, for example ProtocolError or
                        // RequestCanceled; other exceptions become 500.
                        statusCode = ex == null ? "500" : ex.Status.ToString();
                        Logger.Logger.GetLogger(this).Error("url: " + url + " error: " + e.Message + " status: " + statusCode);
                    }

                    ajaxAgentCallResult(isSuccess, statusCode, responseText);

                }, null);
                // Waits once on the request's completion handle for Timeout milliseconds. If the
                // request is still pending then, it is aborted, which makes the completion
                // callback fail and report the error.
                System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle,
                    (object state, bool timedOut) => { if (timedOut) { pending.Abort(); } },
                    null, pending.Timeout, true);
            }
            catch (Exception e)
            {
                if (null != request)
                {
                    request.Abort();
                    request = null;
                }

                // Reached when setup fails synchronously, for example a malformed URL in
                // WebRequest.Create or a header value that Convert cannot parse; the callback is
                // still invoked, so the caller gets a reply for these cases too.
                WebException ex = e as WebException;
                string statusCode = ex == null ? "500" : ex.Status.ToString();
                Logger.Logger.GetLogger(this).Error("url: " + url + " error: " + e.Message + " status: " + statusCode);
                ajaxAgentCallResult(false, statusCode, e.ToString());
            }
        }

        /// <summary>
        /// Maps header names, compared case-insensitively and written without hyphens (contenttype,
        /// useragent), to the matching HttpWebRequest properties; names not in the switch are
        /// ignored. Typed headers are converted with Convert, so a bad value throws into the
        /// caller's catch.
        /// </summary>
        private static void setHttpHeader(Dictionary<string, string> headersDic, HttpWebRequest request)
        {
            if (null != headersDic)
            {
                foreach (KeyValuePair<string, string> kv in headersDic)
                {
                    string name = kv.Key.ToLower(CultureInfo.InvariantCulture);
                    string value = kv.Value;
                    switch (name)
                    {
                        case "accept":
                            request.Accept = value;
                            break;
                        case "connection":
                            request.Connection = value;
                            break;
                        case "contentlength":
                            request.ContentLength = System.Convert.ToInt64(value);
                            break;
                        case "contenttype":
                            request.ContentType = value;
                            break;
                        case "expect":
                            request.Expect = value;
                            break;
                        case "ifmodifiedsince":
                            request.IfModifiedSince = System.Convert.ToDateTime(value);
                            break;
                        case "keepalive":
                            request.KeepAlive = System.Convert.ToBoolean(value);
                            break;
                        case "referer":
                            request.Referer = value;
                            break;
                        case "transferencoding":
                            // HttpWebRequest accepts TransferEncoding only while SendChunked is
                            // true, so chunking is enabled first.
                            request.SendChunked = true;
                            request.TransferEncoding = value;
                            break;
                        case "useragent":
                            request.UserAgent = value;
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
