/*
 * Reads the installed client's version details from an XML configuration file one folder above the
 * program directory and caches them in a static field. It also asks an upgrade server for newer
 * versions. GetCurrentVersionInfo parses the first update-res element once, and later calls return
 * the cached object; the out-error overload and GetVersion both go through it. GetNewVersion
 * builds a query URL from the client type, version code and publish flag and fetches it on a new
 * thread through GetWebContent. It then passes the highest-coded package in the reply and a
 * force-update flag to the caller's callback on that thread.
 */
using System;
using System.Text;
using System.Xml;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Management;
using System.Windows.Forms;
using System.Xml.XPath;
using Logger;

namespace ClientUtils
{
    public class VersionInfo
    {
        /// <summary>
        /// Filled by the first GetCurrentVersionInfo and returned by every later call. It is
        /// public, so setting it to null makes the next call read the file again.
        /// </summary>
        public static VersionInfo sCachedVersionInfo = null;

        public string VersionCode { get; set; }

        public string Version { get; set; }

        public string ClientType { get; set; }

        public string ClientVersionId { get; set; }

        public Tools.ClientTypeMode ClientTypeMode { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Publish flag, sent as isPub. It defaults to "1" when the config file omits it and can be
        /// overridden by the ispub app setting.
        /// </summary>
        public string IsPub { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public VersionInfo()
        {
           
            this.VersionCode = string.Empty;
            this.Version = string.Empty;
            this.ClientType = string.Empty;
            this.ClientVersionId = string.Empty;
            this.Name = string.Empty;
            this.IsPub = string.Empty;
        }

        /// <summary>
        /// 获取当前客户端版本
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetCurrentVersionInfo()
        {
            if (sCachedVersionInfo != null)
            {
                return sCachedVersionInfo;
            }
            else
            {
                try
                {
                    DirectoryInfo pDirectoryObj = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    // The parent of the base directory is used: a base of D:\Client\bin\ gives
                    // D:\Client\AutoUpgrade\configuration.xml.
                    string pUpdateConfigFile = pDirectoryObj.Parent.FullName + "\\AutoUpgrade\\configuration.xml";
                    //该文件在安装包中的位置：updater\AutoUpgrade\configuration.xml
                    if (File.Exists(pUpdateConfigFile))
                    {
                        // The cache is assigned before parsing. If an attribute read below throws,
                        // the partly filled object stays cached, and later calls return it without
                        // throwing.
                        sCachedVersionInfo = new VersionInfo();
                        XmlDocument pXmlDocument = new XmlDocument();
                        pXmlDocument.Load(pUpdateConfigFile);
                        XmlNodeList pNodeList = pXmlDocument.SelectNodes("/welralix/update-res");

                        if (pNodeList.Count > 0)
                        {
                            // All four attributes must exist. A missing one throws
                            // NullReferenceException, which the general catch logs and rethrows.
                            sCachedVersionInfo.Version = pNodeList[0].Attributes["version"].Value;
                            sCachedVersionInfo.VersionCode = pNodeList[0].Attributes["versioncode"].Value;
                            sCachedVersionInfo.ClientType = pNodeList[0].Attributes["type"].Value;
                            sCachedVersionInfo.ClientVersionId = pNodeList[0].Attributes["clientVersionId"].Value;
                            //表示目前的客户端类型
                            sCachedVersionInfo.ClientTypeMode = Tools.ClientTypeTool.ParseClientType(sCachedVersionInfo.ClientType);
                            if (pNodeList[0].Attributes["ispub"] != null)
                            {
                                sCachedVersionInfo.IsPub = pNodeList[0].Attributes["ispub"].Value;
                            }
                            else
                            {
                                sCachedVersionInfo.IsPub = "1";
                            }

                            XmlNodeList childNodes = pNodeList[0].ChildNodes;
                            // If several name children exist, the last one wins; with none, Name
                            // stays empty.
                            for (int i = 0; i < childNodes.Count; ++i)
                            {
                                if (childNodes[i].Name == "name")
                                {
                                    sCachedVersionInfo.Name = childNodes[i].InnerText;
                                }
                            }
                        }

                        // Logging is queued to the thread pool, so the caller does not wait for
                        // it.
                        ThreadPool.QueueUserWorkItem(obj =>
                            {
                                Logger.Logger.GetLogger(typeof(VersionInfo)).Info("ClientName:" + sCachedVersionInfo.Name + "  Version:" + sCachedVersionInfo.Version);
                            });
                    }
                    else
                    {
                        Logger.Logger.GetLogger(typeof(VersionInfo)).Error("配置文件不存在");
                        // This is thrown inside the try, so the general catch below logs it a
                        // second time before rethrowing.
                        throw new FileNotFoundException("配置文件不存在");
                    }
                }
                catch (Tools.InvalidCastClientTypeException ie)
                {
                    Logger.Logger.GetLogger(typeof(VersionInfo)).Error("客户端类型转换导常", ie);
                    throw new Tools.InvalidCastClientTypeException("客户端类型转换导常", ie);
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(typeof(VersionInfo)).Error( ex.Message);
                    throw ex;
                }

                return sCachedVersionInfo;
            }
        }

        /// <summary>
        /// 从配置文件中获取版本号
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            // Any exception from GetCurrentVersionInfo propagates; an empty string is returned
            // only when it yields null.
            VersionInfo pVersionInfo = GetCurrentVersionInfo();
            if (pVersionInfo != null)
            {
                return pVersionInfo.Version;
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取当前客户端版本(修改按需求我记者有页面启动报错，所以加个重载)
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetCurrentVersionInfo(out object error)
        {
            // Unlike the other overload, a missing file sets error to a message and returns null
            // instead of throwing. Parse errors from an existing file still propagate from the
            // call below.
            error = null;
            if (sCachedVersionInfo != null)
            {
                return sCachedVersionInfo;
            }
            DirectoryInfo pDirectoryObj = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string pUpdateConfigFile = pDirectoryObj.Parent.FullName + "\\AutoUpgrade\\configuration.xml";
            //该文件在安装包中的位置：updater\AutoUpgrade\configuration.xml
            if (File.Exists(pUpdateConfigFile))
            {
                sCachedVersionInfo = GetCurrentVersionInfo();
            }
            else
            {
                error = "配置文件不存在";
            }
            return sCachedVersionInfo;
        }

        /// <summary>
        /// 客户端的安装目录（程序所在目录）
        /// </summary>
        /// <returns></returns>
        public static string GetInstallDir()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// error is null on success and a message string on failure.
        /// </summary>
        private delegate void GetWebContentHandler(string webContent, object error);

        /// <summary>
        /// 向升级服务器发起版本比对请求，获取最新版本信息
        /// </summary>
        /// <param name="currentVersionInfo"></param>
        /// <param name="getNewVersion"></param>
        public static void GetNewVersion(VersionInfo currentVersionInfo, GetNewVersionHandler getNewVersion)
        {
            // With no current info or no client type, the callback runs at once on the calling
            // thread with the input object and false, and no request is made.
            if (currentVersionInfo == null || string.IsNullOrEmpty(currentVersionInfo.ClientType))
            {
                getNewVersion(currentVersionInfo, false);
                return;
            }

            string welralix = "update.vendor.example:8082/welralix/api/update/pubapi/checkupdate";

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["upgradeServer"]))
            {
                welralix = ConfigurationManager.AppSettings["upgradeServer"];
            }

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ispub"]))
            {
                // This overwrites IsPub on the caller's object, so the change also persists in the
                // cached VersionInfo when that object is passed.
                currentVersionInfo.IsPub = ConfigurationManager.AppSettings["ispub"];
            }
            string xmlUrl = string.Format("http://{0}?type={1}&versioncode={2}&isPub={3}", welralix, currentVersionInfo.ClientType, currentVersionInfo.VersionCode, currentVersionInfo.IsPub);
            // The callback runs on the thread started by GetWebContent. A failed request arrives
            // as an empty string, and the error argument is not read.
            GetWebContent(xmlUrl, (xml, error) =>
            {
                bool isForceUpdate = false;
                VersionInfo result = new VersionInfo();

                // result starts with empty fields, so an empty reply reports an empty VersionCode
                // and no forced update.
                if (string.IsNullOrEmpty(xml))
                {
                    getNewVersion(result, false);
                    return;
                }

                xml = xml.Trim();

                using (StringReader sr = new StringReader(xml))
                {
                    try
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // A null XmlResolver stops the load from fetching external DTDs or
                        // entities named in the reply.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.Load(sr);
                        // Both attributes must be present on every package, or the exception ends
                        // parsing early. The package with the highest numeric versioncode is kept.
                        // Example: codes 100 then 125 keep 100 first; 125 then replaces it, and
                        // because 125 - 100 = 25 exceeds 20, the update is forced. A forceupdate
                        // of "1" on any package with a code also forces it.
                        XmlNodeList pList = xmlDocument.SelectNodes("/welralix/updates/package");
                        foreach (XmlNode pNode in pList)
                        {
                            string versioncode = pNode.Attributes["versioncode"].Value;
                            string forceupdate = pNode.Attributes["forceupdate"].Value;

                            if (!string.IsNullOrEmpty(versioncode))
                            {
                                if (!string.IsNullOrEmpty(result.VersionCode))
                                {
                                    long v1, v2;
                                    // A non-numeric candidate parses as 0 and never replaces the
                                    // kept code. A non-numeric kept code makes long.Parse throw on
                                    // the next package, which ends the loop in the catch.
                                    long.TryParse(versioncode, out v1);
                                    v2 = long.Parse(result.VersionCode);
                                    if (v1 > v2)
                                    {
                                        result.VersionCode = pNode.Attributes["versioncode"].Value;
                                        result.Version = pNode.Attributes["version"].Value;
                                        if (v1 - v2 > 20)
                                        {
                                            isForceUpdate = true;
                                        }
                                    }
                                }
                                else
                                {
                                    result.VersionCode = pNode.Attributes["versioncode"].Value;
                                    result.Version = pNode.Attributes["version"].Value;
                                }

                                if (forceupdate == "1")
                                {
                                    isForceUpdate = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        getNewVersion(result, isForceUpdate);
                        return;
                    }
                }

                getNewVersion(result, isForceUpdate);
            });
        }

        /// <summary>
        /// 向升级服务器发起版本比对请求，获取最新版本信息(带设备ID和用户ID，为统计人数使用)
        /// </summary>
        /// <param name="currentVersionInfo"></param>
        /// <param name="getNewVersion"></param>
        public static void GetNewVersion(VersionInfo currentVersionInfo, string monitorId, string userId, int iLikeIt, GetNewVersionHandler getNewVersion)
        {
            // Same flow as the overload above, with the device id, user id and iLikeIt value added
            // to the query.
            if (currentVersionInfo == null || string.IsNullOrEmpty(currentVersionInfo.ClientType))
            {
                getNewVersion(currentVersionInfo, false);
                return;
            }

            string welralix = "update.vendor.example:8082/welralix/api/update/pubapi/checkupdate";

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["upgradeServer"]))
            {
                welralix = ConfigurationManager.AppSettings["upgradeServer"];
            }

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ispub"]))
            {
                currentVersionInfo.IsPub = ConfigurationManager.AppSettings["ispub"];
            }
            // Values are inserted by string.Format as given. For example, monitorId m1, userId u2
            // and iLikeIt 1 append &deviceid=m1&userid=u2&ilikeit=1.
            string xmlUrl = string.Format("http://{0}?type={1}&versioncode={2}&isPub={3}&deviceid={4}&userid={5}&ilikeit={6}", welralix, currentVersionInfo.ClientType, currentVersionInfo.VersionCode, currentVersionInfo.IsPub, monitorId,userId,iLikeIt);
            GetWebContent(xmlUrl, (xml, error) =>
            {
                bool isForceUpdate = false;
                VersionInfo result = new VersionInfo();

                if (string.IsNullOrEmpty(xml))
                {
                    getNewVersion(result, false);
                    return;
                }

                xml = xml.Trim();

                using (StringReader sr = new StringReader(xml))
                {
                    try
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.XmlResolver = null;
                        xmlDocument.Load(sr);
                        // Same selection rules as the first overload: the highest numeric
                        // versioncode wins, and a jump above 20 between kept codes, or forceupdate
                        // 1, forces the update.
                        XmlNodeList pList = xmlDocument.SelectNodes("/welralix/updates/package");
                        foreach (XmlNode pNode in pList)
                        {
                            string versioncode = pNode.Attributes["versioncode"].Value;
                            string forceupdate = pNode.Attributes["forceupdate"].Value;

                            if (!string.IsNullOrEmpty(versioncode))
                            {
                                if (!string.IsNullOrEmpty(result.VersionCode))
                                {
                                    long v1, v2;
                                    long.TryParse(versioncode, out v1);
                                    v2 = long.Parse(result.VersionCode);
                                    if (v1 > v2)
                                    {
                                        result.VersionCode = pNode.Attributes["versioncode"].Value;
                                        result.Version = pNode.Attributes["version"].Value;
                                        if (v1 - v2 > 20)
                                        {
                                            isForceUpdate = true;
                                        }
                                    }
                                }
                                else
                                {
                                    result.VersionCode = pNode.Attributes["versioncode"].Value;
                                    result.Version = pNode.Attributes["version"].Value;
                                }

                                if (forceupdate == "1")
                                {
                                    isForceUpdate = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        getNewVersion(result, isForceUpdate);
                        return;
                    }
                }

                getNewVersion(result, isForceUpdate);
            });
        }

        /// <summary>
        /// Starts a new thread for each call. Threads are foreground by default, so a pending
        /// request can keep the process alive until the request ends.
        /// </summary>
        private static void GetWebContent(string Url, GetWebContentHandler getWebContentHandler)
        {
            new Thread(() =>
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);

                    request.Timeout = 30 * 1000;
                    request.Headers.Set("Pragma", "no-cache");
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    // The body is decoded as UTF-8, whatever charset the response declares.
                    StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    string retString = streamReader.ReadToEnd();
                    // 关闭响应以释放连接，否则对同一服务器的第三个请求会一直等待连接
                    response.Close();

                    getWebContentHandler(retString, null);
                }
                catch
                {
                    // Any failure, including timeouts and HTTP error statuses that make
                    // GetResponse throw, reports empty content with a text error.
                    getWebContentHandler(string.Empty, "获取数据出错");
                }
            }).Start();
        }
    }
}
