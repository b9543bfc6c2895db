/*
 * Keeps a record of download tasks in a SQLite file, split into an all-tasks list and a
 * downloaded-tasks list. Init must run first: it builds or upgrades the schema to version 3 and
 * trims each list to its 100 newest rows. Insert and update calls only queue a task in memory. One
 * thread-pool worker then writes the queued tasks to the database in batches, each batch inside a
 * transaction. Delete and clear calls run straight against the database. Two reader-writer locks
 * guard the shared state: one for the queues and one for database access.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Threading;
using Logger;
using Tools;
using Newtonsoft.Json;

namespace SolidTaskUtils
{
    /// <summary>
    /// 一个管理任务信息的数据库管理类
    /// <para>基本涉及任务列表的功能都应该用该类，而不是直接去使用数据库</para>
    /// <para>为了保持任务对象的不变性，只存储最初的所有任务信息，并且每次启动时（第一次初始化）读取任务列表时不一定会是最新的任务信息（而是程序启动完成前的任务信息）</para>
    /// <para>历史消息功能只存储最近的100条任务</para>
    /// </summary>
    internal class TaskInfoDbManager
    {
        /// <summary>
        /// Guards creation of the single instance in GetInstance. It is only taken while sInstance
        /// is still null.
        /// </summary>
        private static object sInstanceLock = new object();
        /// <summary>
        /// The one shared instance, created lazily by GetInstance. The constructor is private, so
        /// callers cannot make a second one.
        /// </summary>
        private static TaskInfoDbManager sInstance;

        private string mHistoryTaskDbPath;

        /// <summary>
        /// Created by Init from the database path. Every read, write, migration and trim opens its
        /// own short-lived connection through this helper, so Init must run before any other member
        /// that touches the database.
        /// </summary>
        private SQLiteDBHelper mTaskInfoDBHelper;
        /// <summary>
        /// 数据库操作用锁
        /// </summary>
        private ReaderWriterObjectLocker mTaskInfoDBHelperLocker = new ReaderWriterObjectLocker();
        /// <summary>
        /// 数据库操作线程的状态
        /// </summary>
        private int mOperateThreadState;
        /// <summary>
        /// 是否仍在工作
        /// </summary>
        private bool mIsWorking;

        /// <summary>
        /// 等待保存的所有任务（添加或更新）
        /// </summary>
        private List<NewTask> mWaitingForAllTask = new List<NewTask>();
        /// <summary>
        /// 等待保存的已下载任务（添加或更新）
        /// </summary>
        private List<NewTask> mWaitingForDownloadedTask = new List<NewTask>();
        /// <summary>
        /// 任务列表相关操作用锁
        /// </summary>
        private ReaderWriterObjectLocker mTaskListLocker = new ReaderWriterObjectLocker();

        /// <summary>
        /// 目标数据库版本
        /// </summary>
        private int mTargetDatabaseVersion = 3;
        /// <summary>
        /// 初始任务数据
        /// </summary>
        private List<NewTask> mInitAllDownloadTaskList;
        /// <summary>
        /// 初始化已下载任务数据
        /// </summary>
        private List<NewTask> mInitDownloadedTaskList;

        /// <remarks>
        /// 用户类在使用的时候应该是直接使用GetInstance()方法获取
        /// </remarks>
        private TaskInfoDbManager()
        {
            // Starts true so the background writer loop can run. Destory sets it to false, and
            // nothing in this class sets it back to true.
            this.mIsWorking = true;
        }

        /// <summary>
        /// 获取任务数据库操作单例对象
        /// </summary>
        /// <returns>任务数据库操作单例对象</returns>
        public static TaskInfoDbManager GetInstance()
        {
            // The first check runs without the lock, so calls made after the instance exists never
            // wait on sInstanceLock.
            if (TaskInfoDbManager.sInstance == null)
            {
                lock (TaskInfoDbManager.sInstanceLock)
                {
                    // The second check, inside the lock, handles two threads that both saw null
                    // above. Only the first one through the lock constructs the instance; the
                    // second finds it already set.
                    if (TaskInfoDbManager.sInstance == null)
                    {
                        TaskInfoDbManager.sInstance = new TaskInfoDbManager();
                    }
                }
            }
            return TaskInfoDbManager.sInstance;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="historyTaskDbPath">数据库文件路径</param>
        public void Init(string historyTaskDbPath)
        {
            this.mHistoryTaskDbPath = historyTaskDbPath;
            // Only the helper is kept. No connection stays open between operations.
            this.mTaskInfoDBHelper = new SQLiteDBHelper(historyTaskDbPath, null);

            try
            {
                // Stays 0 when the Version table has no row. An existing legacy database with no
                // stored version therefore goes through every upgrade step, starting from 0.
                long nCurVersion = 0;
                bool nIsInitNewDatabase = false;
                using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // This probe runs before any CREATE statement below. After those
                        // statements the Version table always exists, so every database would look
                        // like an existing one. No row here means neither Version nor the legacy
                        // AllTaskInfoTable exists, and the file is treated as new.
                        command.CommandText = "SELECT name FROM [sqlite_master] WHERE name='Version' or name='AllTaskInfoTable'";
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            if (!dataReader.Read())
                            {
                                nIsInitNewDatabase = true;
                            }
                        }
                    }

                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // The index tables hold only an id and an UpdateTime per entry. The task
                        // details live in TaskInfoTable under the same id. IF NOT EXISTS lets
                        // these statements run on every start without touching tables that already
                        // exist.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS [AllTaskInfoTable2] ([TaskInfoTableId] TEXT NOT NULL," +
                            "[ClassName] TEXT,[UpdateTime] TEXT)";
                        command.ExecuteNonQuery();
                    }
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // Deleting an index row also deletes the detail row that has the same
                        // TaskInfoTableId. That is why trimming, deleting and clearing only touch
                        // the index tables.
                        command.CommandText = "CREATE TRIGGER IF NOT EXISTS [delete_AllTaskInfoTable2] AFTER DELETE ON [AllTaskInfoTable2] FOR EACH ROW " +
                            "BEGIN delete from [TaskInfoTable] Where TaskInfoTableId = old.TaskInfoTableId;END;";
                        command.ExecuteNonQuery();
                    }
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        command.CommandText = "CREATE TABLE IF NOT EXISTS [DownloadedTaskInfoTable2] ([TaskInfoTableId] TEXT NOT NULL," +
                            "[ClassName] TEXT,[UpdateTime] TEXT)";
                        command.ExecuteNonQuery();
                    }
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // Same cascade for the downloaded list. The "AllTask_" and
                        // "DownloadedTask_" id prefixes give a task that appears in both lists two
                        // separate detail rows. Deleting it from one list therefore leaves the
                        // other list's copy in place.
                        command.CommandText = "CREATE TRIGGER IF NOT EXISTS [delete_DownloadedTaskInfoTable2] AFTER DELETE ON [DownloadedTaskInfoTable2] FOR EACH ROW " +
                            "BEGIN delete from [TaskInfoTable] Where TaskInfoTableId = old.TaskInfoTableId;END;";
                        command.ExecuteNonQuery();
                    }
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // The column names here must match the @names used in the insert and
                        // update statements. Every parameter except TaskInfoTableId and Extend
                        // comes from NewTask.GetTaskInfoParameterList. Adding a column means
                        // changing this table, those statements and that parameter list together.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS [TaskInfoTable] ([TaskInfoTableId] TEXT NOT NULL,[Extend] TEXT,[ID] TEXT NOT NULL, [Name] TEXT, [MD5] TEXT, [URL] TEXT, [FilePath] TEXT,[PackageName] TEXT, [Version] TEXT, [Size] TEXT, [TemplateId] TEXT, [AppIdForOrder] TEXT, [PhoneType] TEXT," +
                            "[ResourceType] TEXT, [IsMatch] bool, [TaskType] TEXT, [AlreadyDownloadedSize] INTEGER, [DownloadProgres] int," +
                            "[DownloadStatus] TEXT,[IsSilent] bool, [IsCreateIcon] bool, [IconUrl] TEXT,[IconFilePath] TEXT, [IconRelativePath] TEXT," +
                            "[IsAppStore] bool, [AppIdForAppStore] TEXT, [IsOnlyDownload] bool, [IsSubmitOrder] bool, [IsInstall] bool, [ExtraMessage] TEXT, [PriorityType] TEXT," +
                            "[TmpFilePath] TEXT, [TmpFileInfoPath] TEXT, [CreateTaskTime] TEXT, [IsUsedBreakpoint] bool,[Cmd] TEXT)";

                        command.ExecuteNonQuery();
                    }
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // Holds the schema version as a single row, which is read back below with
                        // GetInt64.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS [Version] (version interger NOT NULL)";
                        command.ExecuteNonQuery();
                    }

                    // For an existing database, the first row of Version gives the current
                    // version. An empty table leaves nCurVersion at 0.
                    if (!nIsInitNewDatabase)
                    {
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            command.CommandText = "SELECT * FROM [Version]";
                            using (SQLiteDataReader dataReader = command.ExecuteReader())
                            {
                                if (dataReader.Read())
                                {
                                    nCurVersion = dataReader.GetInt64(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // A new database is created directly at the target schema by the
                            // statements above. Stamping it with mTargetDatabaseVersion makes
                            // every upgrade step below skip.
                            command.CommandText = "DELETE FROM [Version]";

                            command.ExecuteNonQuery();
                            command.CommandText = "INSERT INTO [Version] (version) VALUES (" + this.mTargetDatabaseVersion + ")";

                            command.ExecuteNonQuery();
                            nCurVersion = this.mTargetDatabaseVersion;
                        }
                    }
                }

                // 0->1
                if (nCurVersion < 1 && this.upgradeDatabase0To1())
                {
                    nCurVersion = 1;
                }
                // 1->2
                if (nCurVersion == 1 && this.upgradeDatabase1To2())
                {
                    nCurVersion = 2;
                }
                // 2->3
                if (nCurVersion == 2 && this.upgradeDatabase2To3())
                {
                    nCurVersion = 3;
                }

                // Trimming happens only when the upgrade chain reached the target version. After a
                // failed step the tables are left as they are.
                if (nCurVersion == this.mTargetDatabaseVersion)
                {
                    // 将数据库进行瘦身，只保留最近的100条任务数据
                    using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
                    {
                        connection.Open();
                        // The limit applies to each index table on its own, so up to 100 entries
                        // survive per list.
                        int nKeepRecordCount = 100;

                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // Keeps the 100 newest rows by UpdateTime, with the larger rowid
                            // winning a tie. The "yyyy-MM-dd HH:mm:ss" strings sort in time order
                            // when compared as text. Example: with 130 rows, the 30 oldest are
                            // deleted, and the trigger removes their detail rows.
                            command.CommandText = "delete from [AllTaskInfoTable2] where rowid not in (select rowid from [AllTaskInfoTable2] order by UpdateTime DESC,rowid DESC limit " + nKeepRecordCount + ")";
                            command.ExecuteNonQuery();
                        }
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // Same trim for the downloaded list. Its deletes fire the
                            // downloaded-table trigger, which clears the matching
                            // "DownloadedTask_" detail rows.
                            command.CommandText = "delete from [DownloadedTaskInfoTable2] where rowid not in (select rowid from [DownloadedTaskInfoTable2] order by UpdateTime DESC,rowid DESC limit " + nKeepRecordCount + ")";
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (SQLiteException e)
            {
                // Only SQLiteException is caught here. The upgrade steps catch their own
                // exceptions and return false, but any other exception type raised above reaches
                // the caller of Init.
                Logger.Logger.GetLogger(this).Info("初始化任务数据库时出现严重错误", e);
            }
        }

        /// <summary>
        /// 数据库由2升级到3
        /// </summary>
        private bool upgradeDatabase2To3()
        {
            // The whole conversion runs on one connection inside one transaction. The method
            // returns false after a rollback, or true after the commit.
            using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
            {
                connection.Open();
                IDbTransaction transaction = null;

                try
                {
                    // Both lists are assigned before the transaction starts. After a rollback they
                    // still hold whatever was read, and LoadHistoryTask returns them instead of
                    // reading the database.
                    this.mInitAllDownloadTaskList = new List<NewTask>();
                    this.mInitDownloadedTaskList = new List<NewTask>();

                    transaction = connection.BeginTransaction();

                    {
                        // One timestamp is shared by every migrated row, so migrated rows tie on
                        // UpdateTime. Their later order then falls to rowid, which follows the
                        // insert order below: newest legacy row first.
                        string nTimeStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        // 读取全部任务
                        using (SQLiteCommand readCommand = new SQLiteCommand("select * from AllTaskInfoTable order by UpdateTime DESC", connection))
                        {
                            // Legacy rows are read newest first. TaskObjectContent holds the
                            // Newtonsoft JSON written by the 0→1 step.
                            using (SQLiteDataReader dataReader = readCommand.ExecuteReader())
                            {
                                int index = 0;
                                while (dataReader.Read())
                                {
                                    NewTask task = null;
                                    string nTaskId = (string)dataReader["TaskId"];
                                    string json = (string)dataReader["TaskObjectContent"];

                                    // Rows whose id ends in "-icon" are skipped and do not count
                                    // toward the 100-row limit.
                                    if (!nTaskId.EndsWith("-icon"))
                                    {
                                        try
                                        {
                                            // A row that fails to deserialize is logged and
                                            // dropped, but it still counts toward the limit below.
                                            task = JsonConvert.DeserializeObject<NewTask>(json);
                                        }
                                        catch (Exception exp)
                                        {
                                            task = null;
                                            Logger.Logger.GetLogger(this).Error("转换历史列表数据失败（所有任务数据）。taskId=" + nTaskId, exp);
                                        }

                                        if (task != null)
                                        {
                                            this.mInitAllDownloadTaskList.Add(task);
                                        }

                                        // Counts every non-icon row read, whether it parsed or
                                        // not, and stops at 100. Example: if 2 of the newest 100
                                        // non-icon rows are corrupt, 98 tasks are kept and older
                                        // rows are never read.
                                        index++;
                                        if (index >= 100)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // 保存
                        foreach (var v in this.mInitAllDownloadTaskList)
                        {
                            try
                            {
                                // The prefix keeps this list's detail rows apart from the
                                // downloaded list's rows inside the shared TaskInfoTable.
                                string nTaskInfoTableId = "AllTask_" + v.ID;
                                using (SQLiteCommand insertCommand = new SQLiteCommand(connection))
                                {
                                    // The index row is written first and the detail row second,
                                    // both tied by the same TaskInfoTableId.
                                    insertCommand.CommandText = "insert into [AllTaskInfoTable2](TaskInfoTableId,ClassName,UpdateTime) values(@TaskInfoTableId,'','" + nTimeStr + "')";
                                    insertCommand.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                    insertCommand.ExecuteNonQuery();
                                }

                                using (SQLiteCommand insertCommand = new SQLiteCommand(connection))
                                {
                                    string commandText = "insert into [TaskInfoTable](TaskInfoTableId,Extend,ID,Name,MD5,URL,FilePath,PackageName,Version,Size,TemplateId";
                                    commandText += ",AppIdForOrder,PhoneType,ResourceType,IsMatch,TaskType,AlreadyDownloadedSize,DownloadProgres";
                                    commandText += ",DownloadStatus,IsSilent,IsCreateIcon,IconUrl,IconFilePath,IconRelativePath,IsAppStore";
                                    commandText += ",AppIdForAppStore,IsOnlyDownload,IsSubmitOrder,IsInstall,ExtraMessage,PriorityType,TmpFilePath";
                                    commandText += ",TmpFileInfoPath,CreateTaskTime,IsUsedBreakpoint,Cmd)";
                                    commandText += " values(@TaskInfoTableId,@Extend,@ID,@Name,@MD5,@URL,@FilePath,@PackageName,@Version,@Size,@TemplateId";
                                    commandText += ",@AppIdForOrder,@PhoneType,@ResourceType,@IsMatch,@TaskType,@AlreadyDownloadedSize,@DownloadProgres";
                                    commandText += ",@DownloadStatus,@IsSilent,@IsCreateIcon,@IconUrl,@IconFilePath,@IconRelativePath,@IsAppStore";
                                    commandText += ",@AppIdForAppStore,@IsOnlyDownload,@IsSubmitOrder,@IsInstall,@ExtraMessage,@PriorityType,@TmpFilePath";
                                    commandText += ",@TmpFileInfoPath,@CreateTaskTime,@IsUsedBreakpoint,@Cmd)";

                                    insertCommand.CommandText = commandText;
                                    insertCommand.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                    // Extend is always written as an empty string.
                                    insertCommand.Parameters.Add(new SQLiteParameter("Extend", DbType.String) { Value = "" });
                                    // The remaining @names come from the task itself. They must
                                    // cover every placeholder in the statement, or the insert
                                    // throws and is logged below.
                                    insertCommand.Parameters.AddRange(v.GetTaskInfoParameterList().ToArray());

                                    insertCommand.ExecuteNonQuery();
                                }
                            }
                            catch (Exception exp)
                            {
                                // A failed task is logged and skipped. The loop goes on, and the
                                // transaction still commits the other tasks.
                                Logger.Logger.GetLogger(this).Error("任务数据转换失败(AllTask),name=" + v.Name, exp);
                            }
                        }

                        // 读取已下载任务
                        using (SQLiteCommand readCommand = new SQLiteCommand("select * from DownloadedTaskInfoTable order by UpdateTime DESC", connection))
                        {
                            // Same read for the downloaded list, with the same icon skip and the
                            // same 100-row limit.
                            using (SQLiteDataReader dataReader = readCommand.ExecuteReader())
                            {
                                int index = 0;
                                while (dataReader.Read())
                                {
                                    NewTask task = null;
                                    string nTaskId = (string)dataReader["TaskId"];
                                    string json = (string)dataReader["TaskObjectContent"];

                                    if (!nTaskId.EndsWith("-icon"))
                                    {
                                        try
                                        {
                                            task = JsonConvert.DeserializeObject<NewTask>(json);
                                        }
                                        catch (Exception exp)
                                        {
                                            task = null;
                                            Logger.Logger.GetLogger(this).Error("转换历史列表数据失败（已下载任务数据）。taskId=" + nTaskId, exp);
                                        }

                                        if (task != null)
                                        {
                                            // Parsed downloaded tasks are kept in memory for
                                            // LoadHistoryTask as well as being written below.
                                            this.mInitDownloadedTaskList.Add(task);
                                        }

                                        index++;
                                        if (index >= 100)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // 保存
                        foreach (var v in this.mInitDownloadedTaskList)
                        {
                            try
                            {
                                // Uses the downloaded-list prefix, so its detail rows are removed
                                // by the downloaded-table trigger.
                                string nTaskInfoTableId = "DownloadedTask_" + v.ID;
                                using (SQLiteCommand insertCommand = new SQLiteCommand(connection))
                                {
                                    insertCommand.CommandText = "insert into [DownloadedTaskInfoTable2](TaskInfoTableId,ClassName,UpdateTime) values(@TaskInfoTableId,'','" + nTimeStr + "')";
                                    insertCommand.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                    insertCommand.ExecuteNonQuery();
                                }

                                using (SQLiteCommand insertCommand = new SQLiteCommand(connection))
                                {
                                    string commandText = "insert into [TaskInfoTable](TaskInfoTableId,Extend,ID,Name,MD5,URL,FilePath,PackageName,Version,Size,TemplateId";
                                    commandText += ",AppIdForOrder,PhoneType,ResourceType,IsMatch,TaskType,AlreadyDownloadedSize,DownloadProgres";
                                    commandText += ",DownloadStatus,IsSilent,IsCreateIcon,IconUrl,IconFilePath,IconRelativePath,IsAppStore";
                                    commandText += ",AppIdForAppStore,IsOnlyDownload,IsSubmitOrder,IsInstall,ExtraMessage,PriorityType,TmpFilePath";
                                    commandText += ",TmpFileInfoPath,CreateTaskTime,IsUsedBreakpoint,Cmd)";
                                    commandText += " values(@TaskInfoTableId,@Extend,@ID,@Name,@MD5,@URL,@FilePath,@PackageName,@Version,@Size,@TemplateId";
                                    commandText += ",@AppIdForOrder,@PhoneType,@ResourceType,@IsMatch,@TaskType,@AlreadyDownloadedSize,@DownloadProgres";
                                    commandText += ",@DownloadStatus,@IsSilent,@IsCreateIcon,@IconUrl,@IconFilePath,@IconRelativePath,@IsAppStore";
                                    commandText += ",@AppIdForAppStore,@IsOnlyDownload,@IsSubmitOrder,@IsInstall,@ExtraMessage,@PriorityType,@TmpFilePath";
                                    commandText += ",@TmpFileInfoPath,@CreateTaskTime,@IsUsedBreakpoint,@Cmd)";

                                    insertCommand.CommandText = commandText;
                                    insertCommand.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                    insertCommand.Parameters.Add(new SQLiteParameter("Extend", DbType.String) { Value = "" });
                                    insertCommand.Parameters.AddRange(v.GetTaskInfoParameterList().ToArray());

                                    insertCommand.ExecuteNonQuery();
                                }
                            }
                            catch (Exception exp)
                            {
                                // A failed downloaded task is logged and skipped. The rest of the
                                // batch still commits.
                                Logger.Logger.GetLogger(this).Error("任务数据转换失败(DownloadedTask),name=" + v.Name, exp);
                            }
                        }

                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // The version is rewritten inside the transaction, so the version
                            // number and the converted rows commit or roll back together.
                            command.CommandText = "DELETE FROM [Version]";

                            command.ExecuteNonQuery();
                            command.CommandText = "INSERT INTO [Version] (version) VALUES (3)";

                            command.ExecuteNonQuery();
                        }

                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // The legacy tables are emptied inside the same transaction rather
                            // than dropped. Nothing is left in them to be converted again.
                            command.CommandText = "delete from [AllTaskInfoTable]";
                            command.ExecuteNonQuery();
                        }
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            command.CommandText = "delete from [DownloadedTaskInfoTable]";
                            command.ExecuteNonQuery();
                        }
                    }

                    // Nothing from this step is written until this commit succeeds.
                    transaction.Commit();
                }
                catch (Exception e1)
                {
                    // The transaction is null when BeginTransaction itself threw, so there is
                    // nothing to roll back.
                    if (transaction != null)
                    {
                        transaction.Rollback();
                        transaction = null;
                    }
                    Logger.Logger.GetLogger(this).Error("任务数据转换失败", e1);
                    return false;
                }
            }

            // Reached only after a successful commit, which lets Init move the version to 3.
            return true;
        }

        /// <summary>
        /// 数据库由1升级到2
        /// <para>AllTaskInfoTable表和DownloadedTaskInfoTable表添加字段“UpdateTime”（保存格式：yyyy-MM-dd HH:mm:ss）</para>
        /// </summary>
        private bool upgradeDatabase1To2()
        {
            // Both column additions and the version change share one transaction.
            using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
            {
                connection.Open();
                IDbTransaction transaction = null;

                try
                {
                    transaction = connection.BeginTransaction();

                    {
                        // 检查AllTaskInfoTable是否存在UpdateTime字段
                        bool nIsExistUpdateTime = false;
                        using (SQLiteCommand command = new SQLiteCommand("PRAGMA table_info('AllTaskInfoTable')", connection))
                        {
                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    //列名
                                    string columnName = (reader["name"] as string);
                                    if (columnName != null && columnName.Equals("UpdateTime", StringComparison.OrdinalIgnoreCase))
                                    {
                                        nIsExistUpdateTime = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // The column is added only when it is missing. A database that already has
                        // UpdateTime skips the ALTER, which would otherwise fail on a duplicate
                        // column.
                        if (!nIsExistUpdateTime)
                        {
                            //增加 AllTaskInfoTable 字段：UpdateTime
                            using (SQLiteCommand command = new SQLiteCommand("ALTER TABLE [AllTaskInfoTable] ADD COLUMN UpdateTime ntext", connection))
                            {
                                command.ExecuteNonQuery();
                            }
                            // Every existing row gets the current time. This gives legacy rows a
                            // value that the 2→3 step can use in "order by UpdateTime".
                            using (SQLiteCommand command = new SQLiteCommand("UPDATE [AllTaskInfoTable] SET UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'", connection))
                            {
                                command.ExecuteNonQuery();
                            }
                        }

                        // 检查DownloadedTaskInfoTable是否存在UpdateTime字段
                        nIsExistUpdateTime = false;
                        // The flag is reset and the same check is repeated for the downloaded
                        // table.
                        using (SQLiteCommand command = new SQLiteCommand("PRAGMA table_info('DownloadedTaskInfoTable')", connection))
                        {
                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    //列名
                                    string columnName = (reader["name"] as string);
                                    if (columnName != null && columnName.Equals("UpdateTime", StringComparison.OrdinalIgnoreCase))
                                    {
                                        nIsExistUpdateTime = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Added and stamped the same way as for the all-tasks table.
                        if (!nIsExistUpdateTime)
                        {
                            //增加 DownloadedTaskInfoTable 字段：UpdateTime
                            using (SQLiteCommand command = new SQLiteCommand("ALTER TABLE [DownloadedTaskInfoTable] ADD COLUMN UpdateTime ntext", connection))
                            {
                                command.ExecuteNonQuery();
                            }
                            using (SQLiteCommand command = new SQLiteCommand("UPDATE [DownloadedTaskInfoTable] SET UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'", connection))
                            {
                                command.ExecuteNonQuery();
                            }
                        }
                    }

                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        // The version is replaced inside the transaction, so a rollback leaves it
                        // at 1 and the step runs again on the next Init.
                        command.CommandText = "DELETE FROM [Version]";

                        command.ExecuteNonQuery();
                        command.CommandText = "INSERT INTO [Version] (version) VALUES (2)";

                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // The transaction is null when BeginTransaction itself threw. Otherwise every
                    // change from this step is undone.
                    if (transaction != null)
                    {
                        transaction.Rollback();
                        transaction = null;
                    }
                    Logger.Logger.GetLogger(this).Error("任务数据转换失败", e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 数据库由0升级到1
        /// </summary>
        private bool upgradeDatabase0To1()
        {
            // Converts the stored task content in both legacy tables inside one transaction.
            using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
            {
                connection.Open();
                IDbTransaction transaction = null;

                try
                {
                    transaction = connection.BeginTransaction();

                    // All rows are buffered into a DataTable before any update runs. The per-row
                    // updates and deletes then never run against an open reader on the same table.
                    using (DataTable dataTable = new DataTable())
                    {
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            command.CommandText = "select * from AllTaskInfoTable";
                            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                            {
                                adapter.Fill(dataTable);
                            }
                        }

                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                // ToString turns a DBNull value into an empty string instead of
                                // throwing.
                                string taskId = row["TaskId"].ToString();
                                string taskObjectContentJson = row["TaskObjectContent"].ToString();
                                // One command is reused for every row, so its parameters are
                                // cleared each time. TaskId is added first because both the update
                                // and the fallback delete need it.
                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("TaskId", DbType.String) { Value = taskId });
                                try
                                {
                                    // Re-encodes the stored object from the ObjectSerializer
                                    // format into Newtonsoft JSON, which is the format the 2→3
                                    // step reads back.
                                    string convertedJson = JsonConvert.SerializeObject(ObjectSerializer.DeserializeObject<NewTask>(taskObjectContentJson));
                                    command.CommandText = "update AllTaskInfoTable set TaskObjectContent=@TaskObjectContent where TaskId=@TaskId";
                                    command.Parameters.Add(new SQLiteParameter("TaskObjectContent", DbType.String) { Value = convertedJson });
                                    command.ExecuteNonQuery();
                                }
                                catch (Exception e)
                                {
                                    // A row that cannot be converted is deleted. After this step
                                    // the table holds only rows in the new format.
                                    command.CommandText = "delete from AllTaskInfoTable where TaskId=@TaskId";
                                    command.ExecuteNonQuery();
                                    Logger.Logger.GetLogger(this).Error("任务数据转换失败(AllTaskInfoTable)", e);
                                }
                            }
                        }
                    }

                    using (DataTable dataTable = new DataTable())
                    {
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            command.CommandText = "select * from DownloadedTaskInfoTable";
                            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                            {
                                adapter.Fill(dataTable);
                            }
                        }

                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                string taskId = row["TaskId"].ToString();
                                string taskObjectContentJson = row["TaskObjectContent"].ToString();
                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("TaskId", DbType.String) { Value = taskId });
                                try
                                {
                                    string convertedJson = JsonConvert.SerializeObject(ObjectSerializer.DeserializeObject<NewTask>(taskObjectContentJson));
                                    command.CommandText = "update DownloadedTaskInfoTable set TaskObjectContent=@TaskObjectContent where TaskId=@TaskId";
                                    command.Parameters.Add(new SQLiteParameter("TaskObjectContent", DbType.String) { Value = convertedJson });
                                    command.ExecuteNonQuery();
                                }
                                catch (Exception e)
                                {
                                    // Same fallback for the downloaded table: unconvertible rows
                                    // are removed and logged.
                                    command.CommandText = "delete from DownloadedTaskInfoTable where TaskId=@TaskId";
                                    command.ExecuteNonQuery();
                                    Logger.Logger.GetLogger(this).Error("任务数据转换失败(DownloadedTaskInfoTable)", e);
                                }
                            }
                        }
                    }

                    // Both tables are committed together.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                        transaction = null;
                    }
                    // Returning false keeps nCurVersion at 0 in Init, so no later step runs and no
                    // trim happens.
                    Logger.Logger.GetLogger(this).Error("任务数据转换失败", e);
                    return false;
                }

                // Version 1 is written after the commit, outside the transaction, and without
                // clearing Version first. An exception here is not caught inside this method.
                using (SQLiteCommand command = new SQLiteCommand(connection))
                {
                    command.CommandText = "INSERT INTO [Version] (version) VALUES (1)";

                    command.ExecuteNonQuery();
                }
            }

            return true;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destory()
        {
            // Only stops the writer loop at its next check between batches. Tasks still queued are
            // not written. The worker does not reset mOperateThreadState when it stops this way,
            // so later insert calls queue tasks but start no new writer. Delete and clear calls
            // still run.
            this.mIsWorking = false;
        }

        /// <summary>
        /// 尝试增加或更新一个已下载任务的任务信息
        /// </summary>
        /// <param name="task">下载任务</param>
        public void InsertOrUpdateTaskInfoForDownloaded(NewTask task)
        {
            // Null tasks and OnlyDownload tasks are never saved.
            if (task == null || task.TaskType == NewTask.DownloadTaskType.OnlyDownload)
            {
                return;
            }

            // A write lock is taken because the queue is changed here and drained by the worker.
            using (this.mTaskListLocker.WriteLock())
            {
                // Removes the first queued task whose ID ends with this task's ID (ignoring case),
                // then appends the new one, so the queue holds the latest snapshot. Example: if
                // "x12" is queued and a task with ID "12" arrives, "x12" is removed.
                int index = this.mWaitingForDownloadedTask.FindIndex(delegate (NewTask tmp)
                {
                    return tmp.ID.EndsWith(task.ID, StringComparison.InvariantCultureIgnoreCase);
                });
                if (index != -1)
                {
                    this.mWaitingForDownloadedTask.RemoveAt(index);
                }

                this.mWaitingForDownloadedTask.Add(task);
            }

            // The write happens later on a thread-pool thread, so this method returns before the
            // task is in the database.
            this.checkAndStartOperateThread();
        }

        /// <summary>
        /// 尝试删除指定的已下载任务信息
        /// </summary>
        /// <param name="deleteTaskIdList">要删除的任务id列表</param>
        public void TryDeleteTaskInfoForDownloaded(List<string> deleteTaskIdList)
        {
            try
            {
                // A null or empty list returns without touching the database.
                if (deleteTaskIdList == null || deleteTaskIdList.Count == 0)
                {
                    return;
                }

                StringBuilder builder = new StringBuilder();
                // Builds one OR condition for each id. Example: ["a","b'c"] gives
                // TaskInfoTableId='DownloadedTask_a' OR TaskInfoTableId='DownloadedTask_b''c'.
                foreach (var v in deleteTaskIdList)
                {
                    if (builder.Length != 0)
                    {
                        builder.Append(" OR ");
                    }
                    builder.Append(" TaskInfoTableId='");
                    builder.Append("DownloadedTask_");
                    // Single quotes are doubled to keep each id inside its literal. A null id
                    // appends nothing, so it matches the bare "DownloadedTask_" id.
                    builder.Append(v == null ? v : v.Replace("'", "''"));
                    builder.Append("' ");
                }

                string sql = "delete from [DownloadedTaskInfoTable2] where " + builder.ToString();

                // The database write lock keeps this delete from running alongside the worker's
                // batch or a LoadHistoryTask read.
                using (this.mTaskInfoDBHelperLocker.WriteLock())
                {
                    // The trigger removes the matching detail rows. This delete skips the pending
                    // queue, so a task still waiting there is written back by the worker
                    // afterwards.
                    this.mTaskInfoDBHelper.ExecuteNonQuery(sql);
                }
            }
            catch (Exception exp)
            {
                // Errors are logged and never thrown to the caller.
                Logger.Logger.GetLogger(this).Error("插入或更新历史任务信息时出错（DownloadedTaskInfoTable）", exp);
            }
        }

        /// <summary>
        /// 尝试清空所有已下载任务信息
        /// </summary>
        public void TryClearTaskInfoForForDownloaded()
        {
            try
            {
                // Removes every downloaded index row. The trigger removes their detail rows and
                // leaves the all-tasks rows alone.
                string sql = "delete from [DownloadedTaskInfoTable2]";
                using (this.mTaskInfoDBHelperLocker.WriteLock())
                {
                    this.mTaskInfoDBHelper.ExecuteNonQuery(sql);
                }
            }
            catch (Exception exp)
            {
                Logger.Logger.GetLogger(this).Error("清空历史任务信息时出错（DownloadedTaskInfoTable）", exp);
            }
        }

        /// <summary>
        /// 尝试增加或更新一个全部任务的任务信息
        /// </summary>
        /// <param name="task">下载任务</param>
        public void InsertOrUpdateTaskInfoForAllTask(NewTask task)
        {
            // Same filter as the downloaded-list method: null and OnlyDownload tasks are never
            // saved.
            if (task == null || task.TaskType == NewTask.DownloadTaskType.OnlyDownload)
            {
                return;
            }

            using (this.mTaskListLocker.WriteLock())
            {
                // Same ID-suffix dedupe as the downloaded queue, so only the newest snapshot of a
                // task is written.
                int index = this.mWaitingForAllTask.FindIndex(delegate (NewTask tmp)
                {
                    return tmp.ID.EndsWith(task.ID, StringComparison.InvariantCultureIgnoreCase);
                });
                if (index != -1)
                {
                    this.mWaitingForAllTask.RemoveAt(index);
                }

                this.mWaitingForAllTask.Add(task);
            }

            // Starts the worker if none is running. Both queues are drained by the same worker.
            this.checkAndStartOperateThread();
        }

        /// <summary>
        /// 尝试删除指定的所有任务信息
        /// </summary>
        /// <param name="deleteTaskIdList">要删除的任务id列表</param>
        public void TryDeleteTaskInfoForForAllTask(List<string> deleteTaskIdList)
        {
            try
            {
                // A null or empty list returns without touching the database.
                if (deleteTaskIdList == null || deleteTaskIdList.Count == 0)
                {
                    return;
                }

                StringBuilder builder = new StringBuilder();
                foreach (var v in deleteTaskIdList)
                {
                    if (builder.Length != 0)
                    {
                        builder.Append(" OR ");
                    }
                    builder.Append(" TaskInfoTableId='");
                    // Uses the all-tasks prefix, so only index rows created for this list match.
                    builder.Append("AllTask_");
                    builder.Append(v == null ? v : v.Replace("'", "''"));
                    builder.Append("' ");
                }

                // The trigger on AllTaskInfoTable2 deletes the matching detail rows. A task still
                // queued for this list is written back by the worker afterwards.
                string sql = "delete from [AllTaskInfoTable2] where " + builder.ToString();

                using (this.mTaskInfoDBHelperLocker.WriteLock())
                {
                    this.mTaskInfoDBHelper.ExecuteNonQuery(sql);
                }
            }
            catch (Exception exp)
            {
                Logger.Logger.GetLogger(this).Error("插入或更新历史任务信息时出错（AllTaskInfoTable）", exp);
            }
        }

        /// <summary>
        /// 尝试清空所有任务信息
        /// </summary>
        public void TryClearTaskInfoForForAllTask()
        {
            try
            {
                // Removes every all-tasks index row, and with them, through the trigger, their
                // detail rows.
                string sql = "delete from [AllTaskInfoTable2]";
                using (this.mTaskInfoDBHelperLocker.WriteLock())
                {
                    this.mTaskInfoDBHelper.ExecuteNonQuery(sql);
                }
            }
            catch (Exception exp)
            {
                Logger.Logger.GetLogger(this).Error("清空历史任务信息时出错（AllTaskInfoTable）", exp);
            }
        }

        /// <summary>
        /// Starts at most one background writer at a time. mOperateThreadState is 1 while a writer
        /// is queued or running and 0 otherwise.
        /// </summary>
        private void checkAndStartOperateThread()
        {
            // Exchange returns the old value, so only the caller that moves the state from 0 to 1
            // queues a worker. Every other caller relies on the running worker to pick up its
            // task.
            if (Interlocked.Exchange(ref this.mOperateThreadState, 1) == 0)
            {
                ThreadPool.QueueUserWorkItem(delegate (Object _)
                {
                    // Each pass drains everything queued so far. Tasks added while a batch is
                    // being written are picked up by the next pass.
                    while (this.mIsWorking)
                    {
                        List<NewTask> nWorkingAllTaskList = null;
                        List<NewTask> nWorkingDownloadedTaskList = null;

                        // 获取全部
                        using (this.mTaskListLocker.ReadLock())
                        {
                            // When both queues are empty, the state goes back to 0 and the worker
                            // ends. The next insert call then starts a new one.
                            if (this.mWaitingForAllTask.Count == 0 && this.mWaitingForDownloadedTask.Count == 0)
                            {
                                Interlocked.Exchange(ref this.mOperateThreadState, 0);
                                break;
                            }

                            // The queued tasks are copied and the queues cleared, so new tasks can
                            // be queued while this batch is written. This happens under
                            // mTaskListLocker's read lock.
                            nWorkingAllTaskList = new List<NewTask>(this.mWaitingForAllTask);
                            this.mWaitingForAllTask.Clear();

                            nWorkingDownloadedTaskList = new List<NewTask>(this.mWaitingForDownloadedTask);
                            this.mWaitingForDownloadedTask.Clear();
                        }

                        try
                        {
                            // The database write lock is held for the whole batch. Deletes, clears
                            // and LoadHistoryTask reads wait until the batch is done.
                            using (this.mTaskInfoDBHelperLocker.WriteLock())
                            {
                                using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
                                {
                                    connection.Open();
                                    // One transaction covers both lists of the batch, so the whole
                                    // batch becomes visible at once on commit.
                                    IDbTransaction transaction = connection.BeginTransaction();

                                    using (SQLiteCommand command = new SQLiteCommand(connection))
                                    {
                                        foreach (NewTask task in nWorkingAllTaskList)
                                        {
                                            try
                                            {
                                                // The number of index rows with this id decides
                                                // below between an update and an insert.
                                                int count = 0;
                                                string nTaskInfoTableId = "AllTask_" + task.ID;
                                                command.Parameters.Clear();
                                                command.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                                command.CommandText = "select count(*) as c from [AllTaskInfoTable2] where TaskInfoTableId=@TaskInfoTableId";
                                                using (SQLiteDataReader reader = command.ExecuteReader())
                                                {
                                                    if (reader.Read())
                                                    {
                                                        count = reader.GetInt32(0);
                                                    }
                                                }

                                                string nTablecommandText = null;
                                                string nTaskInfoTablecommandText = null;

                                                // The timestamp is refreshed on every write. Tasks
                                                // touched recently therefore survive the 100-row
                                                // trim at the next Init.
                                                string nTimeStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                                // If an index row exists, both its timestamp and the
                                                // detail row are updated. Otherwise both rows are
                                                // inserted.
                                                if (count != 0)
                                                {
                                                    nTablecommandText = "update [AllTaskInfoTable2] set ClassName='',UpdateTime ='" + nTimeStr + "' where TaskInfoTableId=@TaskInfoTableId";

                                                    nTaskInfoTablecommandText = "update [TaskInfoTable] set ";
                                                    nTaskInfoTablecommandText += "Extend=@Extend,ID=@ID,Name=@Name,MD5=@MD5,URL=@URL,FilePath=@FilePath,PackageName=@PackageName,Version=@Version,Size=@Size,TemplateId=@TemplateId";
                                                    nTaskInfoTablecommandText += ",AppIdForOrder=@AppIdForOrder,PhoneType=@PhoneType,ResourceType=@ResourceType,IsMatch=@IsMatch,TaskType=@TaskType,AlreadyDownloadedSize=@AlreadyDownloadedSize,DownloadProgres=@DownloadProgres";
                                                    nTaskInfoTablecommandText += ",DownloadStatus=@DownloadStatus,IsSilent=@IsSilent,IsCreateIcon=@IsCreateIcon,IconUrl=@IconUrl,IconFilePath=@IconFilePath,IconRelativePath=@IconRelativePath,IsAppStore=@IsAppStore";
                                                    nTaskInfoTablecommandText += ",AppIdForAppStore=@AppIdForAppStore,IsOnlyDownload=@IsOnlyDownload,IsSubmitOrder=@IsSubmitOrder,IsInstall=@IsInstall,ExtraMessage=@ExtraMessage,PriorityType=@PriorityType,TmpFilePath=@TmpFilePath";
                                                    nTaskInfoTablecommandText += ",TmpFileInfoPath=@TmpFileInfoPath,CreateTaskTime=@CreateTaskTime,IsUsedBreakpoint=@IsUsedBreakpoint,Cmd=@Cmd ";
                                                    nTaskInfoTablecommandText += "Where TaskInfoTableId=@TaskInfoTableId";
                                                }
                                                else
                                                {
                                                    nTablecommandText = "insert into [AllTaskInfoTable2](TaskInfoTableId,ClassName,UpdateTime) values(@TaskInfoTableId,'','" + nTimeStr + "')";

                                                    nTaskInfoTablecommandText = "insert into [TaskInfoTable](TaskInfoTableId,Extend,ID,Name,MD5,URL,FilePath,PackageName,Version,Size,TemplateId";
                                                    nTaskInfoTablecommandText += ",AppIdForOrder,PhoneType,ResourceType,IsMatch,TaskType,AlreadyDownloadedSize,DownloadProgres";
                                                    nTaskInfoTablecommandText += ",DownloadStatus,IsSilent,IsCreateIcon,IconUrl,IconFilePath,IconRelativePath,IsAppStore";
                                                    nTaskInfoTablecommandText += ",AppIdForAppStore,IsOnlyDownload,IsSubmitOrder,IsInstall,ExtraMessage,PriorityType,TmpFilePath";
                                                    nTaskInfoTablecommandText += ",TmpFileInfoPath,CreateTaskTime,IsUsedBreakpoint,Cmd)";
                                                    nTaskInfoTablecommandText += " values(@TaskInfoTableId,@Extend,@ID,@Name,@MD5,@URL,@FilePath,@PackageName,@Version,@Size,@TemplateId";
                                                    nTaskInfoTablecommandText += ",@AppIdForOrder,@PhoneType,@ResourceType,@IsMatch,@TaskType,@AlreadyDownloadedSize,@DownloadProgres";
                                                    nTaskInfoTablecommandText += ",@DownloadStatus,@IsSilent,@IsCreateIcon,@IconUrl,@IconFilePath,@IconRelativePath,@IsAppStore";
                                                    nTaskInfoTablecommandText += ",@AppIdForAppStore,@IsOnlyDownload,@IsSubmitOrder,@IsInstall,@ExtraMessage,@PriorityType,@TmpFilePath";
                                                    nTaskInfoTablecommandText += ",@TmpFileInfoPath,@CreateTaskTime,@IsUsedBreakpoint,@Cmd)";
                                                }

                                                // The index statement uses only @TaskInfoTableId, so
                                                // it runs before the parameters are replaced.
                                                command.CommandText = nTablecommandText;
                                                command.ExecuteNonQuery();

                                                command.CommandText = nTaskInfoTablecommandText;

                                                // The parameters are rebuilt for the detail
                                                // statement: id, empty Extend, and the task's own
                                                // values.
                                                command.Parameters.Clear();
                                                command.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                                command.Parameters.Add(new SQLiteParameter("Extend", DbType.String) { Value = "" });
                                                command.Parameters.AddRange(task.GetTaskInfoParameterList().ToArray());

                                                command.ExecuteNonQuery();
                                            }
                                            catch (Exception exp)
                                            {
                                                // A failed task is logged and skipped. The rest of
                                                // the batch still commits.
                                                Logger.Logger.GetLogger(this).Error("插入、更新数据库应用列表信息出错（所有任务数据），TaskName=" + task.Name, exp);
                                            }
                                        }

                                        // The downloaded list is handled the same way, with its
                                        // own id prefix and index table.
                                        foreach (NewTask task in nWorkingDownloadedTaskList)
                                        {
                                            try
                                            {
                                                int count = 0;
                                                // The "DownloadedTask_" prefix keeps these detail
                                                // rows apart from the all-tasks rows for the same
                                                // task.
                                                string nTaskInfoTableId = "DownloadedTask_" + task.ID;
                                                command.Parameters.Clear();
                                                command.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                                command.CommandText = "select count(*) as c from [DownloadedTaskInfoTable2] where TaskInfoTableId=@TaskInfoTableId";
                                                using (SQLiteDataReader reader = command.ExecuteReader())
                                                {
                                                    if (reader.Read())
                                                    {
                                                        count = reader.GetInt32(0);
                                                    }
                                                }

                                                string nTablecommandText = null;
                                                string nTaskInfoTablecommandText = null;

                                                string nTimeStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                                if (count != 0)
                                                {
                                                    nTablecommandText = "update [DownloadedTaskInfoTable2] set ClassName='',UpdateTime ='" + nTimeStr + "' where TaskInfoTableId=@TaskInfoTableId";

                                                    nTaskInfoTablecommandText = "update [TaskInfoTable] set ";
                                                    nTaskInfoTablecommandText += "Extend=@Extend,ID=@ID,Name=@Name,MD5=@MD5,URL=@URL,FilePath=@FilePath,PackageName=@PackageName,Version=@Version,Size=@Size,TemplateId=@TemplateId";
                                                    nTaskInfoTablecommandText += ",AppIdForOrder=@AppIdForOrder,PhoneType=@PhoneType,ResourceType=@ResourceType,IsMatch=@IsMatch,TaskType=@TaskType,AlreadyDownloadedSize=@AlreadyDownloadedSize,DownloadProgres=@DownloadProgres";
                                                    nTaskInfoTablecommandText += ",DownloadStatus=@DownloadStatus,IsSilent=@IsSilent,IsCreateIcon=@IsCreateIcon,IconUrl=@IconUrl,IconFilePath=@IconFilePath,IconRelativePath=@IconRelativePath,IsAppStore=@IsAppStore";
                                                    nTaskInfoTablecommandText += ",AppIdForAppStore=@AppIdForAppStore,IsOnlyDownload=@IsOnlyDownload,IsSubmitOrder=@IsSubmitOrder,IsInstall=@IsInstall,ExtraMessage=@ExtraMessage,PriorityType=@PriorityType,TmpFilePath=@TmpFilePath";
                                                    nTaskInfoTablecommandText += ",TmpFileInfoPath=@TmpFileInfoPath,CreateTaskTime=@CreateTaskTime,IsUsedBreakpoint=@IsUsedBreakpoint,Cmd=@Cmd ";
                                                    nTaskInfoTablecommandText += "Where TaskInfoTableId=@TaskInfoTableId";
                                                }
                                                else
                                                {
                                                    nTablecommandText = "insert into [DownloadedTaskInfoTable2](TaskInfoTableId,ClassName,UpdateTime) values(@TaskInfoTableId,'','" + nTimeStr + "')";

                                                    nTaskInfoTablecommandText = "insert into [TaskInfoTable](TaskInfoTableId,Extend,ID,Name,MD5,URL,FilePath,PackageName,Version,Size,TemplateId";
                                                    nTaskInfoTablecommandText += ",AppIdForOrder,PhoneType,ResourceType,IsMatch,TaskType,AlreadyDownloadedSize,DownloadProgres";
                                                    nTaskInfoTablecommandText += ",DownloadStatus,IsSilent,IsCreateIcon,IconUrl,IconFilePath,IconRelativePath,IsAppStore";
                                                    nTaskInfoTablecommandText += ",AppIdForAppStore,IsOnlyDownload,IsSubmitOrder,IsInstall,ExtraMessage,PriorityType,TmpFilePath";
                                                    nTaskInfoTablecommandText += ",TmpFileInfoPath,CreateTaskTime,IsUsedBreakpoint,Cmd)";
                                                    nTaskInfoTablecommandText += " values(@TaskInfoTableId,@Extend,@ID,@Name,@MD5,@URL,@FilePath,@PackageName,@Version,@Size,@TemplateId";
                                                    nTaskInfoTablecommandText += ",@AppIdForOrder,@PhoneType,@ResourceType,@IsMatch,@TaskType,@AlreadyDownloadedSize,@DownloadProgres";
                                                    nTaskInfoTablecommandText += ",@DownloadStatus,@IsSilent,@IsCreateIcon,@IconUrl,@IconFilePath,@IconRelativePath,@IsAppStore";
                                                    nTaskInfoTablecommandText += ",@AppIdForAppStore,@IsOnlyDownload,@IsSubmitOrder,@IsInstall,@ExtraMessage,@PriorityType,@TmpFilePath";
                                                    nTaskInfoTablecommandText += ",@TmpFileInfoPath,@CreateTaskTime,@IsUsedBreakpoint,@Cmd)";
                                                }

                                                command.CommandText = nTablecommandText;
                                                command.ExecuteNonQuery();

                                                command.CommandText = nTaskInfoTablecommandText;

                                                command.Parameters.Clear();
                                                command.Parameters.Add(new SQLiteParameter("TaskInfoTableId", DbType.String) { Value = nTaskInfoTableId });
                                                command.Parameters.Add(new SQLiteParameter("Extend", DbType.String) { Value = "" });
                                                command.Parameters.AddRange(task.GetTaskInfoParameterList().ToArray());

                                                command.ExecuteNonQuery();
                                            }
                                            catch (Exception exp)
                                            {
                                                // A failed downloaded task is logged and skipped,
                                                // like in the all-tasks loop.
                                                Logger.Logger.GetLogger(this).Error("插入、更新数据库应用列表信息出错（已下载任务数据），TaskName=" + task.Name, exp);
                                            }
                                        }
                                    }

                                    // Both lists are committed together.
                                    transaction.Commit();
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            // The batch was already taken off the queues and is not queued again.
                            // The loop goes on to the next batch.
                            Logger.Logger.GetLogger(this).Error("插入、更新数据库应用列表信息出错(整体异常)", exp);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fills both out lists: with the tasks captured by a 2→3 upgrade the first time it is
        /// called after one, and otherwise with rows read from the database.
        /// </summary>
        public void LoadHistoryTask(out List<NewTask> allDownloadTaskList, out List<NewTask> downloadedTaskList)
        {
            // Each field is handed over once and then cleared. Only the first call after a 2→3
            // upgrade gets these lists; later calls read the database.
            allDownloadTaskList = this.mInitAllDownloadTaskList;
            this.mInitAllDownloadTaskList = null;

            downloadedTaskList = this.mInitDownloadedTaskList;
            this.mInitDownloadedTaskList = null;

            // The 2→3 step sets both fields together, so either both are non-null or neither is.
            if (allDownloadTaskList != null && downloadedTaskList != null)
            {
                return;
            }

            // Both out lists are non-null from here on, even if the read below fails.
            allDownloadTaskList = new List<NewTask>();
            downloadedTaskList = new List<NewTask>();

            try
            {
                // A read lock is enough here. It waits for the worker's write lock and for deletes
                // and clears.
                using (this.mTaskInfoDBHelperLocker.ReadLock())
                {
                    using (SQLiteConnection connection = this.mTaskInfoDBHelper.CreateSQLiteConnection())
                    {
                        connection.Open();

                        // Selects the detail rows whose id appears in the all-tasks index. The
                        // ORDER BY inside the subquery does not order the outer result, and the
                        // outer select has none. Detail rows with no index row are left out.
                        using (SQLiteCommand command = new SQLiteCommand("select * from [TaskInfoTable] where TaskInfoTableId in (select TaskInfoTableId from [AllTaskInfoTable2] order by UpdateTime DESC,rowid DESC)", connection))
                        {
                            using (SQLiteDataReader dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    NewTask task = null;
                                    try
                                    {
                                        // NewTask is built from the current row. Rows that fail
                                        // are logged and skipped.
                                        task = new NewTask(dataReader);
                                    }
                                    catch (Exception exp)
                                    {
                                        task = null;
                                        Logger.Logger.GetLogger(this).Error("转换历史列表数据失败（所有任务数据）", exp);
                                    }

                                    if (task != null)
                                    {
                                        allDownloadTaskList.Add(task);
                                    }
                                }
                            }
                        }

                        // Same read for the downloaded list, limited to ids present in
                        // DownloadedTaskInfoTable2.
                        using (SQLiteCommand command = new SQLiteCommand("select * from [TaskInfoTable] where TaskInfoTableId in (select TaskInfoTableId from [DownloadedTaskInfoTable2] order by UpdateTime DESC,rowid DESC)", connection))
                        {
                            using (SQLiteDataReader dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    NewTask task = null;
                                    try
                                    {
                                        task = new NewTask(dataReader);
                                    }
                                    catch (Exception exp)
                                    {
                                        task = null;
                                        Logger.Logger.GetLogger(this).Error("转换历史列表数据失败（已下载任务数据）", exp);
                                    }

                                    if (task != null)
                                    {
                                        downloadedTaskList.Add(task);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure keeps the rows read before it. The caller still gets two non-null
                // lists, possibly empty.
                Logger.Logger.GetLogger(this).Error("转换历史列表数据异常（一点数据也拿不到了）", exp);
            }
        }
    }
}
