/*
 * Serializes access to SQLiteUtil. Each method takes the same per-instance lock and passes its
 * arguments on unchanged, so calls made through one instance run one at a time, even for different
 * connection strings. The constructor is public, so only callers that use the same instance, such
 * as the one from getInstance, share the lock.
 */
using System.Data;
using System.Data.SQLite;

namespace AssistantDataProvider
{
    public class ThreadSafeSqliteHelper
    {
        public static ThreadSafeSqliteHelper sInstance = null;

        public static ThreadSafeSqliteHelper getInstance()
        {
            if (sInstance == null)
            {
                sInstance = new ThreadSafeSqliteHelper();
            }
            return sInstance;
        }
        /// <summary>
        /// Belongs to this instance only; code that calls SQLiteUtil directly does not take this
        /// lock.
        /// </summary>
        object lockHelper = null;
        public ThreadSafeSqliteHelper()
        {
            lockHelper = new object();
        }

        public int TableIsExist(string connectionString, string tableName)
        {
            // The lock is held for the whole SQLiteUtil call, not just around the dispatch.
            lock (lockHelper)
            {
                return SQLiteUtil.TableIsExist(connectionString, tableName);
            }
        }
        public int ExecuteNonQuery(string connectionString, SQLiteCommand cmd)
        {
            lock (lockHelper)
            {
                return SQLiteUtil.ExecuteNonQuery(connectionString, cmd);
            }
        }


        public DataSet ExecuteDataSet(string connectionString, string commandText, CommandType commandType)
        {
            lock (lockHelper)
            {
                return SQLiteUtil.ExecuteDataSet(connectionString, commandText, commandType);
            }
        }

        public int ExecuteNonQuery(string connectionString, string commandText, CommandType commandType)
        {
            lock (lockHelper)
            {
                return SQLiteUtil.ExecuteNonQuery(connectionString, commandText, commandType);
            }
        }

        public DataSet ExecuteDataSet(string connectionString, SQLiteCommand cmd)
        {
            lock (lockHelper)
            {
                return SQLiteUtil.ExecuteDataSet(connectionString, cmd);
            }
        }

        public object ExecuteScalar(string connectionString, SQLiteCommand cmd)
        {
            lock (lockHelper)
            {
                return SQLiteUtil.ExecuteScalar(connectionString, cmd);
            }
        }
    }
}
