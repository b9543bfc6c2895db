/*
 * Looks up UI resource bytes or streams by path in a RaptorDB key/value store, and asks an
 * installed theme resource first so it can override stored entries. Every lookup lowercases the
 * path before asking either source. InstallTheme sets the overriding source and UninstallTheme
 * clears it, and lookups made in between go to that theme first. Failures are logged and turned
 * into a null result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using RaptorDB;
using Logger;
namespace UiResource
{
    public class DbUiResource : IUiResource
    {
        /// <summary>
        /// 资源数据文件
        /// </summary>
        private RaptorDB<string> m_db;

        /// <summary>
        /// 根据具体的路径加载资源
        /// <remarks>用于一套系统，支持多种皮肤的切换</remarks>
        /// </summary>
        private IUiResource m_uiResource;

        private string m_path;
        private string m_dbName;

        public DbUiResource(string path, string dbName)
        {
            m_path = path;
            m_dbName = dbName;
            // The store lives in a "UiResource" folder under the given path and database name;
            // GetThemePath later returns only the path, not the database name.
            m_db = RaptorDB<string>.Open(string.Format("{0}//{1}//UiResource", path, dbName), false);
        }

        public byte[] GetData(string path)
        {
            byte[] ret = null;
            try
            {
                // Lowercasing happens before the theme is consulted, so the installed theme also
                // receives the lowercased path: "Images/Logo.png" becomes "images/logo.png" for
                // both sources.
                path = path.ToLower();

                if (m_uiResource != null)
                {
                    ret = m_uiResource.GetData(path);
                }

                // The store is read only when no theme is installed or the theme returned null for
                // this path.
                if (ret == null)
                {
                    if (m_db.Get(path, out ret))
                    {
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("加载图片错误", ex);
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
                    byte[] buf;
                    if (m_db.Get(path, out buf))
                    {
                        // The returned stream is built over the buffer read from the store, so the
                        // whole resource is held in memory.
                        stream = new MemoryStream(buf);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("加载图片错误", ex);
            }

            return stream;
        }

        public string[] GetKeys()
        {
            var ret = new List<string>();
            try
            {
                var files = m_db.EnumerateStorageFile();
                foreach (var item in files)
                {
                    // Each stored key is held as bytes and is decoded into a string; resources of
                    // an installed theme are not part of this list.
                    ret.Add(UTF8Encoding.Default.GetString(item.Key));
                }
            }
            catch(Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("GetKeys error:", ex);
            }

            return ret.ToArray();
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
    }
}
