using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Claunia.PropertyList;
using ICSharpCode.SharpZipLib.Zip;

namespace Tools.AppInfoUtils
{
    /// <summary>
    /// 读取安装包信息、提取图标：Apk 用 aapt dump badging，Ipa 读 Payload/*.app/Info.plist
    /// </summary>
    public class AppInfoTool
    {
        public ApkTool Apk { get; private set; }

        public IpaTool Ipa { get; private set; }

        public AppInfoTool()
        {
            Apk = new ApkTool();
            Ipa = new IpaTool();
        }

        public class ApkTool
        {
            private static Regex sPackage = new Regex(@"package: name='([^']+)'");
            private static Regex sLabel = new Regex(@"application: label='([^']*)'");
            private static Regex sVersion = new Regex(@"versionName='([^']*)'");
            private static Regex sIcon = new Regex(@"application-icon-\d+:'([^']+)'");

            /// <summary>
            /// aapt 读不出包名时返回 null
            /// </summary>
            public ApkOrIpaInfo GetApkInfo(string apkPath)
            {
                CommandErrno errno = CommandHelper.excute(CommandHelper.AAPT, string.Format("dump badging \"{0}\"", apkPath), true);
                string output = errno.Output ?? string.Empty;
                Match package = sPackage.Match(output);
                if (!package.Success)
                {
                    Logger.Logger.GetLogger(this).Error("读取apk信息失败：" + apkPath + " " + errno.Error);
                    return null;
                }
                MatchCollection icons = sIcon.Matches(output);
                return new ApkOrIpaInfo
                {
                    ApkOrIpaPath = apkPath,
                    PackageName = package.Groups[1].Value,
                    AppName = sLabel.Match(output).Groups[1].Value,
                    AppVersion = sVersion.Match(output).Groups[1].Value,
                    // 最后一个为最高密度的图标
                    AppIcon = icons.Count > 0 ? icons[icons.Count - 1].Groups[1].Value : null
                };
            }

            /// <summary>
            /// 把包内的图标存为 saveDir 下以 name 命名的文件，返回其路径；没有图标时返回 null
            /// </summary>
            public string ExtractApkIcon(string apkPath, string icon, string saveDir, string name)
            {
                return extractEntry(apkPath, icon, saveDir, name);
            }
        }

        public class IpaTool
        {
            private static Regex sInfoPlist = new Regex(@"^Payload/[^/]+\.app/Info\.plist$");

            /// <summary>
            /// 包内没有 Info.plist 或读不出包名时返回 null
            /// </summary>
            public ApkOrIpaInfo GetIpaInfo(string ipaPath)
            {
                try
                {
                    using (ZipFile zip = new ZipFile(ipaPath))
                    {
                        ZipEntry entry = zip.Cast<ZipEntry>().FirstOrDefault(e => sInfoPlist.IsMatch(e.Name));
                        if (entry == null)
                        {
                            return null;
                        }
                        NSDictionary plist;
                        using (Stream stream = zip.GetInputStream(entry))
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            stream.CopyTo(buffer);
                            plist = (NSDictionary)PropertyListParser.Parse(buffer.ToArray());
                        }
                        string package = value(plist, "CFBundleIdentifier");
                        if (string.IsNullOrEmpty(package))
                        {
                            return null;
                        }
                        string appDir = entry.Name.Substring(0, entry.Name.Length - "Info.plist".Length);
                        string icon = null;
                        NSObject icons;
                        if (plist.TryGetValue("CFBundleIconFiles", out icons) && icons is NSArray && ((NSArray)icons).Count > 0)
                        {
                            icon = appDir + ((NSArray)icons)[((NSArray)icons).Count - 1].ToString();
                            if (zip.GetEntry(icon) == null)
                            {
                                icon += ".png";
                            }
                        }
                        return new ApkOrIpaInfo
                        {
                            ApkOrIpaPath = ipaPath,
                            PackageName = package,
                            AppName = value(plist, "CFBundleDisplayName") ?? value(plist, "CFBundleName"),
                            AppVersion = value(plist, "CFBundleShortVersionString") ?? value(plist, "CFBundleVersion"),
                            AppIcon = icon
                        };
                    }
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error("读取ipa信息失败：" + ipaPath, ex);
                    return null;
                }
            }

            public string ExtractIpaIcon(string ipaPath, string icon, string saveDir, string name)
            {
                return extractEntry(ipaPath, icon, saveDir, name);
            }

            private static string value(NSDictionary plist, string key)
            {
                NSObject obj;
                return plist.TryGetValue(key, out obj) ? obj.ToString() : null;
            }
        }

        private static string extractEntry(string zipPath, string entryName, string saveDir, string name)
        {
            if (string.IsNullOrEmpty(entryName))
            {
                return null;
            }
            try
            {
                using (ZipFile zip = new ZipFile(zipPath))
                {
                    ZipEntry entry = zip.GetEntry(entryName);
                    if (entry == null)
                    {
                        return null;
                    }
                    string path = Path.Combine(saveDir, Path.GetFileNameWithoutExtension(name) + Path.GetExtension(entryName));
                    Directory.CreateDirectory(saveDir);
                    using (Stream input = zip.GetInputStream(entry))
                    using (FileStream output = File.Create(path))
                    {
                        input.CopyTo(output);
                    }
                    return path;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(AppInfoTool)).Error("提取图标失败：" + zipPath, ex);
                return null;
            }
        }
    }
}
