/*
 * Maps hardware IDs to driver INF files and installs the matching driver for a device. On first
 * use, the static constructor decrypts an encrypted Config.xml from the current directory and
 * fills one ID-to-file table for XP and one for 2000. FindAndInstallInf then chooses either a
 * fixed common INF or a table entry for the running OS. The chosen file is decrypted beside the
 * original, passed to the driver installer and deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace USB
{
    public class InfMap
    {
        /// <summary>
        /// Keys are lowercased hardware IDs and values are INF file names relative to Drivers\Inf.
        /// Entries from config nodes whose ver is anything other than "xp" go here.
        /// </summary>
        private static Dictionary<string, string> HARDWARE_2K;
        private static Dictionary<string, string> HARDWARE_XP;
        /// <summary>
        /// Captured once, so every path depends on the working directory at the time the type is
        /// first touched.
        /// </summary>
        private static string currentPath;
        private static string configXMLFile;

        private static string ADB_INF_PATH;
        private static string USB_Common_INF_PATH;

        public enum InfType
        {
            ADB_COMMON_INF,
            USB_COMMON_INF,
            OTHERS
        }

        public enum InstallResult
        {
            InstallSucceed, InstallFailed, NotFound
        }

        /// <summary>
        /// Runs once, before the first static member is used, so both tables are already filled
        /// when FindAndInstallInf is called.
        /// </summary>
        static InfMap()
        {
            HARDWARE_2K = new Dictionary<string, string>();
            HARDWARE_XP = new Dictionary<string, string>();

            currentPath = System.Environment.CurrentDirectory;

            configXMLFile = currentPath + @"\Config.xml";
            ADB_INF_PATH = currentPath + @"\Drivers\Inf\adb.bin";
            USB_Common_INF_PATH = currentPath + @"\Drivers\Inf\usbport.bin";

            readConfigXml();
        }

        /// <summary>
        /// Calling this again re-reads the file and adds to the tables without clearing them, so a
        /// repeated ID overwrites the earlier file name.
        /// </summary>
        internal static void readConfigXml()
        {
            readXMLFile(configXMLFile);
        }

        public static InstallResult FindAndInstallInf(string hid, InfType type, string instanceID)
        {
            // On an OS that is neither XP nor 2000 this is null, so OTHERS returns NotFound.
            Dictionary<string, string> hash = getDictByOSVersion();
            switch (type)
            {
                case InfType.ADB_COMMON_INF: return installInf(hid, ADB_INF_PATH, instanceID);
                case InfType.USB_COMMON_INF: return installInf(hid, USB_Common_INF_PATH, instanceID);
                case InfType.OTHERS:
                    // Lowercasing the ID makes the lookup case-insensitive, because the keys were
                    // also lowercased when the config was read.
                    if (hash != null && hash.ContainsKey(hid.ToLower()))
                    {
                        return installInf(hid, currentPath + @"\Drivers\Inf\" + hash[hid.ToLower()], instanceID);
                    }
                    else
                    {
                        return InstallResult.NotFound;
                    }
                default: return InstallResult.NotFound;
            }
        }



        private static Dictionary<string, string> getDictByOSVersion()
        {
            string osVer = Tools.CheckWinVersion.getOSInfo();
            if (osVer.Contains("Windows XP"))
                return HARDWARE_XP;
            else if (osVer.Contains("Windows 2000"))
                return HARDWARE_2K;
            else
                return null;
        }

        private static InstallResult installInf(string hid, string filePath, string instanceID)
        {
            // This drops the last three characters, so "adb.bin" decrypts to "adb." and
            // "usbport.bin" decrypts to "usbport.".
            string filePathShort = filePath.Substring(0, filePath.Length - 3);
            // If decryption fails, the result is reported as NotFound, not InstallFailed.
            if (!EnciphermentUtils.EnciphermentUtils.DecryptData(filePath, filePathShort))
            {
                return InstallResult.NotFound;
            }
            // Only a return value of 0 counts as success. In both branches the decrypted INF is
            // deleted.
            if (DriverFunction.installDriverFromInf(filePathShort, hid, instanceID) == 0)
            {
                File.Delete(filePathShort);
                return InstallResult.InstallSucceed;
            }
            else
            {
                File.Delete(filePathShort);
                return InstallResult.InstallFailed;
            }
        }

        private static void readXMLFile(String configFilePath)
        {
            // "Config.xml" becomes "Config.", the same three-character trim used for driver files.
            string configFilePathShort = configFilePath.Substring(0, configFilePath.Length - 3);
            if (!EnciphermentUtils.EnciphermentUtils.DecryptData(configFilePath, configFilePathShort))// 输出文件名不能带有任何的压缩文件后缀名
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(configFilePathShort);
                File.Delete(configFilePathShort);
            }
            catch (Exception ex)
            {
            }
            // If decryption or loading failed, the document is empty and no nodes are found.
            XmlNodeList nodeList = doc.SelectNodes("Driver/node");
            foreach (XmlNode node in nodeList)
            {
                string driverfile = null;
                XmlNode subNode = node.SelectSingleNode("driverfile");
                if (subNode != null)
                {
                    driverfile = subNode.InnerText.Trim();
                }

                string id = null;
                subNode = node.SelectSingleNode("id");
                if (subNode != null)
                {
                    id = subNode.InnerText.Trim();
                }
                string ver = null;
                subNode = node.SelectSingleNode("ver");
                if (subNode != null)
                {
                    ver = subNode.InnerText.Trim();
                }
                // A node is skipped unless driverfile, id and ver are all present and non-empty
                // after trimming.
                if (!string.IsNullOrEmpty(driverfile) &&
                    !string.IsNullOrEmpty(id) &&
                    !string.IsNullOrEmpty(ver))
                {
                    if (ver.ToLower().Equals("xp"))
                    {
                        HARDWARE_XP[id.ToLower()] = driverfile;
                    }
                    else
                    {
                        HARDWARE_2K[id.ToLower()] = driverfile;
                    }
                }
            }
        }
    }
}
