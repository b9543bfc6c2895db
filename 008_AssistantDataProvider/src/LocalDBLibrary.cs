using System.Data.SQLite;
using System.IO;
using SqliteDatabaseUpgrade;

namespace AssistantDataProvider
{
    /// <summary>
    /// The local database file of the order store: its password and its tables.
    /// </summary>
    internal static class LocalDBLibrary
    {
        /// <summary>
        /// The password the file opens with (DatabaseUpgrader re-keys it to the current one); null
        /// when no known password opens it.
        /// </summary>
        internal static string GetPassword(string databasePath)
        {
            return DatabaseUpgrader.ResolveDatabasePassword(databasePath);
        }

        /// <summary>
        /// Creates the tables that are missing (the schema LocalDataSet.sql shipped in the
        /// assembly) and upgrades the schema to DatabaseUpgrader's latest version.
        /// </summary>
        internal static void Initialize(string connectionString)
        {
            string schema;
            using (Stream stream = typeof(LocalDBLibrary).Assembly.GetManifestResourceStream("AssistantDataProvider.LocalDataSet.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                schema = reader.ReadToEnd();
            }
            SQLiteException e = SQLiteUtil.ExecuteSQLiteCmd(connectionString, schema);
            if (e != null)
            {
                Logger.Logger.GetLogger(typeof(LocalDBLibrary)).Error("create the order store's tables", e);
            }
            DatabaseUpgrader.UpgradeDatabase(connectionString);
        }
    }
}
