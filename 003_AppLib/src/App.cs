/*
 * Builds App records describing an Android package from a plain or encrypted file on disk, and
 * caches each record as JSON beside that file. CreateApp first decrypts an encrypted archive to a
 * sibling file. _CreateApp then reuses a cached info file while its stored MD5 still matches;
 * otherwise it deletes the info directory and runs _CreateAppStep, which parses the aapt "dump
 * badging" output and copies the icon out of the archive. Stored paths are relative to
 * LocalAppTool's root, so GetApkPath and GetIconPath need that same root when a record is read
 * back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Tools;
using Logger;
using Newtonsoft.Json;

namespace AppLib
{
    public class App
    {

        /// <summary>
        /// Each pattern takes the first capture of its first match in the aapt output;
        /// versionPattern accepts an empty version, while the others need at least one character.
        /// </summary>
        private static Regex apkPackageNamePattern = new Regex(@"package: name='([^']+)'");
        private static Regex apkLabelPattern = new Regex(@"application: label='([^']+)'");
        private static Regex versionPattern = new Regex(@"versionName='([^']*)'");
        /// <summary>
        /// Matches the first application-icon-&lt;n&gt; line in output order; its capture is the
        /// icon's entry path inside the archive.
        /// </summary>
        private static Regex apkIconInZipPattern = new Regex(@"application-icon-\d+:'([^']+)'");

        /**
         * 创建一个App对象
         * path为apk的路径，可以是普通apk或者是加密apk
         * 该方法会先检查应用所在目录是否存在应用的信息文件info，若存在，则直接从info提取信息，
         * 若该info记录的apk的md5值与传入的apk的md5不符，则会重新获取应用信息，并清理之前的数据。
         */
        public static App CreateApp(string path, string id = null, double rate = -1)
        {
            // The full path is resolved first, so the suffix check and the derived decrypted path
            // both work on an absolute path.
            string fullPath = System.IO.Path.GetFullPath(path);
            if (fullPath.EndsWith(AppLibConstants.ENCRYPTED_APK_SUFFIX))
            {
                if (!File.Exists(fullPath))
                {
                    return null;
                }
                // Drops the last three characters to get the decrypted file's path next to the
                // encrypted one. Decryption is skipped when that file already exists, so an
                // existing decrypted file is used as it is.
                string decryptApkPath = fullPath.Substring(0, fullPath.Length - 3);
                if (!File.Exists(decryptApkPath))
                {
                    EnciphermentUtils.EnciphermentUtils.DecryptData(fullPath, decryptApkPath);
                }
                return _CreateApp(decryptApkPath, id, rate);
            }
            else
            {
                return _CreateApp(fullPath, id, rate);
            }
        }

        /**
         * 从一个安装包中获取一个APP对象，流程如下：
         * 1. 先检查安装目录下是否存在一个对应的info文件，如果存在，读取这个消息。
         * 2. 读取里面的md5，与当前安装包对比，如果不同，这清理目录，重新创建
         * 3. 拷贝一份图片到安装目录，放到info里面。将info文件写入磁盘。
         */
        private static App _CreateApp(string path, string id, double rate)
        {
            try
            {
                if (File.Exists(path))
                {
                    // Size and MD5 are computed before the cache check because the MD5 decides
                    // whether the cached info still describes this file.
                    long size = new FileInfo(path).Length;
                    string md5 = MD5Helper.GetMd5OfFile(path);
                    string name = System.IO.Path.GetFileNameWithoutExtension(path);
                    // Example: for D:\apps\game.apk the info file is
                    // D:\apps\game<APP_INFO_DIR_SUFFIX>\<METAINFO_FILE_NAME>.
                    string dir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), name + AppLibConstants.APP_INFO_DIR_SUFFIX);
                    string appInfoFile = System.IO.Path.Combine(dir, AppLibConstants.METAINFO_FILE_NAME);
                    if (File.Exists(appInfoFile))
                    {
                        App app = parseInfo(appInfoFile);
                        if (app.Md5 == md5)
                        {
                            bool needUpdateInfoFile = false;
                            // A null id or a rate of -1 (the default) means the caller gave none,
                            // so the cached value is kept; the -0.5 threshold treats any negative
                            // rate as absent.
                            if (id != null && app.Id != id)
                            {
                                app.Id = id;
                                needUpdateInfoFile = true;
                            }

                            if (rate > -0.5 && app.Rate != rate)
                            {
                                app.Rate = rate;
                                needUpdateInfoFile = true;
                            }
                            //以上两种情况需要更新info文件
                            if (needUpdateInfoFile)
                            {
                                flushToDisk(appInfoFile, app);
                            }

                            return app;
                        }
                        else
                        {
                            // A different MD5 means the package changed, so the whole info
                            // directory, including the old icon, is removed before rebuilding.
                            Directory.Delete(dir, true);
                        }
                    }

                    // Without the aapt tool nothing can be parsed, and the method falls through to
                    // return null.
                    if (File.Exists(CommandHelper.AAPT))
                    {
                        App app = new App();
                        app.Id = id;
                        app.Rate = rate;
                        app.Path = LocalAppTool.GetRelativePathUnderAppRootPath(path);
                        app.Size = size;
                        app.Md5 = md5;

                        Directory.CreateDirectory(dir);

                        string label = null;
                        string packageName = null;
                        string version = null;
                        string iconPath = null;
                        int retryTime = 5;
                        bool success = false;
                        // Up to five attempts are made. An attempt counts only if the step reports
                        // success and also found a package name, because the step returns true
                        // even when aapt failed or printed nothing.
                        while (!success && retryTime-- > 0)
                        {
                            success = _CreateAppStep(path, dir, out label, out packageName, out version, out iconPath) && !string.IsNullOrEmpty(packageName);
                        }

                        if (!success)
                        {
                            return null;
                        }

                        app.PackageName = packageName;
                        app.Name = label;
                        app.Version = version;
                        // Icon stays null when no icon line matched or the unzip failed.
                        if (iconPath != null)
                        {
                            app.Icon = LocalAppTool.GetRelativePathUnderAppRootPath(iconPath);
                        }
                        flushToDisk(appInfoFile, app);
                        return app;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a failed read of the info file, is logged and the method
                // returns null.
                Logger.Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error("createApp failed:", e);
            }
            return null;
        }

        private static void flushToDisk(string infoPath, App app)
        {
            // A StreamWriter opened on a path overwrites the file, so the JSON always replaces the
            // previous contents.
            string content = JsonConvert.SerializeObject(app);
            using (var file = new System.IO.StreamWriter(infoPath))
            {
                file.Write(content);
            }
        }

        private static bool _CreateAppStep(string path, string dir, out string label, out string package, out string version, out string iconPath)
        {
            label = null;
            package = null;
            version = null;
            iconPath = null;
            try
            {
                string cmd = String.Format("dump badging \"{0}\"", path);

                ExecutorControl executor;
                // Runs aapt with "dump badging" on the quoted path, then blocks until its output
                // is complete before the exit code and text are read.
                CommandHelper.excute(CommandHelper.AAPT, cmd, -1, out executor, Encoding.UTF8);
                executor.waitUtilOutputFinished();
                CommandErrno errno = executor.ShellErrno;

                // A non-zero exit code or empty output leaves every out value null, yet the method
                // still returns true.
                if (errno.ExitCode == 0 && !string.IsNullOrEmpty(errno.Output))
                {
                    string content = errno.Output;
                    Match match = apkPackageNamePattern.Match(content);
                    if (match.Success)
                    {
                        package = match.Groups[1].Value;
                    }

                    match = apkLabelPattern.Match(content);
                    if (match.Success)
                    {
                        label = match.Groups[1].Value;
                    }
                    match = versionPattern.Match(content);
                    if (match.Success)
                    {
                        version = match.Groups[1].Value;
                    }
                    match = apkIconInZipPattern.Match(content);
                    if (match.Success)
                    {
                        //不要使用apktool，也不是是aapt，通过correct zip的方式来解压加密过的apk
                        string target = System.IO.Path.GetFileNameWithoutExtension(path);
                        // The archive is unpacked into a relative directory named after the
                        // package file, so it lands under the current working directory. The icon
                        // is copied to <dir>\<METAINFO_ICON_NAME><ext>, overwriting any earlier
                        // copy, and then the unpacked directory is deleted.
                        if (CommonHelper.unzipAsDir(path, target))
                        {
                            string iconPathInTmpDir = match.Groups[1].Value;
                            iconPathInTmpDir = System.IO.Path.Combine(target, iconPathInTmpDir);
                            string ext = System.IO.Path.GetExtension(iconPathInTmpDir);
                            string to = System.IO.Path.Combine(dir, AppLibConstants.METAINFO_ICON_NAME + ext);
                            File.Copy(iconPathInTmpDir, to, true);
                            Directory.Delete(target, true);
                            iconPath = to;
                        }
                    }

                }

                // True here only means that no exception occurred, not that any field was found.
                return true;
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error("_create App Step In Host Failed:", e);
                return false;
            }
        }

        public static App parseInfo(string infoPath)
        {
            using (StreamReader reader = new StreamReader(infoPath))
            {
                return JsonConvert.DeserializeObject<App>(reader.ReadToEnd());
            }
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Icon { get; set; }

        public string GetIconPath()
        {
            // Icon and Path hold paths relative to the app root; these getters rebuild the
            // absolute path from the current root.
            return Icon != null ? System.IO.Path.Combine(LocalAppTool.GetAppRootPath(), Icon) : null;
        }

        public string Path { get; set; }

        public string GetApkPath()
        {
            return System.IO.Path.Combine(LocalAppTool.GetAppRootPath(), Path);
        }

        public string PackageName { get; set; }

        public long Size { get; set; }

        public string DownloadUrl { get; set; }

        public string Md5 { get; set; }

        public bool IsToCreateShortcut { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Holds -1 when CreateApp was called without a rate.
        /// </summary>
        public double Rate { get; set; }

        public bool IsSilent { get; set; }
    }
}
