/*
 * Locates the folder holding app packages and scans it for plain and encrypted packages. It also
 * converts paths into and out of root-relative form, and deletes packages together with their side
 * directories. The root path is static shared state: the static constructor sets it and
 * SetAppRootPath can replace it. App stores its paths relative to this root, so the root must not
 * change between writing and reading info records. GetLocalApps and FetchLocalApp both end in
 * App.CreateApp; DeleteLocalApp removes an app's files, then its folder once no package remains
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tools;
using Logger;

namespace AppLib
{
    public class LocalAppTool
    {
        private delegate void OnFindApkHandler(string apkPath);
        private static String mAppRootPath;
        private static DirectoryInfo mAppRootDirectoryInfo = null;

        // Use this for initialization
        static LocalAppTool()
        {
            // Example: with a base directory of D:\prog\bin\, GetDirectoryName gives D:\prog\bin,
            // its parent is D:\prog, and the root becomes D:\prog\<PATH_APPS>.
            mAppRootPath = Path.Combine(
              Directory.GetParent(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory)).FullName, AppLibConstants.PATH_APPS);
        }

        public static void SetAppRootPath(string appRootPath)
        {
            mAppRootPath = appRootPath;
        }

        public static List<App> GetLocalApps()
        {
            string localAppsDir = mAppRootPath;
            // A missing root yields an empty list rather than an error.
            if (!Directory.Exists(localAppsDir))
            {
                return new List<App>();
            }

            List<App> result = new List<App>();
            scanApkFiles(new DirectoryInfo(localAppsDir), delegate (string apkPath)
            {
                // Packages that CreateApp cannot read (it returns null) are left out without any
                // message here.
                App app = App.CreateApp(apkPath);
                if (app != null)
                {
                    result.Add(app);
                }
            });
            return result;

        }

        private static void scanApkFiles(DirectoryInfo rootDir, OnFindApkHandler onFindApkHandler)
        {
            DirScanner.scan(rootDir, delegate (string filePath)
            {
                if (filePath.EndsWith(AppLibConstants.APK_SUFFIX))
                {
                    onFindApkHandler(filePath);
                }
                else if (filePath.EndsWith(AppLibConstants.ENCRYPTED_APK_SUFFIX))//当加密文件解密文件都存在时不处理
                {
                    // An encrypted package is reported only when its decrypted sibling (the same
                    // path minus the last three characters) is absent. That sibling is reported
                    // under the plain suffix, so the same app would otherwise be read twice.
                    if (!File.Exists(filePath.Substring(0, filePath.Length - 3)))
                    {
                        onFindApkHandler(filePath);
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// 程序运行根目录
        /// </summary>
        public static string GetAppRootPath()
        {
            return mAppRootPath;
        }

        public static DirectoryInfo GetAppRootDirectoryInfo()
        {
            // The object is created once, from the root at the first call; a later SetAppRootPath
            // call does not change it.
            if (mAppRootDirectoryInfo == null)
            {
                mAppRootDirectoryInfo = new DirectoryInfo(mAppRootPath);
            }
            return mAppRootDirectoryInfo;
        }

        public static string GetRelativePathUnderAppRootPath(string path)
        {
            return GetRelativePath(mAppRootPath, path);
        }

        public static string GetRelativePath(string rootPath, string path)
        {
            // Walks up from the full path one directory at a time, prepending each name, until it
            // reaches the root or the drive root. Example: with root D:\apps and path
            // D:\apps\games\a.apk, the result is a.apk, then games\a.apk once the parent equals
            // D:\apps, and games\a.apk is returned. A path outside the root reaches the drive root
            // and returns null.
            string fullRootPath = new DirectoryInfo(rootPath).FullName;
            string fullPath = new DirectoryInfo(path).FullName;

            string pathRoot = System.IO.Path.GetPathRoot(fullPath);
            string result = string.Empty;
            string temPath = fullPath;
            bool findRoot = false;
            do
            {
                result = System.IO.Path.Combine(System.IO.Path.GetFileName(temPath), result);
                temPath = System.IO.Path.GetDirectoryName(temPath);
                if (temPath == fullRootPath)
                {
                    findRoot = true;
                    break;
                }
            } while (temPath != pathRoot);

            if (findRoot)
            {
                return result;
            }

            return null;

        }


        public static string GetDownloadPath(string relativePath)
        {
            // One leading slash or backslash is removed because Path.Combine ignores the first
            // part when the second is rooted; for example, "/games/a.apk" becomes
            // <root>\games\a.apk.
            if (relativePath.StartsWith("/"))
            {
                relativePath = relativePath.Substring(1);
            }
            else if (relativePath.StartsWith("\\"))
            {
                relativePath = relativePath.Substring(1);
            }

            return System.IO.Path.GetFullPath(System.IO.Path.Combine(mAppRootPath, relativePath));
        }

        /// <summary>
        /// 从指定路径读取APK信息。
        /// </summary>
        public static App FetchLocalApp(string relativePath, string md5, string id, double rate)
        {

            string fullPath = GetDownloadPath(relativePath);
            if (!File.Exists(fullPath))
            {
                return null;
            }

            // The file must match the expected MD5; otherwise null is returned without building an
            // App.
            if (MD5Helper.GetMd5OfFile(fullPath) != md5)
            {
                return null;
            }

            return App.CreateApp(fullPath, id, rate);
        }


        public static void DeleteLocalApp(List<App> apps)
        {
            // When package protection is enabled, nothing is deleted.
            if (AppOperator.isApkProtectEnabled())
            {
                return;
            }

            string parentPath = null;
            string appInfoPath = null;
            string appDataPath = null;
            foreach (App app in apps)
            {
                try
                {
                    // Deletes the package, then the <name><APP_INFO_DIR_SUFFIX> and
                    // <name><APP_DATA_DIR_SUFFIX> folders next to it, then the containing folder
                    // if isDirOKToDelete allows it.
                    string apkPath = app.GetApkPath();
                    System.IO.File.Delete(apkPath);
                    parentPath = System.IO.Path.GetDirectoryName(apkPath);
                    string appInfoParentPath = System.IO.Path.Combine(parentPath, System.IO.Path.GetFileNameWithoutExtension(apkPath));
                    appInfoPath = appInfoParentPath + AppLibConstants.APP_INFO_DIR_SUFFIX;
                    if (Directory.Exists(appInfoPath))
                    {
                        Directory.Delete(appInfoPath, true);
                    }
                    appDataPath = appInfoParentPath + AppLibConstants.APP_DATA_DIR_SUFFIX;
                    if (Directory.Exists(appDataPath))
                    {
                        Directory.Delete(appDataPath, true);
                    }

                    if (isDirOKToDelete(parentPath))
                    {
                        // This is a non-recursive delete, so it throws IOException if other files
                        // remain; the catch below handles that.
                        Directory.Delete(parentPath);
                    }
                }
                catch (IOException e)
                {
                    // Only IOException is caught. It skips the rest of that app's steps, and the
                    // loop goes on with the next app.
                    Logger.Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(String.Format("delete local app failed:{0}", app.GetApkPath()), e);
                }

            }
        }

        public static bool isDirOKToDelete(string parentPath)
        {
            // The folder must lie under the root, checked by plain string prefix, and no plain or
            // encrypted package may be found below it; the first package found sets the result to
            // false.
            if (!parentPath.StartsWith(mAppRootPath))
            {
                return false;
            }
            bool result = true;
            DirScanner.scan(parentPath, delegate (string filePath)
            {
                if (filePath.EndsWith(AppLibConstants.APK_SUFFIX) || filePath.EndsWith(AppLibConstants.ENCRYPTED_APK_SUFFIX))
                {
                    result = false;
                    return false;
                }
                return true;
            });
            return result;
        }

    }

}
