/*
 * Resolves UI resource paths to files under a base directory and returns the file contents as a
 * byte array or an open read-only stream. An installed theme, set by InstallTheme and cleared by
 * UninstallTheme, is asked first, and the disk is read only when it returns null. Paths are
 * lowercased and joined to the base path by plain string concatenation, so the base path must end
 * with a separator or the resource path must start with one. Errors are logged and yield null.
 */
using System;
using System.IO;

using Logger;
namespace UiResource
{
    public class FileUiResource : IUiResource
    {
        /// <summary>
        /// 根据具体的路径加载资源
        /// <remarks>用于一套系统，支持多种皮肤的切换</remarks>
        /// </summary>
        private IUiResource m_uiResource;
        private string m_path;

        public FileUiResource(string path)
        {
            m_path = path;
        }

        public byte[] GetData(string path)
        {
            byte[] ret = null;
            try
            {
                path = path.ToLower();

                if (m_uiResource != null)
                {
                    ret = m_uiResource.GetData(path);
                }

                if (ret == null)
                {
                    // Concatenation adds no separator: "C:\skin\" and "img\a.png" give
                    // "C:\skin\img\a.png". Unlike GetStream, an absolute path is also prefixed
                    // with the base path here.
                    var fileName = m_path + path;
                    if (File.Exists(fileName))
                    {
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            ret = new byte[fs.Length];
                            fs.Read(ret, 0, ret.Length);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("加载图片错误！" + ex);
            }

            return ret;
        }

        public System.IO.Stream GetStream(string path)
        {
            System.IO.Stream stream = null;
            try
            {
                path = path.ToLower();

                if (m_uiResource != null)
                {
                    stream = m_uiResource.GetStream(path);
                }

                if (stream == null)
                {
                    var fileName = string.Empty;
                    // A rooted path such as "c:\img\a.png" is opened as it stands. "\img\a.png"
                    // also counts as rooted, but because it starts with a backslash it is treated
                    // as relative and appended to the base path.
                    if (Path.IsPathRooted(path) && !path.StartsWith(@"\"))
                    {
                        fileName = path;
                    }
                    else
                    {
                        fileName = m_path + path;
                    }
                    if (File.Exists(fileName))
                    {
                        // The caller receives an open FileStream and must dispose it to release
                        // the file; FileShare.Read lets other readers open the file at the same
                        // time.
                        stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("加载图片错误！" + ex);
            }

            return stream;
        }

        public bool InstallTheme(IUiResource resource)
        {
            try
            {
                if (resource != null)
                {
                    m_uiResource = resource;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("导入资源包错误！" + ex);
            }

            return false;
        }

        public bool UninstallTheme()
        {
            try
            {
                m_uiResource = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("卸载资源包错误！" + ex);
            }

            return false;
        }

        public string GetThemePath()
        {
            return this.m_path;
        }

        public string[] GetKeys()
        {
            // No key list is kept for files on disk, so this always returns an empty array.
            return new string[0];
        }
    }
}
