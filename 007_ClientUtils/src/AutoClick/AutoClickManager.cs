/*
 * Keeps an auto-click settings file (robot.txt in the base directory) in step with a remote
 * service and copies the chosen settings into RobotConfig. UpdateAutoClick runs on a thread-pool
 * thread. It validates the local file, posts the client type to the service and compares versions.
 * It then either writes the returned JSON straight to robot.txt or, for a "newAutoClick" config
 * with a changed MD5, downloads a zip, extracts it into an AutoClick folder and only then writes
 * the JSON. RobotConfig.IsNewAutoClickUpgrading tells other code while such a download and
 * extraction is in progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using ClientUtils.AutoClick;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using Tools;
using Adb;
using System.Configuration;


namespace ClientUtils.AutoClick
{
    public class AutoClickManager
    {
        /// <summary>
        /// robot.txt holds the inner "result" JSON from the service; a file that parses and has a
        /// non-empty AutoClickType counts as a usable local config.
        /// </summary>
        private readonly string robotPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "robot.txt");
        /// <summary>
        /// Ends with a backslash so that downloadFileName can be appended by plain concatenation.
        /// </summary>
        private readonly string downloadPath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName + "\\UpgradeFile\\";
        private string downloadFileName = "AutoClick.zip";

        /// <summary>
        /// Set at the start of the first run and reset nowhere here, so every later UpdateAutoClick
        /// call on this instance returns at once.
        /// </summary>
        private bool isUpdateAutoClickConfig;

        private static AutoClickManager mAutoClick;

        private AutoClickManager() { }

        /// <summary>
        /// Creates the single instance on the first call and returns that same object afterwards.
        /// </summary>
        public static AutoClickManager GetInstance()
        {
            if(mAutoClick == null)
            {
                mAutoClick = new AutoClickManager();
            }
            return mAutoClick;
        }

        public void UpdateAutoClick()
        {
            // All the work happens on a pool thread, so the caller returns at once; any exception
            // is only logged at the bottom.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    if (isUpdateAutoClickConfig)
                    {
                        return;
                    }
                    isUpdateAutoClickConfig = true;
                    AutoClickConfig currentConfig = null;
                    if (System.IO.File.Exists(robotPath))
                    {
                        try
                        {
                            currentConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<AutoClickConfig>(File.ReadAllText(robotPath));
                            // A null result or an empty AutoClickType deletes the file, but a
                            // non-null currentConfig is kept and still takes part in the version
                            // comparison below.
                            if (currentConfig == null || string.IsNullOrEmpty(currentConfig.AutoClickType))
                            {
                                File.Delete(robotPath);
                            }
                        }
                        catch
                        {
                            // Unparsable content deletes the file and leaves currentConfig null,
                            // so the service answer is then handled as a first install.
                            File.Delete(robotPath);
                        }
                    }

                    AutoClickConfig latestConfig = null;
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    // The request body is a one-member JSON object, {"appType": client type}.
                    dic.Add("appType", VersionInfo.GetCurrentVersionInfo().ClientType);
                    string json = CallAutoClickApi(Newtonsoft.Json.JsonConvert.SerializeObject(dic));
                    // The service wraps the config in a "result" member, and json is replaced by
                    // that member's text. If that member is absent, json keeps the whole response
                    // and latestConfig stays null, so step 140 picks null and RobotConfig is left
                    // untouched.
                    var dicResult = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                    if (dicResult != null && dicResult.ContainsKey("result"))
                    {
                        json = dicResult["result"].ToString();
                        latestConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<AutoClickConfig>(json);
                    }

                    // Update case: a local and a remote config both exist and their Version
                    // strings differ. With equal versions nothing is written.
                    if (!string.IsNullOrEmpty(json) && currentConfig != null && latestConfig != null && currentConfig.Version != latestConfig.Version)
                    {
                        // A zip is downloaded only when the package MD5 changed; a config-only
                        // change just rewrites robot.txt.
                        if (latestConfig.AutoClickType == "newAutoClick" && currentConfig.NewAutoClickFileMd5 != latestConfig.NewAutoClickFileMd5)
                        {
                            UpgradeNewAutoClickFile(latestConfig, json);
                        }
                        else
                        {
                            File.WriteAllText(robotPath, json, Encoding.UTF8);
                        }
                    }
                    else if (!string.IsNullOrEmpty(json) && latestConfig != null && currentConfig == null)
                    {
                        if (latestConfig.AutoClickType == "newAutoClick")
                        {
                            UpgradeNewAutoClickFile(latestConfig, json);
                        }
                        else
                        {
                            File.WriteAllText(robotPath, json, Encoding.UTF8);
                        }
                    }

                    // Whenever the service returned text, the remote config is applied, even while
                    // a package download started above is still running and before robot.txt is
                    // rewritten.
                    AutoClickConfig config = !string.IsNullOrEmpty(json) ? latestConfig : currentConfig;
                    if (config != null)
                    {
                        RobotConfig.AutoClickType = config.AutoClickType;
                        RobotConfig.Config = config.KeyWords;
                        RobotConfig.AutoClickMinitouch = config.AutoClickMinitouch;
                        RobotConfig.YunOSExclude = config.YunOSExclude;
                        RobotConfig.AutoClickExclude = config.AutoClickExclude;
                        RobotConfig.SilentInstallExclude = config.SilentInstallExclude;
                        if (config.UsbIdExclude != null)
                        {
                            // For example, "a|b" becomes ["a", "b"]; a null value leaves the
                            // previous RobotConfig.UsbIdExclude in place.
                            RobotConfig.UsbIdExclude = config.UsbIdExclude.Split('|');
                        }
                    }                   
                }
                catch(Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error(ex);
                }
            });
        }

        /// <summary>
        /// Posts the JSON body to the URL in the "autoClickServer" app setting, or to the built-in
        /// default, and returns the response body read as UTF-8. Any exception along the way yields
        /// an empty string.
        /// </summary>
        private string CallAutoClickApi(string postDataStr)
        {
            String result = String.Empty;
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["autoClickServer"] ?? "https://leancloud.cn/1.1/functions/autoClickV1");
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/json; charset=utf-8";
                httpRequest.Headers.Set("X-LC-Id", "YOUR_LEANCLOUD_APP_ID");
                httpRequest.Headers.Set("X-LC-Key", "YOUR_LEANCLOUD_APP_KEY");
                httpRequest.Headers.Set("X-LC-Prod", "1");
                httpRequest.ContentLength = Encoding.UTF8.GetByteCount(postDataStr);
                StreamWriter myStreamWriter = new StreamWriter(httpRequest.GetRequestStream(), Encoding.GetEncoding("gb2312"));
                myStreamWriter.Write(postDataStr);
                myStreamWriter.Close();
                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                Stream myResponseStream = httpResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                result = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
            }
            catch
            {
                result = String.Empty;
            }
            return result;
        }

        /// <summary>
        /// Sets the upgrading flag and starts a DownloadTask to downloadPath + "AutoClick.zip",
        /// passing the expected MD5 as the first argument. The flag is cleared at the end of the
        /// success handler or in the failure handler.
        /// </summary>
        private void UpgradeNewAutoClickFile(AutoClickConfig latestConfig, string json)
        {
            RobotConfig.IsNewAutoClickUpgrading = true;

            DownloadTask task = new DownloadTask(latestConfig.NewAutoClickFileMd5, latestConfig.NewAutoClickFile, downloadPath + downloadFileName);
            task.DownloadSucceeded += (sender, e) =>
            {
                //清除点屏广告文件
                var autoClickPath = AppDomain.CurrentDomain.BaseDirectory + "AutoClick";
                // The old AutoClick folder is removed before extraction; if removal fails, the
                // error is swallowed and extraction writes over whatever remains.
                try
                {
                    if (System.IO.Directory.Exists(autoClickPath))
                    {
                        System.IO.Directory.Delete(autoClickPath, true);
                    }
                }
                catch { }

                // robot.txt is rewritten only after a successful extraction. A failed one keeps
                // the old version in the file, so the next process start sees a version difference
                // and tries again.
                var result = UnZip(downloadPath + downloadFileName, autoClickPath);
                if (result)
                {
                    File.WriteAllText(robotPath, json, Encoding.UTF8);

                    // The zip is deleted only on success; after a failed extraction it stays in
                    // UpgradeFile.
                    if (File.Exists(downloadPath + downloadFileName))
                    {
                        Thread.Sleep(500);
                        File.Delete(downloadPath + downloadFileName);
                    }
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("点屏广告解压失败");
                }
                RobotConfig.IsNewAutoClickUpgrading = false;
            };
            task.DownloadFailed += (error) =>
            {
                RobotConfig.IsNewAutoClickUpgrading = false;
            };
            task.Start();
        }

        /// <summary>
        /// Extracts every entry of the zip into unZipDir. It returns false at once for an empty or
        /// missing zip path, and false if any exception occurs, in which case entries already
        /// written stay on disk. It returns true only after the whole archive has been read.
        /// </summary>
        private bool UnZip(string zipFilePath, string unZipDir)
        {
            bool result = false;
            if (zipFilePath == string.Empty || !File.Exists(zipFilePath))
            {
                return result;
            }
            if (unZipDir == string.Empty)
            {
                // An empty target falls back to the zip's own folder; for example "C:\\x\\a.zip"
                // gives "C:\\x\\".
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), "");
            }
            if (!unZipDir.EndsWith("\\"))
            {
                unZipDir += "\\";
            }
            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }

            try
            {
                // Each entry is resolved against this full path. An entry such as "..\\a.txt"
                // resolves outside it, is logged and skipped.
                string baseFullPath = Path.GetFullPath(unZipDir);
                using (var zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = zipStream.GetNextEntry()) != null)
                    {
                        string entryFullPath = Path.GetFullPath(Path.Combine(unZipDir, theEntry.Name));
                        if (!entryFullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            Logger.Logger.GetLogger(this).Info("跳过解压目录之外的条目:" + theEntry.Name);
                            continue;
                        }
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        string fileName = Path.GetFileName(theEntry.Name);
                        // Subfolders named in the entry path are created under the target before
                        // the file is written.
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(unZipDir + directoryName);
                        }
                        if (!directoryName.EndsWith("//"))
                        {
                            directoryName += "//";
                        }

                        // Folder entries have an empty file name, so only their directory is
                        // created.
                        if (fileName != String.Empty)
                        {
                            using (FileStream streamWriter = File.Create(entryFullPath))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Copies in 2048-byte chunks until Read returns 0, which marks
                                    // the end of the current entry.
                                    size = zipStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
