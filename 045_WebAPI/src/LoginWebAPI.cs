/*
 * Loads a login configuration XML and turns it into the service URLs the client calls. LoginWebAPI
 * keeps one LoginConfigInfo per process, guarded by a lock. On the first request it reads a local
 * copy that was written through SymmetricMethod's Encrypto and is read back through Decrypto. If
 * that copy is missing or cannot be read, it downloads the XML and saves it locally. A successful
 * local read also starts a background download that rewrites the local file for later runs.
 * WebServiceConfig only formats strings: it reads the cached LoginConfigInfo and appends escaped
 * query values.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using Tools;
using System.Text;

namespace WebAPI
{
    /// <summary>
    /// 从NC65获得配置信息
    /// </summary>
    public class LoginWebAPI
    {
        /// <summary>
        /// Receives the result of get_web_info; it may be null when neither the local copy nor the
        /// download produced a configuration.
        /// </summary>
        public delegate void OnWebInfoGot(LoginConfigInfo web_info);

        public static string FilePath = "Xf_Config/LoginConfig.xml";
        // App setting "loginConfigUrl" overrides the address of the config XML.
        static string webURL = ConfigurationManager.AppSettings["loginConfigUrl"] ?? "http://203.0.113.10/xml/ServerTest.xml";

        /// <summary>
        /// Cached result shared by every caller; only written inside the lock on syncObject.
        /// </summary>
        private static LoginConfigInfo mLoginConfigInfo;
        private static object syncObject = new object();

        public static void get_web_info(OnWebInfoGot on_get_web_info)
        {
            // The callback runs on this new thread, not on the caller's thread, so UI code must
            // marshal back itself.
            new Thread(() =>
            {
                LoginConfigInfo web_info = GetLoginConfigInfo();
                on_get_web_info(web_info);
            }).Start();
        }

        /// <summary>
        /// 登录配置：首次调用时读取（本地缓存或网络），之后返回同一份
        /// </summary>
        public static LoginConfigInfo GetLoginConfigInfo()
        {
            // The lock makes concurrent first calls wait for a single readXml. If readXml returns
            // null, the field stays null and the next call tries again.
            lock (syncObject)
            {
                if (mLoginConfigInfo == null)
                {
                    mLoginConfigInfo = readXml();
                }
                return mLoginConfigInfo;
            }
        }

        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <returns></returns>
        private static LoginConfigInfo readXml()
        {
            // An unreadable or undecryptable file gives null here, so control moves on to the
            // download below.
            string xml = CheckLocal();
            if (string.IsNullOrEmpty(xml) == false)
            {
                try
                {
                    LoginConfigInfo info = ReadXmlString(xml);

                    // The refresh writes only the file, never mLoginConfigInfo. The current
                    // process keeps the cached values, and the new file is read on the next start.
                    new Thread(() =>
                    {
                        SaveToLocal(getWebXML(webURL));
                    }).Start();

                    return info;
                }
                catch (Exception)
                {
                    
                }

            }

            xml = getWebXML(webURL);
            if (string.IsNullOrEmpty(xml) == false)
            {
                // The file is saved before parsing, so even text that later fails to parse is
                // cached.
                SaveToLocal(xml);
                return ReadXmlString(xml);
            }
            return null;
        }

        /// <summary>
        /// 把XML保存到本地
        /// </summary>
        /// <param name="xmlstring"></param>
        private static void SaveToLocal(string xmlstring)
        {
            if (string.IsNullOrEmpty(xmlstring))
            {
                return;
            }

            string xmlPath = FilePath;
            // Only the first path segment is created as a directory. With the default FilePath
            // that segment is "Xf_Config", which holds the whole file.
            string[] vPathArr = xmlPath.Split('/');

            string vDir = vPathArr[0];

            if (Directory.Exists(vDir) == false)
            {
                Directory.CreateDirectory(vDir);
            }

            if (File.Exists(xmlPath))
            {
                // The old file is removed and the code waits 200 ms before the new one is created.
                File.Delete(xmlPath);
                Thread.Sleep(200);
            }

            using (StreamWriter sw = File.CreateText(xmlPath))
            {
                sw.Write(new SymmetricMethod().Encrypto(xmlstring));
            }
        }

        /// <summary>
        /// 获取本地缓存数据
        /// </summary>
        /// <returns></returns>
        private static string CheckLocal()
        {
            string res = null;
            if (File.Exists(FilePath))
            {
                StreamReader sr = null;
                try
                {
                    // Any exception while opening or decrypting is swallowed, so the method
                    // returns null.
                    sr = new StreamReader(File.OpenRead(FilePath));
                    res = new SymmetricMethod().Decrypto(sr.ReadToEnd());
                }
                catch
                {
                }
                finally
                {
                    // Closing the reader also closes the FileStream it wraps.
                    if (sr != null)
                        sr.Close();
                }
            }
            return res;
        }

        /// <summary>
        /// 读取网站资料
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string getWebXML(string uri)
        {
            try
            {
                WebClient wc = new WebClient();
                Byte[] pageData = wc.DownloadData(uri);
                // The bytes are decoded as ASCII, so any byte above 127 becomes '?'. Surrounding
                // whitespace is then trimmed.
                return Encoding.ASCII.GetString(pageData).Trim();
            }
            catch (Exception)
            {
                // Any network or URI error is reported as null, which readXml treats the same as
                // an empty reply.
                return null;
            }
        }


        /// <summary>
        /// 解析XML字符串
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        private static LoginConfigInfo ReadXmlString(string xmlString)
        {
            // Malformed XML returns null here, but a missing Root or ResultSet element is not
            // checked before use.
            if (string.IsNullOrEmpty(xmlString))
            {
                return null;
            }
            LoginConfigInfo info = new LoginConfigInfo();

            XmlDocument xd = new XmlDocument();
            try
            {
                xd.LoadXml(xmlString);
            }
            catch (Exception)
            {
                return null;
            }

            // The expected layout is Root/ResultSet, holding an optional iufo and an optional
            // iufo1 section.
            XmlNode xm = xd.SelectSingleNode("Root").SelectSingleNode("ResultSet");

            XmlNode JZYNChuizi = xm.SelectSingleNode("iufo");

            if (JZYNChuizi != null)
            {
                // Inside iufo, urlzntz and api are dereferenced without null checks, while
                // UrlContext and XfolderUrlContext are optional.
                XmlNode iufo = JZYNChuizi.SelectSingleNode("urlzntz");

                XmlNode t = iufo.SelectSingleNode("UrlContext");

                if (t != null)
                    info.UrlContext = t.InnerText;

                XmlNode u = iufo.SelectSingleNode("XfolderUrlContext");
                if (u != null)
                {
                    info.XfolderUrlContext = u.InnerText;
                }

                XmlNodeList nl = JZYNChuizi.SelectSingleNode("api").ChildNodes;

                foreach (XmlNode node in nl)
                {
                    // Non-element children such as comments have null Attributes and are skipped.
                    // For example, an element under api with Name="login" and text "/login" adds
                    // ApiMap["login"] = "/login".
                    if (node.Attributes != null && node.Attributes.Count > 0 && node.Attributes["Name"] != null)
                    {
                        string name = node.Attributes["Name"].Value;
                        if (name != null && node.InnerText != null)
                        {
                            // Dictionary.Add throws on a repeated Name, so each Name must appear
                            // once.
                            info.ApiMap.Add(name, node.InnerText);
                        }
                    }
                }

                XmlNodeList nl2 = JZYNChuizi.SelectSingleNode("Url").ChildNodes;

                foreach (XmlNode node in nl2)
                {
                    // Url children are keyed by their "type" attribute instead of "Name";
                    // ForceupUpgradeURL reads the "forceUpdate" entry.
                    if (node.Attributes != null && node.Attributes.Count > 0 && node.Attributes["type"] != null)
                    {
                        string name = node.Attributes["type"].Value;
                        if (name != null && node.InnerText != null)
                        {
                            // As with ApiMap, a repeated type value makes Add throw.
                            info.UrlMap.Add(name, node.InnerText);
                        }
                    }
                }
            }

            var wsN = xm.SelectSingleNode("iufo1");

            if (wsN != null)
            {
                var wsNode = wsN.SelectSingleNode("WSConfig");

                if (wsNode != null && wsNode.SelectSingleNode("WebServiceUrl") != null)
                {
                    // The value stored is the InnerText of the WSConfig element, taken only when a
                    // WebServiceUrl child exists.
                    info.WebServiceUrl = wsNode.InnerText;
                }
            }
            return info;
        }
    }
    /// <summary>
    /// 登录参数
    /// </summary>
    public class LoginConfigInfo
    {
        public string UrlContext;

        public string XfolderUrlContext;

        public string WebServiceUrl;

        public Dictionary<string, string> ApiMap;

        public Dictionary<string, string> UrlMap;

        /// <summary>
        /// Defaults are empty strings and empty maps, so a section missing from the XML leaves
        /// usable empty values.
        /// </summary>
        public LoginConfigInfo()
        {
            UrlContext = "";
            XfolderUrlContext = "";
            WebServiceUrl = "";
    
            ApiMap = new Dictionary<string, string>();

            UrlMap = new Dictionary<string, string>();
        }

    }

    /// <summary>
    /// 请求URL
    /// </summary>
    public static class WebServiceConfig
    {

        /// <summary>
        /// Returned as-is by GetUrlForWeb; it does not depend on the loaded configuration.
        /// </summary>
        static string _webURL = "http://10.1.2.66:8888/XFWeb/WebService.asmx";

        /// <summary>
        /// Web API根地址（以/结尾），取自App setting "webApiUri"
        /// </summary>
        public static string WEB_URI = ConfigurationManager.AppSettings["webApiUri"];

        public static string GetUrlForWeb()
        {
            return _webURL;
        }

        /// <summary>
        /// 选择方案
        /// </summary>
        /// <param name="clientType"></param>
        /// <returns></returns>
        public static string GetSelectSolutionUrl(string clientType)
        {
            string url = string.Empty;
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                // clientType is appended without escaping. For example, UrlContext "ctx" with "pc"
                // gives "ctx/SelectProgramServlet?clienttype=pc".
                url = info.UrlContext + "/SelectProgramServlet?clienttype=" + clientType;
            }
            else
            {
                url = null;
            }
            return url;
        }

        /// <summary>
        /// 文档中心URL地址
        /// </summary>
        /// <returns></returns>
        public static string GetXfolderUrlContext()
        {
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                return info.XfolderUrlContext;
            }
            return null;
        }

        /// <summary>
        /// 登录URL
        /// </summary>
        /// <param name="companyAccount"></param>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <param name="clientType"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string MakeLoginURL(string companyAccount, string account, string password, string clientType, string version)
        {
            string url = null;
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                string loginSuffix = string.Empty;
                var dict = info.ApiMap;
                // Without a "login" entry the suffix is empty, and the URL becomes
                // "ctx/?clienttype=..." for context "ctx".
                if (dict.ContainsKey("login"))
                {
                    loginSuffix = dict["login"];
                }
                url = ConnectBaseParameters(loginSuffix, clientType, version);
                // An empty companyAccount omits cuserid. Otherwise cuserid is sent first, followed
                // by username and password.
                if (string.IsNullOrEmpty(companyAccount))
                {
                    url += string.Format("&username={0}&password={1}", EscapeQueryValue(account), EscapeQueryValue(password));
                }
                else
                {
                    url += string.Format("&cuserid={0}&username={1}&password={2}", EscapeQueryValue(companyAccount), EscapeQueryValue(account), EscapeQueryValue(password));
                }
            }
            return url;
        }

        public static string MakeLogoutURL()
        {
            string url = null;
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {

                string context = info.UrlContext;
                string logoutSuffix = string.Empty;
                var dict = info.ApiMap;
                if (dict.ContainsKey("logout"))
                {
                    logoutSuffix = dict["logout"];
                }
                // The suffix is joined directly to the context with no "/" inserted, unlike
                // ConnectBaseParameters.
                url = context + logoutSuffix;
            }
            return url;
        }

        /// <summary>
        /// 获取APPList
        /// </summary>
        /// <param name="modelId"></param>
        /// <param name="userId"></param>
        /// <param name="appIds"></param>
        /// <param name="clientType"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string MakeAppListURL(string modelId, string userId, string appIds, string clientType, string version)
        {
            string url = null;
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                string suffix = string.Empty;
                var dict = info.ApiMap;
                if (dict.ContainsKey("appList"))
                {
                    suffix = dict["appList"];
                }
                url = ConnectBaseParameters(suffix, clientType, version);
                // Parameters are appended in the order modelid, appids, userid, each escaped.
                url += String.Format("&modelid={0}&appids={1}&userid={2}", EscapeQueryValue(modelId), EscapeQueryValue(appIds), EscapeQueryValue(userId));
            }
            return url;
        }
        /// <summary>
        /// 获取WebServiceURL
        /// </summary>
        /// <returns></returns>
        public static string MakeWebServiceUrl()
        {
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                return info.WebServiceUrl;
            }
            return null;
        }
        /// <summary>
        /// 连接URL基础信息
        /// </summary>
        /// <param name="o"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        static string ConnectBaseParameters(string o, string u, string v)
        {
            // The configuration comes from the shared cache, so callers that already checked it
            // get the same object.
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info == null)
            {
                return null;
            }
            string context = info.UrlContext;
            // The suffix o is not escaped but u and v are. For example, context "ctx", o "login",
            // u "pc", v "1.0" gives "ctx/login?clienttype=pc&version=1.0".
            string url = string.Format("{0}/{1}?clienttype={2}&version={3}", context, o, EscapeQueryValue(u), EscapeQueryValue(v));
            return url;
        }

        private static string EscapeQueryValue(string value)
        {
            // Null passes through, and string.Format renders it as empty, giving for example
            // "&username=". Otherwise reserved characters are percent-encoded, so "a&b" becomes
            // "a%26b".
            return value == null ? null : Uri.EscapeDataString(value);
        }


        /// <summary>
        /// 强制升级URL
        /// </summary>
        /// <returns></returns>
        public static string ForceupUpgradeURL()
        {
            // Returns an empty string rather than null when no configuration is available.
            string url = string.Empty;
            LoginConfigInfo info = LoginWebAPI.GetLoginConfigInfo();
            if (info != null)
            {
                string context = info.UrlContext;
                string suffix = string.Empty;
                var dict = info.UrlMap;
                if (dict.ContainsKey("forceUpdate"))
                {
                    suffix = dict["forceUpdate"];
                }
                // The suffix comes from UrlMap and is appended to the context with no separator.
                url = context + suffix;
            }
            return url;
        }
    }
}
