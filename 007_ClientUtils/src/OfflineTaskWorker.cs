using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using AppLib;
using Tools;

namespace ClientUtils
{
    /// <summary>
    /// 离线应用：SavePath 下的离线库 app.db（ImportOfflineAppTool 导入，OfflineAppDbUpgrade 建表）里的 App 表，
    /// 应用文件在 SavePath 下的 AppLocalPath
    /// </summary>
    public class OfflineTaskWorker
    {
        /// <summary>
        /// 离线应用（AddOfflineTask 用）：id 为模板ID，appid 为应用ID
        /// </summary>
        public class OfflineAppInfo
        {
            public long id;
            public long appid;
            public string appname;
            public string size;
            public string version;
            public string md5;
            public string path;
        }

        private static OfflineTaskWorker sInstance;
        private static object sInstanceLock = new object();

        private OfflineTaskWorker() { }

        public static OfflineTaskWorker GetInstance()
        {
            lock (sInstanceLock)
            {
                if (sInstance == null)
                {
                    sInstance = new OfflineTaskWorker();
                }
            }
            return sInstance;
        }

        /// <summary>
        /// 离线应用的根目录
        /// </summary>
        public string SavePath { get; set; }

        public App GetOfflineApp(string templateId)
        {
            List<App> apps = toApps(query("select * from [App] where TemplateId = @TemplateId", new SQLiteParameter("@TemplateId", templateId)));
            return apps.Count > 0 ? apps[0] : null;
        }

        public List<App> GetAllOfflineApps()
        {
            return toApps(query("select * from [App]"));
        }

        /// <summary>
        /// 该机型的、属于这些模板的离线应用；离线库不可读时返回 null
        /// </summary>
        public List<OfflineAppInfo> GetOfflineAppList(string modelId, List<string> templateIdList)
        {
            DataTable table = query("select * from [App] where ModelId = @ModelId", new SQLiteParameter("@ModelId", modelId));
            if (table == null)
            {
                return null;
            }
            List<OfflineAppInfo> result = new List<OfflineAppInfo>();
            foreach (DataRow row in table.Rows)
            {
                if (templateIdList == null || templateIdList.Contains(Convert.ToString(row["TemplateId"])))
                {
                    result.Add(new OfflineAppInfo
                    {
                        id = Convert.ToInt64(row["TemplateId"]),
                        appid = Convert.ToInt64(row["AppId"]),
                        appname = Convert.ToString(row["AppName"]),
                        size = Convert.ToString(row["AppSize"]),
                        version = Convert.ToString(row["AppVersion"]),
                        md5 = Convert.ToString(row["MD5"]),
                        path = getFullPath(row)
                    });
                }
            }
            return result;
        }

        private string getFullPath(DataRow row)
        {
            return Path.Combine(SavePath, Convert.ToString(row["AppLocalPath"]));
        }

        private List<App> toApps(DataTable table)
        {
            List<App> apps = new List<App>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    long size;
                    long.TryParse(Convert.ToString(row["AppSize"]), out size);
                    apps.Add(new App
                    {
                        Id = Convert.ToString(row["TemplateId"]),
                        Name = Convert.ToString(row["AppName"]),
                        PackageName = Convert.ToString(row["PackageName"]),
                        Version = Convert.ToString(row["AppVersion"]),
                        Md5 = Convert.ToString(row["MD5"]),
                        Size = size,
                        Path = getFullPath(row)
                    });
                }
            }
            return apps;
        }

        private DataTable query(string sql, params SQLiteParameter[] parameters)
        {
            string dbPath = string.IsNullOrEmpty(SavePath) ? null : Path.Combine(SavePath, "app.db");
            if (dbPath == null || !File.Exists(dbPath))
            {
                return null;
            }
            try
            {
                return new SQLiteDBHelper(dbPath).ExecuteDataTable(sql, parameters);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("读取离线应用失败", ex);
                return null;
            }
        }
    }
}
