using System;
using System.IO;
using Tools.KeyValueDbUtils;

namespace Tools
{
    /// <summary>
    /// 静默安装数据：按手机类型（Android、Iphone）存于程序目录下 SData.db 的 KeyValueTable
    /// </summary>
    public class SilentDataManager
    {
        public enum AppType
        {
            Android,
            Iphone
        }

        private static readonly Lazy<SilentDataManager> sInstance = new Lazy<SilentDataManager>(() => new SilentDataManager());

        public static SilentDataManager Instance
        {
            get { return sInstance.Value; }
        }

        private KeyValueDbManager mDb;

        private SilentDataManager()
        {
            mDb = new KeyValueDbManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SData.db"), null);
        }

        public void InsertOrUpdateSilentaData(AppType type, string value)
        {
            mDb.InsertOrUpdateKeyValue(type.ToString(), value);
        }
    }
}
