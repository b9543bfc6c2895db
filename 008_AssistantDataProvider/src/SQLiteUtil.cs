/*
 * Static helpers that run SQL against a SQLite database given a connection string, with most calls
 * opening a fresh connection each time. The write and scalar helpers go through PrepareCommand,
 * which starts a ReadCommitted transaction. They commit it on success, and on failure they roll it
 * back, log the error and rethrow it. The reader and data-set helpers skip the transaction. A
 * one-column DatabaseVersion table holds a version string: getVerison reads it and setVerison
 * replaces it, and both first check TableIsExist. ExecuteSQLiteCmd returns a SQLite error instead
 * of throwing it, and SelectPaging pairs a row count with a LIMIT/OFFSET page query.
 */
using Logger;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;


namespace AssistantDataProvider
{
    /// <summary>
    /// SQLite数据库帮助类
    /// </summary>
    public class SQLiteUtil
    {
        #region 版本控制
        /// <summary>
        /// 当前数据库版本号
        /// </summary>
        /// <returns></returns>
        public static string getVerison(string connectionString)
        {
            // Stays empty when the table is missing or holds no rows, so callers get an empty
            // string rather than null.
            string version = string.Empty;
            if (TableIsExist(connectionString, "DatabaseVersion") == 1)
            {
                string cmdText = $"select Version from  DatabaseVersion";
                // Walks every table, row and column of the result and overwrites version each
                // time, so the last cell read wins; with the single row that setVerison keeps,
                // that is its one Version value.
                foreach (DataTable table in SQLiteUtil.ExecuteDataSet(connectionString, cmdText, CommandType.Text).Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        foreach (DataColumn column in table.Columns)
                        {
                            version = row[column].ToString();
                        }
                    }
                }
            }
            return version;
        }
        /// <summary>
        /// 设置数据库版本号
        /// </summary>
        /// <returns></returns>
        public static bool setVerison(string connectionString, string version)
        {
            try
            {
                // Each ExecuteNonQuery call commits its own transaction, so the delete is
                // committed before the insert runs.
                if (TableIsExist(connectionString, "DatabaseVersion") == 1)
                {
                    string cmdText = $"DELETE from  DatabaseVersion";
                    SQLiteUtil.ExecuteNonQuery(connectionString, cmdText, CommandType.Text);
                    cmdText = "INSERT INTO DatabaseVersion VALUES(@version)";
                    // A null version is stored as an empty string because the column is declared
                    // NOT NULL.
                    SQLiteUtil.ExecuteNonQuery(connectionString, cmdText, CommandType.Text, new SQLiteParameter("@version", version ?? string.Empty));
                }
                else
                {
                    // The table is created on first use with a single NOT NULL text column; later
                    // calls take the branch above.
                    string createTableStr = $"CREATE TABLE DatabaseVersion  (Version  Char(36)  NOT  NULL)";
                    SQLiteUtil.ExecuteNonQuery(connectionString, createTableStr, CommandType.Text);
                    string createTableStr1 = "INSERT INTO DatabaseVersion VALUES(@version)";
                    SQLiteUtil.ExecuteNonQuery(connectionString, createTableStr1, CommandType.Text, new SQLiteParameter("@version", version ?? string.Empty));
                }
                // True means every statement in the chosen branch completed without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including errors rethrown by
                // ExecuteNonQuery, is logged here and reported as false instead of propagating.
                log4net.ILog log = Logger.Logger.GetLogger(typeof(SQLiteUtil));
                log.Error("setVerison Error!", ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 判断是否存在数据表
        /// </summary>
        /// <param name="tableName">数据表名</param>
        /// <returns>存在与否，这里存在返回1,否则返回0.</returns>
        public static int TableIsExist(string connectionString, string tableName)
        {
            // sqlite_master lists schema objects; filtering on type='table' and the exact name
            // yields 0 when the table is absent and 1 when it exists, since a table name appears
            // once in a schema.
            string CmdText = "select count(*) from sqlite_master where type='table' and name=@tableName";
            // The name is bound as a parameter, and Convert.ToInt32 turns the boxed count from
            // ExecuteScalar into an int.
            return Convert.ToInt32(SQLiteUtil.ExecuteScalar(connectionString, CmdText, CommandType.Text, new SQLiteParameter("@tableName", tableName)));
        }

        /// <summary>
        /// 执行数据库修改
        /// </summary>
        /// <param name="cmd">执行sql命令对象</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string connectionString, SQLiteCommand cmd)
        {
            int val = 0;
            // Null and empty connection strings both raise ArgumentNullException before any
            // connection is created.
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            // The using disposes the connection on both paths: after the commit, or after the
            // rollback and rethrow.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                // The command supplies its own type and text, which PrepareCommand writes back
                // unchanged; parameters already on cmd remain, because the empty params array adds
                // none.
                PrepareCommand(cmd, conn, ref trans, true, cmd.CommandType, cmd.CommandText);
                try
                {
                    // val is the affected-row count reported by the provider, and the commit below
                    // runs only after the statement succeeds.
                    val = cmd.ExecuteNonQuery();
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    // Rollback undoes the statement's work before the error is logged and passed
                    // on to the caller.
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteNonQuery Error:", ex);
                    throw ex;
                }
            }
            // The row count is returned only when the commit succeeds; every failure path leaves
            // through the rethrow instead.
            return val;
        }

        /// <summary>
        /// 执行数据库修改
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <param name="commandType">命令类型</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string connectionString, string commandText, CommandType commandType)
        {
            int val = 0;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            // Null or empty SQL is rejected here, before a connection is opened.
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            // A new command is created for each call; PrepareCommand attaches it to the connection
            // and to the transaction it begins.
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                // With no parameters passed, PrepareCommand receives an empty array and adds
                // nothing to the command.
                PrepareCommand(cmd, conn, ref trans, true, commandType, commandText);
                try
                {
                    val = cmd.ExecuteNonQuery();
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteNonQuery Error:", ex);
                    throw ex;
                }
            }
            return val;
        }
        /// <summary>
        /// 执行SQLite语句-添加、修改、删除语句，不需要返回结果集
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <param name="cmdParms">sql语句参数</param>
        /// <returns>表示受影响的行数</returns>
        public static int ExecuteNonQuery(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            int val = 0;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                // The caller's parameter objects are added to this command, so the SQL must use
                // matching names such as @version.
                PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, cmdParms);
                try
                {
                    val = cmd.ExecuteNonQuery();
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteNonQuery Error:", ex);
                    throw ex;
                }
            }
            return val;
        }

        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行第一列，忽略额外的列或行
        /// </summary>
        /// <param name="cmd">执行sql命令对象</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connectionString, SQLiteCommand cmd)
        {
            // The initial 0 is replaced by whatever ExecuteScalar returns, which can be null when
            // the query yields no rows.
            object val = 0;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, conn, ref trans, true, cmd.CommandType, cmd.CommandText);
                try
                {
                    val = cmd.ExecuteScalar();
                    // Even a read-only scalar query runs inside a ReadCommitted transaction and is
                    // committed here.
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteScalar Error:", ex);
                    throw ex;
                }
            }
            return val;
        }


        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行第一列，忽略额外的列或行
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connectionString, string commandText, CommandType commandType)
        {
            // As in the other overloads, the starting 0 is overwritten by the query result, or the
            // method leaves through the rethrow.
            object val = 0;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, conn, ref trans, true, commandType, commandText);
                try
                {
                    val = cmd.ExecuteScalar();
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteScalar Error:", ex);
                    throw ex;
                }
            }
            return val;
        }



        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行第一列，忽略额外的列或行
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <param name="cmdParms">sql语句参数</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            object val = 0;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, cmdParms);
                try
                {
                    // Only the first column of the first row comes back; TableIsExist relies on
                    // this to read its count.
                    val = cmd.ExecuteScalar();
                    trans.Commit();//提交事务
                }
                catch (Exception ex)
                {
                    trans.Rollback(); //回滚事务  
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteScalar Error:", ex);
                    throw ex;
                }
            }
            return val;
        }
        #region 用于查询

        /// <summary>
        /// 执行读取数据库
        /// </summary>
        /// <param name="cmd">执行sql命令对象</param>
        /// <returns></returns>
        public static DbDataReader ExecuteReader(string connectionString, SQLiteCommand cmd)
        {
            // rdr is returned only after ExecuteReader succeeds; on failure the method leaves
            // through the rethrow.
            DbDataReader rdr = null;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            // The connection is not in a using block because CommandBehavior.CloseConnection
            // closes it when the returned reader is closed or disposed, so the caller owns that
            // disposal.
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteTransaction trans = null;
            // Passing false means no transaction is started, trans stays null, and the query runs
            // under SQLite's autocommit.
            PrepareCommand(cmd, cn, ref trans, false, cmd.CommandType, cmd.CommandText);
            try
            {
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteReader Error:", ex);
                throw ex;
            }
            return rdr;
        }
        /// <summary>
        /// 执行读取数据库
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <param name="commandType">命令类型</param>
        /// <returns></returns>
        public static DbDataReader ExecuteReader(string connectionString, string commandText, CommandType commandType)
        {
            DbDataReader rdr = null;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            // The same ownership rule applies: this connection is closed only by closing the
            // reader that is returned.
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, cn, ref trans, false, commandType, commandText);
            try
            {
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteReader Error:", ex);
                throw ex;
            }
            return rdr;
        }
        /// <summary>
        /// 执行读取数据库
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <param name="cmdParms">sql语句参数</param>
        /// <returns></returns>
        public static DbDataReader ExecuteReader(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            DbDataReader rdr = null;
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            // The caller's parameters are attached before the reader is opened, and the
            // connection's lifetime is tied to the returned reader.
            PrepareCommand(cmd, cn, ref trans, false, commandType, commandText, cmdParms);
            try
            {
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteReader Error:", ex);
                throw ex;
            }
            return rdr;
        }

        /// <summary>
        /// 执行sql语句，返回DataSet数据集
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="cmd">Transact-SQL 语句或存储过程</param>
        /// <returns></returns>
        public static DataSet ExecuteDataSet(string connectionString, SQLiteCommand cmd)
        {
            // This overload does no argument checks. PrepareCommand sets cmd.Connection to cn, and
            // the finally block below closes cn through that property.
            DataSet ds = new DataSet();
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, cn, ref trans, false, cmd.CommandType, cmd.CommandText);
            try
            {
                SQLiteDataAdapter adapater = new SQLiteDataAdapter(cmd);
                // Fill adds one DataTable per result set, named Table, Table1 and so on;
                // getVerison iterates over these.
                adapater.Fill(ds);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteDataSet Error:", ex);
                throw ex;
            }
            finally
            {
                // The connection is closed only when it is still open, because Fill leaves a
                // connection that was already open in the open state.
                if (cmd.Connection != null && cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 执行sql语句，返回DataSet数据集
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <returns></returns>
        public static DataSet ExecuteDataSet(string connectionString, string commandText, CommandType commandType)
        {
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            DataSet ds = new DataSet();
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            // No transaction here; the data set is filled under SQLite's autocommit.
            PrepareCommand(cmd, cn, ref trans, false, commandType, commandText);
            try
            {
                SQLiteDataAdapter adapater = new SQLiteDataAdapter(cmd);
                adapater.Fill(ds);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteDataSet Error:", ex);
                throw ex;
            }
            finally
            {
                // The connection is closed in finally, so it is released whether Fill succeeds or
                // throws.
                if (cn != null && cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
            }
            return ds;
        }
        /// <summary>
        /// 执行sql语句，返回DataSet数据集
        /// </summary>
        /// <param name="connectionString">连接数据库的字符串</param>
        /// <param name="commandText">存储过程名称 或者 sql语句</param>
        /// <param name="commandType">命令类型 存储过程 或者 文本命令语句</param>
        /// <param name="cmdParms">sql语句参数</param>
        /// <returns></returns>
        public static DataSet ExecuteDataSet(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            if (connectionString == null || connectionString.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            if (commandText == null || commandText.Length == 0)
            {
                throw new ArgumentNullException("commandText");
            }
            DataSet ds = new DataSet();
            SQLiteConnection cn = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            // The caller's parameters are bound before the adapter runs the command.
            PrepareCommand(cmd, cn, ref trans, false, commandType, commandText, cmdParms);
            try
            {
                SQLiteDataAdapter adapater = new SQLiteDataAdapter(cmd);
                adapater.Fill(ds);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteDataSet Error:", ex);
                throw ex;
            }
            finally
            {
                if (cn != null && cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
            }
            return ds;
        }

        /// <summary>
        /// 分页-SQLite
        /// </summary>
        /// <param name="connString">数据库链接</param>
        /// <param name="tableName">表名</param>
        /// <param name="strColumns">返回列</param>
        /// <param name="strWhere">条件</param>
        /// <param name="strOrder">排序</param>
        /// <param name="pageSize">每页的记录数</param>
        /// <param name="currentIndex">当前页码</param>
        /// <param name="recordOut">返回符合条件的总数</param>
        /// <returns>返回DataTable</returns>
        public static DataTable SelectPaging(string connString, string tableName, string strColumns, string strWhere, string strOrder, int pageSize, int currentIndex, out int recordOut)
        {
            // dt stays empty, with no columns, when the reader is null.
            DataTable dt = new DataTable();
            // recordOut counts every row of tableName and is set before the page query runs.
            recordOut = Convert.ToInt32(ExecuteScalar(connString, $"select count(*) from { tableName }", CommandType.Text));

            // The template contains only placeholders {4} and {5}, so string.Format puts the page
            // size into LIMIT and the offset into OFFSET against the listed columns of [Phone];
            // arguments 0 to 3 have no placeholder to fill.
            string strSQL = @"SELECT ID,Name,HID,UsbID,DriverID
  FROM [Phone] limit {4} offset {5};";

            // Pages are 1-based. For example, currentIndex 3 with pageSize 20 gives offset 40,
            // which returns rows 41 to 60, and currentIndex 1 gives offset 0.
            int max = (currentIndex - 1) * pageSize;
            strSQL = string.Format(strSQL, strColumns, tableName, strWhere, strOrder, pageSize.ToString(), max.ToString());
            // Disposing the reader here also closes its connection, because ExecuteReader opened
            // it with CloseConnection.
            using (DbDataReader rdr = ExecuteReader(connString, strSQL, CommandType.Text))
            {
                if (rdr != null)
                {
                    // Load reads every remaining row and takes the table's columns from the
                    // reader's schema.
                    dt.Load(rdr);
                }
            }
            return dt;
        }
        #endregion

        #region 修改数据
        /// <summary>
        /// 准备执行命令
        /// </summary>
        /// <param name="cmd">执行sql命令对象</param>
        /// <param name="conn">数据库连接</param>
        /// <param name="trans">事务</param>
        /// <param name="isTrans">是否开启事务</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">sql语句</param>
        /// <param name="cmdParms">参数对象</param>
        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, ref SQLiteTransaction trans, bool isTrans, CommandType cmdType, string cmdText, params SQLiteParameter[] cmdParms)
        {
            // A closed connection is opened here, while one that is already open is used as it is.
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            if (isTrans) //事务
            {
                // The transaction goes back to the caller through the ref argument so the caller
                // can commit or roll it back; when isTrans is false, trans stays as passed, which
                // is null in every caller here.
                trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);//开始事务
                cmd.Transaction = trans;
            }
            cmd.CommandType = cmdType;
            // The null check covers an explicit null; a call made without parameters arrives as an
            // empty array.
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parm in cmdParms)
                {
                    cmd.Parameters.Add(parm);
                }
            }
        }
        #endregion
        #region  执行简单SQL语句

        /// <summary>
        /// 执行SQL语句，返回执行中的异常
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <returns>执行中的异常，成功返回null</returns>
        public static SQLiteException ExecuteSQLiteCmd(string connString, string strSQL)
        {
            // A null return means success; a non-null value is the error that occurred.
            SQLiteException val = null;
            using (SQLiteConnection cn = new SQLiteConnection(connString))
            {
                try
                {
                    cn.Open();
                    // The inner overload catches its own SQLiteException and returns it without
                    // logging, so the catch below logs only failures raised while opening the
                    // connection.
                    val = ExecuteSQLiteCmd(cn, strSQL);
                }
                catch (SQLiteException SQLiteException)
                {
                    Logger.Logger.GetLogger(typeof(SQLiteUtil)).Error("ExecuteSQLiteCmd 1 Error:", SQLiteException);
                    val = SQLiteException;
                }
                finally
                {
                    cn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回执行中的异常
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <returns>执行中的异常，成功返回null</returns>
        public static SQLiteException ExecuteSQLiteCmd(SQLiteConnection conn, string strSQL)
        {
            // No transaction is started, so the statement runs under SQLite's autocommit on the
            // caller's connection, which must already be open.
            SQLiteException sqlex = null;
            try
            {
                // The command is disposed after the run, while the connection belongs to the
                // caller and stays open.
                using (SQLiteCommand cmd = new SQLiteCommand(strSQL, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SQLiteException SQLiteException)
            {
                // Only SQLiteException is caught and returned; any other exception type propagates
                // to the caller.
                sqlex = SQLiteException;
            }
            return sqlex;
        }
        #endregion
    }
}
