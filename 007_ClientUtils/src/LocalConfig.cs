/*
 * Stores a string-to-string dictionary in a file as JSON passed through the EnciphermentUtils
 * encode and Base64 step, and reads it back by reversing that step. Writing keeps a temporary .bak
 * copy of the current file so that a failed write can be undone, and the copy is removed
 * afterward.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
namespace ClientUtils
{
    public static class LocalConfig
    {
        /// <summary>
        /// Returns null instead of throwing when the file is missing or unreadable, or its content
        /// cannot be decoded into a JSON object of strings; the exception is only written to the
        /// console.
        /// </summary>
        public static Dictionary<string, string> GetLocalConfigInfo(string filePath)
        {
            Dictionary<string, string> configInfoDic = null;
            string json = string.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(System.IO.File.OpenRead(filePath)))
                {
                    json = sr.ReadToEnd();
                }
                configInfoDic =
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(EnciphermentUtils.EnciphermentUtils.DecStringPlusBase64(json));
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }

            return configInfoDic;
        }

        public static void SetLocalConfigInfo(Dictionary<string, string> configInfoDic, string saveFilePath)
        {
            bool bSucceed = false;
            string filePath = saveFilePath;
            if (configInfoDic == null)
            {
                // A null dictionary is saved as an empty JSON object, so a later read returns an
                // empty dictionary, not null.
                configInfoDic = new Dictionary<string, string>();
            }

            string configJsonInfo = EnciphermentUtils.EnciphermentUtils.EncStringPlusBase64(JsonConvert.SerializeObject(configInfoDic));
            if (configJsonInfo != null)
            {
                string filePathBak = filePath + ".bak";
                bool bFileBakExist = false;
                try
                {
                    // Any old backup is removed first. If the target file does not exist yet, Copy
                    // throws, bFileBakExist stays false, and a failed write then has nothing to
                    // restore.
                    File.Delete(filePathBak);
                    File.Copy(filePath, filePathBak, true);
                    bFileBakExist = true;
                }
                catch (Exception)
                {
                }

                bSucceed = saveInfo(filePath, configJsonInfo);

                try
                {
                    if (!bSucceed && bFileBakExist)
                    {
                        // saveInfo deletes the file before creating it, so a failure after the
                        // delete would leave no file at all; the backup is copied back in that
                        // case.
                        File.Copy(filePathBak, filePath, true);
                    }

                    File.Delete(filePathBak);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns false for null input. Failures retry immediately: retryCount reaches 1 to 4 with
        /// a retry each time, and the fifth failure makes it 5, which exceeds 4 and ends the loop,
        /// so at most five attempts are made.
        /// </summary>
        private static bool saveInfo(string filePath, string msg)
        {
            if (filePath == null || msg == null)
            {
                return false;
            }
            bool bSucceed = false;
            int retryCount = 0;
            while (true)
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    using (StreamWriter sw = File.CreateText(filePath))
                    {
                        sw.Write(msg);
                    }

                    bSucceed = true;
                }
                catch (Exception)
                {
                    ++retryCount;
                    if (retryCount > 4)
                    {
                        bSucceed = false;
                        break;
                    }
                    continue;
                }
                break;
            }

            return bSucceed;
        }

    }
}
