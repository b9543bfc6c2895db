using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Tools
{
    /// <summary>
    /// One SQLite database file: hands out connections to it and runs single statements or
    /// batches, each on a connection of its own that is closed again.
    /// </summary>
    public class SQLiteDBHelper
    {
        private readonly string connectionString;

        /// <param name="dbPath">the database file; it is created on first open when missing</param>
        /// <param name="password">the key of an encrypted database, or null</param>
        public SQLiteDBHelper(string dbPath, string password = null)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            builder.DataSource = Path.GetFullPath(dbPath);
            if (!string.IsNullOrEmpty(password))
            {
                builder.Password = password;
            }
            connectionString = builder.ToString();
        }

        /// <summary>A new, not yet opened connection to the database.</summary>
        public SQLiteConnection CreateSQLiteConnection()
        {
            return new SQLiteConnection(connectionString);
        }

        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = CreateSQLiteConnection())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = CreateSQLiteConnection())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        public DataTable ExecuteDataTable(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = CreateSQLiteConnection())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            connection.Open();
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }
            return command;
        }
    }
}
