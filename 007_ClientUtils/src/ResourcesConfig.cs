/*
 * Supplies UI names, file names, images and icons from a resource assembly named Resource.dll in a
 * base folder. Text settings come from its embedded VersionConfig.txt, parsed into a static
 * dictionary, and each setting property falls back to a built-in default when the key is absent or
 * the text could not be loaded. Init sets the folder that every resource lookup uses, so lookups
 * made before it use the application's base directory, and settings loaded from there stay cached
 * afterward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace ClientUtils
{
    public static class ResourcesConfig
    {
        /// <summary>
        /// Shared cache of the parsed settings. It is refilled only while empty, so once a load
        /// succeeds, later changes to the folder or the resource are not seen.
        /// </summary>
        static Dictionary<string, string> mConfigInfoDic = new Dictionary<string, string>();
        public static string UiIndexFile
        {
            get
            {
                LoadConfigInfo();
                string value = ("file:///html/PC/DRATENIX/app.html");
                if (mConfigInfoDic.ContainsKey("UiIndexFile"))
                {
                    value = mConfigInfoDic["UiIndexFile"];
                }
                return value;
            }
        }
        public static string StartMenuDirectoryName
        {
            get
            {
                LoadConfigInfo();
                string value = "telvemex";
                if (mConfigInfoDic.ContainsKey("StartMenuDirectoryName"))
                {
                    value = mConfigInfoDic["StartMenuDirectoryName"];
                }
                return value;
            }
        }

        public static string WebConfigFileName
        {
            get
            {
                LoadConfigInfo();
                string value = "VelrinixPersonalWebClientInfo.db";
                // The key read here is WebClientInfo, not the property name;
                // HistoryTaskInfoConfigFileName likewise reads HistoryTaskConfig.
                if (mConfigInfoDic.ContainsKey("WebClientInfo"))
                {
                    value = mConfigInfoDic["WebClientInfo"];
                }
                return value;
            }
        }

        public static string HistoryTaskInfoConfigFileName
        {
            get
            {
                LoadConfigInfo();
                string value = "VelrinixPersonalHistoryTaskConfig.db";
                if (mConfigInfoDic.ContainsKey("HistoryTaskConfig"))
                {
                    value = mConfigInfoDic["HistoryTaskConfig"];
                }
                return value;
            }
        }

        public static Image LeadingLogo
        {
            get
            {
                return ResourcesFromAssembly.GetResourceBitmap("LoadingLogo.png");
            }
        }

        public static Icon TrayIco
        {
            get
            {
                Icon result = null;
                Stream resource = ResourcesFromAssembly.GetResourceStream("16x16.ico");
                if (resource != null)
                {
                    // Requests the 16 by 16 image from the .ico. A missing Resource.dll or
                    // resource gives null instead of an exception.
                    result = new Icon(resource, new Size(16, 16));
                }
                return result;
            }
        }

        public static string TrayName
        {
            get
            {
                LoadConfigInfo();
                string value = "telvemex";
                if (mConfigInfoDic.ContainsKey("TrayName"))
                {
                    value = mConfigInfoDic["TrayName"];
                }
                return value;
            }
        }

        public static Icon TaskbarIco
        {
            get
            {
                Icon result = null;
                Stream resource = ResourcesFromAssembly.GetResourceStream("32x32.ico");
                if (resource != null)
                {
                    result = new Icon(resource, new Size(32, 32));
                }
                return result;
            }
        }

        public static string TaskbarName
        {
            get
            {
                // This property does not call LoadConfigInfo, so it returns the default until Init
                // or another setting property has filled the cache.
                string value = "telvemex";
                if (mConfigInfoDic.ContainsKey("TaskbarName"))
                {
                    value = mConfigInfoDic["TaskbarName"];
                }
                return value;
            }
        }

        public static void Init(string basePath)
        {
            ResourcesFromAssembly.Init(basePath);
            LoadConfigInfo();
        }

        private static Dictionary<string, string> GetConfig(string json)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] items = json.Trim().Trim(new char[] { '{', '}' }).Split(',');
            foreach (string item in items)
            {
                string ot = item.Trim();
                int firstIdx = ot.IndexOf(':');
                string key = ot.Substring(0, firstIdx).Trim();
                string value = ot.Substring(firstIdx + 1, ot.Length - firstIdx - 1).Trim().Trim(new char[] { '\'', '\"' });
                result.Add(key, value);
            }
            return result;
        }
        private static void LoadConfigInfo()
        {
            try
            {
                // Runs again on every property access while the cache is empty, so a missing
                // resource means a new assembly lookup each time. An exception from GetConfig
                // leaves the previous dictionary in place.
                if (mConfigInfoDic == null || mConfigInfoDic.Count == 0)
                {
                    string json = string.Empty;
                    json = ResourcesFromAssembly.GetResourceText("VersionConfig.txt");
                    if (!string.IsNullOrEmpty(json))
                    {
                        mConfigInfoDic = GetConfig(json);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged on a thread-pool thread, so the property that triggered
                // the load goes on to return its default without waiting for the logger.
                ThreadPool.QueueUserWorkItem(new WaitCallback(task =>
                {
                    Logger.Logger.GetLogger(typeof(ResourcesFromAssembly)).Error(ex);
                }));
            }
        }
    }

    /// <summary>
    /// Reads resources whose manifest names are Resource, a dot, and the requested file name; for
    /// example 16x16.ico is looked up as Resource.16x16.ico.
    /// </summary>
    public static class ResourcesFromAssembly
    {
        private static string mResourcesName = ("Resource");
        private static string mResourcesFileName = String.Format("{0}.dll", mResourcesName);
        private static string sBasePath = AppDomain.CurrentDomain.BaseDirectory;

        public static void Init(string basePath)
        {
            sBasePath = basePath;
        }

        public static Stream GetResourceStream(string resFilePath)
        {
            Stream result = null;
            string ResourcesFilePath = Path.Combine(sBasePath, mResourcesFileName);

            if (File.Exists(ResourcesFilePath))
            {
                // The assembly is loaded from its path on each call. A missing DLL gives null, and
                // GetManifestResourceStream also returns null when no resource has that name.
                result = System.Reflection.Assembly.LoadFile(ResourcesFilePath).GetManifestResourceStream(mResourcesName + "." + resFilePath);
            }

            return result;
        }

        public static string GetResourceText(string resFilePath)
        {
            // A missing DLL or resource gives an empty string, which LoadConfigInfo treats as no
            // settings.
            string result = string.Empty;
            using (Stream resStream = GetResourceStream(resFilePath))
            {
                if (resStream != null)
                {
                    result = new StreamReader(resStream).ReadToEnd();
                }
            }

            return result;
        }

        public static Bitmap GetResourceBitmap(string resFilePath)
        {
            Bitmap result = null;
            using (Stream resStream = GetResourceStream(resFilePath))
            {
                if (resStream != null)
                {
                    // GDI+ expects a Bitmap's source stream to stay open for the Bitmap's
                    // lifetime. This stream is disposed as soon as the using block ends, so the
                    // image is copied into a Bitmap that does not depend on it.
                    using (Bitmap source = new Bitmap(resStream))
                    {
                        result = new Bitmap(source);
                    }
                }
            }

            return result;
        }
    }
}
