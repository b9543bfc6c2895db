/*
 * Maps an XML document rooted at welralix/update-res to and from this version record.
 * ReadConfigInfo parses it and SaveVersionInfo writes it, while GetCurrentVersionInfo and
 * GetRemoteVersionInfo supply a local file or downloaded text. Local reads share static state:
 * mCurrentConfigPath names the last loaded file, one FileSystemWatcher reacts to edits, and
 * watcher_Changed stores the re-parsed result in mCurrentVersionInfo. UpgradeBegin and
 * Upgradefinish post a serial number to an upgrade service and report whether its JSON reply marks
 * success. The two network helpers catch their own exceptions and return empty text, so callers
 * get null or false instead.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Newtonsoft.Json;

using Logger;
using System.Net;

namespace AutoUpgradeUtils
{
    /// <summary>
    /// 配置文件实体
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// 安装结果
        /// </summary>
        public InstalResult InstalResult { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public int VersionCode { get; set; }

        /// <summary>
        /// 是否强制更新
        /// </summary>
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpgradeDateTime { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public string ClientType { get; set; }

        /// <summary>
        /// 客户端唯一标识
        /// </summary>
        public string ClientVersionId { get; set; }

        /// <summary>
        /// 客户端名称
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// 资源地址根路径
        /// </summary>
        public string UrlRoot { get; set; }

        /// <summary>
        /// 文件配置
        /// </summary>
        public string ConfigFile { get; set; }

        /// <summary>
        /// 是否公测 1--是，2--否，默认1
        /// </summary>
        public string IsPub { get; set; }

        /// <summary>
        /// 升级任务ID
        /// </summary>
        public string UpgradeId { get; set; }

        /// <summary>
        /// 压缩包列表
        /// </summary>
        public List<PackageVersionInfo> PackageConfigInfo { get; set;}

        /// <summary>
        /// 杀进程配置
        /// </summary>
        public List<string> KillProcessList { get; set; }

        /// <summary>
        /// 更新完成运配置
        /// </summary>
        public List<string> RunAppList { get; set; }


        /// <summary>
        /// 升级描述信息
        /// </summary>
        public string UpgradeDescription { get; set; }


        /// <summary>
        /// The lists start out empty so that ReadConfigInfo can append to them and SaveVersionInfo
        /// can iterate them without null checks. IsPub "1" stays in place when the XML has no ispub
        /// attribute.
        /// </summary>
        public VersionInfo()
		{
            InstalResult = InstalResult.Null;
            PackageConfigInfo = new List<PackageVersionInfo>();
            KillProcessList = new List<string>();
            RunAppList = new List<string>();
            IsPub = "1";
		}

        /// <summary>
		/// 获得本地当前版本信息
		/// </summary>
		/// <returns></returns>
		public static VersionInfo GetCurrentVersionInfo(string configFile)
		{
			VersionInfo versionInfo = null;

            // When no path is given, it falls back to configuration.xml, built by appending that
            // name to the full name of the application base directory.
            if (string.IsNullOrEmpty(configFile))
            {
                configFile = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName + "configuration.xml";
            }

			// If the file does not exist, the method returns null and no watcher is created.
			if (System.IO.File.Exists(configFile))
			{
                //若非第一次读取文件，则直接读取变量
                if (mCurrentVersionInfo == null || mCurrentConfigPath != configFile)
                {
                    // A reload happens when nothing is cached or a different path is requested.
                    // The parsed result is returned but not stored in mCurrentVersionInfo, which
                    // only watcher_Changed fills, so each call re-reads the file until it changes
                    // on disk.
                    mCurrentConfigPath = configFile;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(mCurrentConfigPath);
                    versionInfo = ReadConfigInfo(xmlDoc);

                    // Only one watcher is ever created. It watches the folder of the first loaded
                    // path under the fixed name configuration.xml, so a file loaded later from
                    // another folder or under another name is not watched.
                    if (watcher == null)
                    {
                        watcher = new FileSystemWatcher();
                        // Not LastAccess: the reload reads the file, which would raise the event again.
                        watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(mCurrentConfigPath);
                        watcher.Path = fileInfo.Directory.FullName;
                        watcher.Filter = "configuration.xml";
                        watcher.Changed += new FileSystemEventHandler(watcher_Changed);
                        // Events start only from this point. The handler runs on a thread-pool
                        // thread and reads mCurrentConfigPath as it is at that moment.
                        watcher.EnableRaisingEvents = true;
                    }
                }
                else
                {
                    // Cache hit: the same path was requested and watcher_Changed has already
                    // parsed a version. Every caller receives this same instance, so any edit to
                    // it is seen by all of them.
                    versionInfo = mCurrentVersionInfo;
                }

			}
			return versionInfo;
		}

        /// <summary>
		/// 获取远程版本信息
		/// </summary>
		/// <param name="configUrl"></param>
		public static VersionInfo GetRemoteVersionInfo(string configUrl, out string error)
		{
            error = string.Empty;
			VersionInfo info = null;
            Logger.Logger.GetLogger(typeof(VersionInfo)).Info("更新配置文件路径：" + configUrl);
			// On a failed request, GetWebContent fills error and returns empty text, and the
			// result stays null. The result is also null when the body has no update-res element.
			// Parse errors thrown by LoadXml are not caught here.
			string content = GetWebContent(configUrl, out error);
			if (!string.IsNullOrEmpty(content))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(content);
				info = ReadConfigInfo(xmlDoc);
			}
			return info;
		}

        /// <summary>
        /// 通知升级任务开始
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="isPublic"></param>
        /// <returns></returns>
        public static bool UpgradeBegin(string serialNo, bool isPublic)
        {
            bool ret = false;

            try
            {
                string authorization = string.Empty;
                string webIp = string.Empty;
                // isPublic only chooses the default server, either a public host or an internal
                // host:port.
                if (isPublic)
                {
                    webIp = "www.upgrade-service.example/upgradeApi";
                }
                else
                {
                    webIp = "10.20.1.47:8082/upgradeApi";
                }
                // App setting "upgradeApiServer" (host:port/upgradeApi) overrides the notify server.
                webIp = ConfigurationManager.AppSettings["upgradeApiServer"] ?? webIp;

                // The serial number goes into the query string without escaping, and the body is
                // empty. HttpPost returns an empty string on any failure, which leaves ret false.
                string updateBegin = HttpPost(string.Format("http://{0}/api/updatePackageNotify/updateBegin?serialNo={1}", webIp, serialNo), "");
                if (!string.IsNullOrEmpty(updateBegin))
                {
                    // The reply must be a flat JSON object whose values convert to strings. Only a
                    // success value whose string form is exactly "True" counts; Newtonsoft renders
                    // a JSON boolean true that way. The string "true" or a missing key yields
                    // false.
                    var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(updateBegin);
                    string dataResult = string.Empty;
                    jsonDict.TryGetValue("success", out dataResult);
                    if (dataResult == "True")
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a reply that is not a JSON object, is logged and
                // reported as false.
                Logger.Logger.GetLogger(typeof(VersionInfo)).Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// 通知升级任务完成
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="isPublic"></param>
        /// <returns></returns>
        public static bool Upgradefinish(string serialNo, bool isPublic)
        {
            bool ret = false;

            try
            {
                string authorization = string.Empty;
                string webIp = string.Empty;
                if (isPublic)
                {
                    webIp = "www.upgrade-service.example/upgradeApi";
                }
                else
                {
                    webIp = "10.20.1.47:8082/upgradeApi";
                }
                // App setting "upgradeApiServer" (host:port/upgradeApi) overrides the notify server.
                webIp = ConfigurationManager.AppSettings["upgradeApiServer"] ?? webIp;

                // This follows the same flow as UpgradeBegin but calls the updateFinished
                // endpoint. The success rule and the fallback to false are identical.
                string updateFinished = HttpPost(string.Format("http://{0}/api/updatePackageNotify/updateFinished?serialNo={1}", webIp, serialNo), "");
                if (!string.IsNullOrEmpty(updateFinished))
                {
                    var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(updateFinished);
                    string dataResult = string.Empty;
                    jsonDict.TryGetValue("success", out dataResult);
                    if (dataResult == "True")
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(VersionInfo)).Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// 保存版本信息
        /// </summary>
        /// <param name="versionInfo"></param>
        /// <returns></returns>
        public static bool SaveVersionInfo(VersionInfo versionInfo, string saveFile)
        {
            // Builds the shape that ReadConfigInfo expects: a welralix root holding one update-res
            // element with attributes, followed by name, upgradeDescription, Packages, KillProcess
            // and RunApp children.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
            XmlElement welraLix = xmlDoc.CreateElement("welralix");
            XmlElement rootElement = xmlDoc.CreateElement("update-res");
            string versionCodeStr = versionInfo.VersionCode.ToString();
            XmlAttribute versionCode = xmlDoc.CreateAttribute("versioncode");
            versionCode.Value = versionCodeStr;
            rootElement.Attributes.Append(versionCode);

            XmlAttribute forceupdateAtt = xmlDoc.CreateAttribute("forceupdate");
            // Written as bool.ToString, for example "True". ReadConfigInfo does not read
            // forceupdate, so a VersionInfo loaded from this file has ForceUpdate false.
            forceupdateAtt.Value = versionInfo.ForceUpdate.ToString();
            rootElement.Attributes.Append(forceupdateAtt);

            if (!string.IsNullOrEmpty(versionInfo.Version))
            {
                XmlAttribute versionAtt = xmlDoc.CreateAttribute("version");
                versionAtt.Value = versionInfo.Version;
                rootElement.Attributes.Append(versionAtt);
            }
                // datetime is the time of saving, not UpgradeDateTime. ReadConfigInfo parses it
                // back with DateTime.TryParse.
                string dateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                XmlAttribute dateTimeAtt = xmlDoc.CreateAttribute("datetime");
                dateTimeAtt.Value = dateTime;
                rootElement.Attributes.Append(dateTimeAtt);

            if (!string.IsNullOrEmpty(versionInfo.ClientVersionId))
            {
                XmlAttribute clientVersionIdAtt = xmlDoc.CreateAttribute("clientVersionId");
                clientVersionIdAtt.Value = versionInfo.ClientVersionId;
                rootElement.Attributes.Append(clientVersionIdAtt);
            }

            // type is always written, because ReadConfigInfo reads this attribute without a null
            // check.
            XmlAttribute typeAtt = xmlDoc.CreateAttribute("type");
            typeAtt.Value = versionInfo.ClientType;
            rootElement.Attributes.Append(typeAtt);

            if (!string.IsNullOrEmpty(versionInfo.IsPub))
            {
                XmlAttribute isPubAtt = xmlDoc.CreateAttribute("ispub");
                isPubAtt.Value = versionInfo.IsPub;
                rootElement.Attributes.Append(isPubAtt);
            }

            // Only Fail is persisted. Success and Null write nothing, so saving a Success result
            // and reading the file back through ReadConfigInfo gives InstalResult Null.
            if (versionInfo.InstalResult == InstalResult.Fail)
            {
                XmlAttribute installresultAtt = xmlDoc.CreateAttribute("installresult");
                installresultAtt.Value = InstalResult.Fail.ToString();
                rootElement.Attributes.Append(installresultAtt);
            }

            //clientName
            XmlElement nameElement = xmlDoc.CreateElement("name");
            nameElement.AppendChild(xmlDoc.CreateCDataSection(versionInfo.ClientName));
            rootElement.AppendChild(nameElement);

            //升级描述信息
            XmlElement upgradedescrElemant = xmlDoc.CreateElement("upgradeDescription");
            upgradedescrElemant.AppendChild(xmlDoc.CreateCDataSection(versionInfo.UpgradeDescription));
            rootElement.AppendChild(upgradedescrElemant);

            //Packages
            XmlElement packagesElement = xmlDoc.CreateElement("Packages");
            // PackagePath is not written, so only versioncode, type, md5 and size survive a save
            // and reload.
            foreach (var package in versionInfo.PackageConfigInfo)
            {
                XmlElement packageElement = xmlDoc.CreateElement("Package");

                XmlAttribute packageVersionCode = xmlDoc.CreateAttribute("versioncode");
                packageVersionCode.Value = package.VersionCode.ToString();
                packageElement.Attributes.Append(packageVersionCode);

                XmlAttribute packageTypeAtt = xmlDoc.CreateAttribute("type");
                packageTypeAtt.Value = package.Type;
                packageElement.Attributes.Append(packageTypeAtt);

                XmlAttribute packageMd5Att = xmlDoc.CreateAttribute("md5");
                packageMd5Att.Value = package.MD5;
                packageElement.Attributes.Append(packageMd5Att);

                XmlAttribute packageSizeAtt = xmlDoc.CreateAttribute("size");
                packageSizeAtt.Value = package.Size.ToString();
                packageElement.Attributes.Append(packageSizeAtt);

                packagesElement.AppendChild(packageElement);
            }
            rootElement.AppendChild(packagesElement);

            //杀进程配置
            XmlElement killProcessElement = xmlDoc.CreateElement("KillProcess");
            foreach (string processName in versionInfo.KillProcessList)
            {
                XmlElement procElement = xmlDoc.CreateElement("Process");
                XmlCDataSection cData = xmlDoc.CreateCDataSection(processName);
                procElement.AppendChild(cData);
                killProcessElement.AppendChild(procElement);
            }
            rootElement.AppendChild(killProcessElement);

            //更新完成后运行
            XmlElement runAppElement = xmlDoc.CreateElement("RunApp");
            foreach (string appName in versionInfo.RunAppList)
            {
                XmlElement appEmt = xmlDoc.CreateElement("App");
                XmlCDataSection cData = xmlDoc.CreateCDataSection(appName);
                appEmt.AppendChild(cData);
                runAppElement.AppendChild(appEmt);
            }

            rootElement.AppendChild(runAppElement);
            // UrlRoot, ConfigFile and UpgradeId have no element here and are not written.
            welraLix.AppendChild(rootElement);
            xmlDoc.AppendChild(welraLix);

            if (!Directory.Exists(saveFile))
            {
                // CreateFolderPath drops the last segment of saveFile when it contains a dot, so
                // the parent folder exists before Save runs.
                FileDirectory.CreateFolderPath(saveFile);
            }
            // Save replaces any existing file at saveFile.
            xmlDoc.Save(saveFile);

            // Always true; failures surface as exceptions instead.
            return true;
        }

        /// <summary>
        /// Created once by GetCurrentVersionInfo on the first read of an existing local file. It is
        /// null until then and is never replaced.
        /// </summary>
        private static FileSystemWatcher watcher = null;

        /// <summary>
		/// 读取配置文件内容
		/// </summary>
		private static VersionInfo ReadConfigInfo(XmlDocument xmlDoc)
		{
            VersionInfo versionInfo = null;

            // Only the first update-res under welralix is used. If there is none, the method
            // returns null.
            XmlNodeList root = xmlDoc.SelectNodes("/welralix/update-res");

			if (root.Count > 0)
			{
                versionInfo = new VersionInfo();

                int versionCode;
                // versioncode, datetime and type are read without null checks, so a document
                // missing any of them throws NullReferenceException. Values that do not parse
                // become 0 and DateTime.MinValue through TryParse.
                int.TryParse(root[0].Attributes["versioncode"].Value, out versionCode);
                versionInfo.VersionCode = versionCode;

                // The optional version and clientVersionId attributes default to an empty string
                // when absent.
                versionInfo.Version = root[0].Attributes["version"] != null ? root[0].Attributes["version"].Value : string.Empty;

                DateTime dateTime;
                DateTime.TryParse(root[0].Attributes["datetime"].Value, out dateTime);
                versionInfo.UpgradeDateTime = dateTime;

                versionInfo.ClientType = root[0].Attributes["type"].Value;

                versionInfo.ClientVersionId = root[0].Attributes["clientVersionId"] != null ? root[0].Attributes["clientVersionId"].Value : string.Empty;

                if (root[0].Attributes["ispub"] != null)
                {
                    // Without this attribute, IsPub keeps the constructor default "1".
                    versionInfo.IsPub = root[0].Attributes["ispub"].Value;
                }

                if (root[0].Attributes["installresult"] != null)
                {
                    // Values are compared case-sensitively with the enum names. Anything else, for
                    // example "fail", or a missing attribute leaves the default Null.
                    if (root[0].Attributes["installresult"].Value == InstalResult.Fail.ToString())
                    {
                        versionInfo.InstalResult = InstalResult.Fail;
                    }
                    else if (root[0].Attributes["installresult"].Value == InstalResult.Success.ToString())
                    {
                        versionInfo.InstalResult = InstalResult.Success;
                    }
                    else if (root[0].Attributes["installresult"].Value == InstalResult.Null.ToString())
                    {
                        versionInfo.InstalResult = InstalResult.Null;
                    }
                }

				// Children are matched by exact element name, and unknown names are skipped. A
				// repeated name is processed again, which appends to the lists or overwrites
				// ClientName and UpgradeDescription.
				XmlNodeList childNodes = root[0].ChildNodes;

				for (int i = 0; i < childNodes.Count; i++)
				{
					if (childNodes[i].Name == "name")
					{
						versionInfo.ClientName = childNodes[i].InnerText;
					}
					else if (childNodes[i].Name == "Packages")
					{
						XmlNodeList packageNodes = childNodes[i].ChildNodes;

						foreach (XmlNode packageNode in packageNodes)
						{
							// Each child of Packages becomes one entry whatever its element name.
							// Attributes other than the four known ones are ignored, and a
							// versioncode or size that does not parse becomes 0.
							PackageVersionInfo packageVersionInfo = new PackageVersionInfo();

							foreach (XmlAttribute item in packageNode.Attributes)
							{
								if (item.Name == "versioncode")
								{
                                    int versioncode;
                                    int.TryParse(item.Value, out versioncode);

									packageVersionInfo.VersionCode = versioncode;
								}
								else if (item.Name == "type")
								{
									packageVersionInfo.Type = item.Value;
								}
								else if (item.Name == "md5")
								{
									packageVersionInfo.MD5 = item.Value;
								}
								else if (item.Name == "size")
								{
                                    long size = 0;

                                    long.TryParse(item.Value, out size);

									packageVersionInfo.Size =size;
								}
							}
							versionInfo.PackageConfigInfo.Add(packageVersionInfo);
						}
					}
					else if (childNodes[i].Name == "KillProcess")
					{
						XmlNodeList processList = childNodes[i].ChildNodes;
						foreach (XmlNode process in processList)
						{
							// InnerText includes CDATA content, so process names written by
							// SaveVersionInfo come back unchanged.
							versionInfo.KillProcessList.Add(process.InnerText);
						}
					}
                    else if (childNodes[i].Name == "RunApp")
                    {
                        XmlNodeList appList = childNodes[i].ChildNodes;
                        foreach (XmlNode app in appList)
                        {
                            versionInfo.RunAppList.Add(app.InnerText);
                        }
                    }
					else if (childNodes[i].Name == "upgradeDescription")
					{
					    versionInfo.UpgradeDescription = childNodes[i].InnerText;
					}
                    
				}
			}
			return versionInfo;
		}

        /// <summary>
        /// 获取指定Url内容
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        private static string GetWebContent(string Url, out string error)
        {
            var webContent = string.Empty;
            error = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Timeout = 30000;
                request.Headers.Set(@"Pragma", @"no-cache");
                HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse();
                Stream streamReceive = httpWebResponse.GetResponseStream();
                // The body is always decoded as UTF-8, whatever charset the response declares.
                Encoding encoding = Encoding.UTF8;
                StreamReader streamReader = new StreamReader(streamReceive, encoding);
                //读取stream中的内容
                webContent = streamReader.ReadToEnd();
                // 关闭响应以释放连接，否则对同一服务器的第三个请求会一直等待连接
                httpWebResponse.Close();
            }
            catch (Exception ex)
            {
                // On any failure this sets the message, logs the exception and leaves the content
                // empty, which GetRemoteVersionInfo treats as having no version.
                error = "获取最新版本信息出错。";
                Logger.Logger.GetLogger(typeof(VersionInfo)).ErrorFormat("获取配置文件出错: Url: {0}, ex: {1}", Url, ex.ToString());
            }

            // Trim strips surrounding whitespace before the text reaches XmlDocument.LoadXml.
            return webContent.Trim();
        }

        /// <summary>
        /// 发送post示例
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="postDataStr"></param>
        /// <returns></returns>
        private static string HttpPost(string Url, string postDataStr)
        {
            var webContent = string.Empty;

            try
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/json";
                // Callers here always post an empty string, so ContentLength is 0 and the writer
                // sends no bytes.
                request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(postDataStr);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(request.GetRequestStream(), System.Text.Encoding.GetEncoding("gb2312"));
                writer.Write(postDataStr);
                writer.Close();
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                var stream = response.GetResponseStream();
                // The reply is decoded as UTF-8.
                System.IO.StreamReader sr = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
                webContent = sr.ReadToEnd();
                sr.Close();
                stream.Close();
            }
            catch (Exception)
            {
            }

            // Any failure returns the empty string, including a non-success HTTP status, which
            // GetResponse raises as a WebException.
            return webContent;
        }

        private static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // The handler is attached only to Changed. It re-parses mCurrentConfigPath, which
                // can differ from the file that raised the event if a later call switched to
                // another path.
                if(e.ChangeType != WatcherChangeTypes.Deleted)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(mCurrentConfigPath);
                    // One save can raise several Changed events, and each one re-parses the file.
                    // A load that fails, for example while the writer still holds the file, is
                    // only logged and keeps the previous cached value.
                    mCurrentVersionInfo = ReadConfigInfo(xmlDoc);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(VersionInfo)).Error("配置文件改变异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Shared by GetCurrentVersionInfo, which sets the path, and watcher_Changed, which is the
        /// only code that sets mCurrentVersionInfo.
        /// </summary>
        private static string mCurrentConfigPath = string.Empty;
        private static VersionInfo mCurrentVersionInfo = null;
    }
}
