using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

namespace Tools.KeyValueDbUtils
{
    /// <summary>
    /// Strings stored by key in the KeyValueTable of an SQLite file, each with the local time of
    /// its last update ("yyyy-MM-dd HH:mm:ss").
    /// </summary>
    public class KeyValueDbManager
    {
        private const string CREATE_TABLE = "CREATE TABLE IF NOT EXISTS [KeyValueTable] ([Key] TEXT PRIMARY KEY NOT NULL, [Value] TEXT, [UpdateTime] TEXT)";

        protected readonly SQLiteDBHelper mDbHelper;

        /// <summary>Whether the table is still to be created on first use.</summary>
        private bool mCreateTable = true;

        /// <summary>Creates the file's folder and, on first use, the table when missing
        /// (so a file that cannot be opened fails only when the store is used).</summary>
        public KeyValueDbManager(string dbPath, string password)
        {
            mDbHelper = new SQLiteDBHelper(dbPath, password);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dbPath)));
        }

        private void CreateTable()
        {
            if (mCreateTable)
            {
                mDbHelper.ExecuteNonQuery(CREATE_TABLE);
                mCreateTable = false;
            }
        }

        /// <summary>The value stored under the key, or null when there is none.</summary>
        public string GetValue(string key)
        {
            KeyValueInfo info = GetKeyValueInfo(key);
            return info == null ? null : info.Value;
        }

        public void InsertOrUpdateKeyValue(string key, string value)
        {
            CreateTable();
            mDbHelper.ExecuteNonQuery("INSERT OR REPLACE INTO [KeyValueTable] ([Key],[Value],[UpdateTime]) VALUES (@Key,@Value,@UpdateTime)",
                new SQLiteParameter("@Key", key),
                new SQLiteParameter("@Value", value),
                new SQLiteParameter("@UpdateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        }

        protected KeyValueInfo GetKeyValueInfo(string key)
        {
            CreateTable();
            DataTable table = mDbHelper.ExecuteDataTable("SELECT [Key],[Value],[UpdateTime] FROM [KeyValueTable] WHERE [Key]=@Key",
                new SQLiteParameter("@Key", key));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new KeyValueInfo(row["Key"] as string, row["Value"] as string, row["UpdateTime"] as string);
        }
    }

    /// <summary>The key-value store that also gives the time each entry was last updated.</summary>
    public class KeyValueDbManager2 : KeyValueDbManager
    {
        public KeyValueDbManager2(string dbPath, string password, bool createIfNotExists)
            : base(dbPath, password)
        {
        }

        /// <summary>The entry stored under the key, or null when there is none.</summary>
        public new KeyValueInfo GetKeyValueInfo(string key)
        {
            return base.GetKeyValueInfo(key);
        }
    }
}
