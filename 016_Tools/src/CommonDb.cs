using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Tools
{
    /// <summary>The kinds of section/key/value store CommonDbFactory opens.</summary>
    public enum CommonDbTypeMode
    {
        /// <summary>A phone's backup record (.vdi): values by section and key.</summary>
        MadeForDeviceVdi
    }

    /// <summary>Strings stored by section and key in one file.</summary>
    public interface ICommonDb
    {
        void Put(string section, string key, string value);

        /// <summary>The value under the section and key, or null when there is none.</summary>
        string Get(string section, string key);

        /// <summary>Removes every key of the section; true when the store was written.</summary>
        bool Clear(string section);
    }

    public static class CommonDbFactory
    {
        /// <summary>Opens the store at path, creating the file and its table when missing.</summary>
        public static ICommonDb Create(string path, CommonDbTypeMode mode)
        {
            return new SectionDb(path);
        }

        /// <summary>The store as the [CommonTable] of an SQLite file.</summary>
        private class SectionDb : ICommonDb
        {
            private readonly SQLiteDBHelper mDbHelper;

            public SectionDb(string path)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                mDbHelper = new SQLiteDBHelper(path);
                mDbHelper.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [CommonTable] ([Section] TEXT NOT NULL, [Key] TEXT NOT NULL, [Value] TEXT, PRIMARY KEY ([Section],[Key]))");
            }

            public void Put(string section, string key, string value)
            {
                mDbHelper.ExecuteNonQuery("INSERT OR REPLACE INTO [CommonTable] ([Section],[Key],[Value]) VALUES (@Section,@Key,@Value)",
                    new SQLiteParameter("@Section", section), new SQLiteParameter("@Key", key), new SQLiteParameter("@Value", value));
            }

            public string Get(string section, string key)
            {
                DataTable table = mDbHelper.ExecuteDataTable("SELECT [Value] FROM [CommonTable] WHERE [Section]=@Section AND [Key]=@Key",
                    new SQLiteParameter("@Section", section), new SQLiteParameter("@Key", key));
                return table.Rows.Count == 0 ? null : table.Rows[0]["Value"] as string;
            }

            public bool Clear(string section)
            {
                mDbHelper.ExecuteNonQuery("DELETE FROM [CommonTable] WHERE [Section]=@Section", new SQLiteParameter("@Section", section));
                return true;
            }
        }
    }
}
