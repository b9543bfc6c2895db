using System;
using System.Globalization;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Tools
{
    /// <summary>Small file, path, time and size helpers shared by the parts.</summary>
    public static class CommonHelper
    {
        private static string sDocPath = null;

        /// <summary>My Documents (created when missing), else the root of the program's drive; cached.</summary>
        public static string GetMyDocumentPathOrCurrentDrivePath()
        {
            if (sDocPath == null)
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (!string.IsNullOrEmpty(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                        sDocPath = path;
                    }
                    catch (Exception e)
                    {
                        Logger.Logger.GetLogger(typeof(CommonHelper)).Error("GetMyDocumentPathOrCurrentDrivePath", e);
                    }
                }
                if (sDocPath == null)
                {
                    sDocPath = getCurrentDiskPath();
                }
            }
            return sDocPath;
        }

        /// <summary>The root of the drive the program runs from, e.g. "C:\".</summary>
        public static string getCurrentDiskPath()
        {
            return Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>Milliseconds since 1970, UTC.</summary>
        public static long GetUtcNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>The local time as a name-safe string, e.g. 20240131235959123.</summary>
        public static string getNowString()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }

        /// <summary>The extension with its dot ("a.apk" gives ".apk"), or "" when there is none.</summary>
        public static string getPostfixWithDot(string path)
        {
            return Path.GetExtension(path);
        }

        /// <summary>A byte count given as text, shown in B, KB, MB, GB or TB with two decimals.</summary>
        public static string formatSize(string size)
        {
            double value;
            if (!double.TryParse(size, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return size;
            }
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            int unit = 0;
            while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? value.ToString("0", CultureInfo.InvariantCulture) + units[unit]
                : value.ToString("0.00", CultureInfo.InvariantCulture) + units[unit];
        }

        public static void copyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                copyDirectory(dir, new DirectoryInfo(Path.Combine(target.FullName, dir.Name)));
            }
        }

        /// <summary>Deletes the file or the folder (with its contents) at the path, if there is one.</summary>
        public static void DeleteWhaterverOnExist(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            else if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>Extracts the zip file into the folder; false when it cannot be read.</summary>
        public static bool unzipAsDir(string zipFile, string dir)
        {
            try
            {
                Directory.CreateDirectory(dir);
                new FastZip().ExtractZip(zipFile, dir, null);
                return true;
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(typeof(CommonHelper)).Error("unzipAsDir " + zipFile, e);
                return false;
            }
        }
    }
}
