/*
 * Serves the client's own file scheme requests. It looks a URL path up first in the UI resource
 * bundle, then as a file under the website root, and hands back the stream and MIME type through
 * ref parameters. Favicon requests get an empty HTML page. Paths ending in ".jsc" are wrapped in a
 * decrypting stream. It returns false when nothing is found or reading throws, and logs the path.
 */
namespace CefDependency
{
    using System;
    using System.IO;
    using System.Web;
    using System.Text;

    using CefSharp;
    using UiResource;
    using Security;
    ///当前客户端文件请求模式处理器
    public class FileSchemeHandler : ISchemeHandler
    {
        private String websiteRoot;

        public FileSchemeHandler(String websiteRoot)
        {
            this.websiteRoot = websiteRoot;
        }

        /// <summary>
        /// UTF-8 bytes of the empty HTML page, built once in the static constructor and served for
        /// favicon requests.
        /// </summary>
        private static readonly byte[] errorImg;

        const String emptyHtml = "<html><head></head><body></body></html>";

        static FileSchemeHandler()
        {
            errorImg = Encoding.UTF8.GetBytes(emptyHtml);
        }

        /// <summary>
        /// Both paths are resolved to full paths, and the root gets a trailing separator so
        /// "C:\site" does not match "C:\site2\x". The comparison ignores case, and an empty root
        /// falls back to the current directory.
        /// </summary>
        private bool IsInsideWebsiteRoot(string path)
        {
            string root = String.IsNullOrEmpty(websiteRoot) ? Directory.GetCurrentDirectory() : Path.GetFullPath(websiteRoot);
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public bool ProcessRequest(string url, ref string mimeType, ref Stream stream)
        {
            Uri reqUri = new Uri(url);
            string AbsolutePath = reqUri.AbsolutePath;

            try
            {
                // Decoding makes "/my%20page.html" map to "my page.html" on disk.
                AbsolutePath = HttpUtility.UrlDecode(AbsolutePath);
                if (AbsolutePath.EndsWith("favicon.ico"))
                {
                    stream = new MemoryStream(FileSchemeHandler.errorImg);
                    mimeType = "text/html";
                    return true;
                }

                // The Uri path normally holds no query, but decoding can create one: "/a%3Fb"
                // decodes to "/a?b" and is cut to "/a". Index 0 is not trimmed.
                int index = AbsolutePath.IndexOf("?");
                if (index > 0)
                    AbsolutePath = AbsolutePath.Substring(0, index);
                index = AbsolutePath.IndexOf("#");
                if (index > 0)
                    AbsolutePath = AbsolutePath.Substring(0, index);

                // Keeps the leading slash; this form is the bundle lookup key and is used for the
                // ".jsc" check.
                string ResourceUrl = AbsolutePath;

                AbsolutePath = AbsolutePath.TrimStart(new char[] { '/' });
                AbsolutePath = Path.Combine(websiteRoot, AbsolutePath);

                // The bundle takes priority; disk is tried only when it returns null.
                stream = UiResourceManager.GetInstance().GetUiResource().GetStream(ResourceUrl);
                // The file is opened only if the combined path resolves inside the root and
                // exists, and it is opened read-only with read sharing.
                if (stream == null && IsInsideWebsiteRoot(AbsolutePath) && File.Exists(AbsolutePath))
                {
                    stream = File.Open(AbsolutePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }

                if (stream == null)
                {
                    Logger.Logger.GetLogger(this).Error(AbsolutePath + " not exits");
                    return false;
                }
                else if (ResourceUrl.EndsWith(".jsc", StringComparison.OrdinalIgnoreCase))
                {
                    // Applies to streams from either the bundle or disk, because the check uses
                    // ResourceUrl.
                    stream = NewEnciphermentUtils.GetDecryptFileStream(stream, "SCRIPT_DECRYPTION_KEY");   //jsc解密采用新的加密方式
                }
            }
            catch (IOException ie)
            {
                Logger.Logger.GetLogger(this).Error("read file " + AbsolutePath + "error \n" + ie.ToString());
                return false;
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("internal  read file " + AbsolutePath + "error \n" + e.ToString());
                return false;
            }

            // The MIME type comes from the combined path's ending, case-sensitive, so ".PNG" and
            // any unlisted ending get "text/html".
            if (AbsolutePath.EndsWith(".css"))
            {
                mimeType = "text/css";
            }
            else if (AbsolutePath.EndsWith(".js"))
            {
                mimeType = "text/javascript";
            }
            else if (AbsolutePath.EndsWith(".gif"))
            {
                mimeType = "image/gif";
            }
            else if (AbsolutePath.EndsWith(".png"))
            {
                mimeType = "image/png";
            }
            else if (AbsolutePath.EndsWith(".jpg"))
            {
                mimeType = "image/jpeg";
            }
            else
            {
                mimeType = "text/html";
            }
            return true;
        }
    }
}
