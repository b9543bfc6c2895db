using System;
using System.Configuration;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;

namespace Tools
{
    /// <summary>
    /// Sends the program's log folder (log\ under its folder, where Logger writes) as one zip file
    /// to the server that the app setting "bugLogServer" names.
    /// </summary>
    public class UploadBugLog
    {
        private const string SERVER_SETTING = "bugLogServer";

        /// <summary>The name the zip is stored under on the server, relative to its address.</summary>
        public string LogFileName { get; set; }

        /// <summary>
        /// Zips the log folder and uploads it (an HTTP POST of the file, or FTP STOR for an ftp://
        /// address); false, with the reason in message, when that fails.
        /// </summary>
        public bool UploadFile(ref string message)
        {
            string server = ConfigurationManager.AppSettings[SERVER_SETTING];
            if (string.IsNullOrEmpty(server))
            {
                message = "app setting " + SERVER_SETTING + " is not set";
                return false;
            }
            string logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            string zipFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            try
            {
                new FastZip().CreateZip(zipFile, logDir, true, null);
                using (WebClient client = new WebClient())
                {
                    client.UploadFile(new Uri(new Uri(server), LogFileName ?? string.Empty), zipFile);
                }
                Logger.Logger.GetLogger(this).Info("bug log uploaded: " + LogFileName);
                return true;
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("bug log upload failed", e);
                message = e.Message;
                return false;
            }
            finally
            {
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }
            }
        }
    }
}
