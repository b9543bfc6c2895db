/*
 * Brings a local SQLite database to schema version DB_VERSION_CODE. A missing file gets the whole
 * schema from createNewDb; an existing one has the highest number in its Version table read, which
 * decides between re-running creation and stepping through per-version upgrades. All SQL runs
 * through ExecuteSQLiteCmd, which hands back a SQLite error instead of throwing, so each caller
 * decides whether to continue, withhold the version row, or roll back. Errors inside creation and
 * upgrade are logged, while errors while reading the version reach the caller of TryUpgradeDB.
 */
using System;
using System.Linq;
using System.Text;
using Logger;
using Tools;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace ClientUtils
{
    public class OfflineAppDbUpgrade
    {      
        /// <summary>
        /// Schema version this code builds. createNewDb writes it into the Version table directly,
        /// so a freshly created file never goes through upgrade steps, while upgradeDatabaseStruct
        /// climbs an older file one step at a time until it reaches this number.
        /// </summary>
        private const long DB_VERSION_CODE = 1;

        public OfflineAppDbUpgrade()
        {
        }       

        /// <summary>
        /// 升级数据库
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="password"></param>
        public void TryUpgradeDB(string dbPath,string password = null )
        {
            // The file check picks the path before any connection is opened. Each path opens its
            // own connection, and the using block disposes it when the work is done.
            SQLiteDBHelper dbManager = new SQLiteDBHelper(dbPath, password);            
            if (File.Exists(dbPath))
            {
                // An existing file is not rebuilt; it is only brought forward from the version it
                // records.
                using (SQLiteConnection conn = dbManager.CreateSQLiteConnection())
                {
                    conn.Open();
                    checkDatabaseStruct(conn);
                }
            }
            else
            {
                using (SQLiteConnection conn = dbManager.CreateSQLiteConnection())
                {
                    conn.Open();                   
                    createNewDb(conn);
                } 
            }
           
            
        }

        /// <summary>
        /// Every statement uses IF NOT EXISTS, so running this against a partly built file adds
        /// only the missing tables. Errors from ExecuteSQLiteCmd are returned, not thrown. A failed
        /// table does not stop the remaining ones from being created, but the version is then not recorded.
        /// </summary>
        private void createNewDb(SQLiteConnection conn)
        {
            try
            {               
                bool bAllCreated = true;
                StringBuilder strCreateAppTableSql = new StringBuilder();
                strCreateAppTableSql.Append("CREATE TABLE IF NOT EXISTS [App](");
                strCreateAppTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreateAppTableSql.Append("[AppId] int NOT NULL,");
                strCreateAppTableSql.Append("[ModelId] int NOT NULL,");
                strCreateAppTableSql.Append("[TemplateId] int,");
                strCreateAppTableSql.Append("[AppName] ntext,");
                strCreateAppTableSql.Append("[MD5] ntext,");
                strCreateAppTableSql.Append("[AppSize] ntext,");
                strCreateAppTableSql.Append("[AppLocalPath] ntext,");
                strCreateAppTableSql.Append("[AppVersion] ntext,");
                strCreateAppTableSql.Append("[AppMatch] int,");
                strCreateAppTableSql.Append("[AppRate] ntext,");
                strCreateAppTableSql.Append("[PackageName] ntext");
                strCreateAppTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreateAppTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreatAppTemplateTableSql = new StringBuilder();
                strCreatAppTemplateTableSql.Append("CREATE TABLE IF NOT EXISTS [AppTemplate](");
                strCreatAppTemplateTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreatAppTemplateTableSql.Append("[TemplateId] int NOT NULL,");
                strCreatAppTemplateTableSql.Append("[IsAppleDown] ntext,");
                strCreatAppTemplateTableSql.Append("[AppTemplateType] ntext,");
                strCreatAppTemplateTableSql.Append("[TreePath] ntext,");
                strCreatAppTemplateTableSql.Append("[AppName] ntext,");
                strCreatAppTemplateTableSql.Append("[AppIcon] ntext,");
                strCreatAppTemplateTableSql.Append("[AppDesc] ntext,");
                strCreatAppTemplateTableSql.Append("[AppDlTime] integer,");
                strCreatAppTemplateTableSql.Append("[AppStateDate] integer,");
                strCreatAppTemplateTableSql.Append("[AppFileSize] ntext,");
                strCreatAppTemplateTableSql.Append("[AppRpLevel] ntext,");
                strCreatAppTemplateTableSql.Append("[CateId] ntext,");
                strCreatAppTemplateTableSql.Append("[InterfereSeat] int,");
                strCreatAppTemplateTableSql.Append("[ExcellentSeat] int");
                strCreatAppTemplateTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatAppTemplateTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreatePackRecommendAppTableSql = new StringBuilder();
                strCreatePackRecommendAppTableSql.Append("CREATE TABLE IF NOT EXISTS [recPackApp](");
                strCreatePackRecommendAppTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreatePackRecommendAppTableSql.Append("[CateId] ntext,");
                strCreatePackRecommendAppTableSql.Append("[PackId] int,");
                strCreatePackRecommendAppTableSql.Append("[name] ntext,");
                strCreatePackRecommendAppTableSql.Append("[dlTime] integer,");
                strCreatePackRecommendAppTableSql.Append("[capacity] ntext,");
                strCreatePackRecommendAppTableSql.Append("[date] ntext");                
                strCreatePackRecommendAppTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatePackRecommendAppTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreatePackRecommendIOSAppTableSql = new StringBuilder();
                strCreatePackRecommendIOSAppTableSql.Append("CREATE TABLE IF NOT EXISTS [recPackIOSApp](");
                strCreatePackRecommendIOSAppTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreatePackRecommendIOSAppTableSql.Append("[CateId] ntext,");
                strCreatePackRecommendIOSAppTableSql.Append("[PackId] int,");
                strCreatePackRecommendIOSAppTableSql.Append("[name] ntext,");
                strCreatePackRecommendIOSAppTableSql.Append("[dlTime] integer,");
                strCreatePackRecommendIOSAppTableSql.Append("[capacity] ntext,");
                strCreatePackRecommendIOSAppTableSql.Append("[date] ntext");
                strCreatePackRecommendIOSAppTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatePackRecommendIOSAppTableSql.ToString()) != null) bAllCreated = false;


                StringBuilder strCreatePackRecommendAppTemplateTableSql = new StringBuilder();
                strCreatePackRecommendAppTemplateTableSql.Append("CREATE TABLE IF NOT EXISTS [recPackAppTemplate](");
                strCreatePackRecommendAppTemplateTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreatePackRecommendAppTemplateTableSql.Append("[PackId] int,");
                strCreatePackRecommendAppTemplateTableSql.Append("[templateId] int,");
                strCreatePackRecommendAppTemplateTableSql.Append("[seat] int,");
                strCreatePackRecommendAppTemplateTableSql.Append("[show] ntext");
                strCreatePackRecommendAppTemplateTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatePackRecommendAppTemplateTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreatePackRecommendAppIOSTemplateTableSql = new StringBuilder();
                strCreatePackRecommendAppIOSTemplateTableSql.Append("CREATE TABLE IF NOT EXISTS [recPackAppIOSTemplate](");
                strCreatePackRecommendAppIOSTemplateTableSql.Append("[ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL,");
                strCreatePackRecommendAppIOSTemplateTableSql.Append("[PackId] int,");
                strCreatePackRecommendAppIOSTemplateTableSql.Append("[templateId] int,");
                strCreatePackRecommendAppIOSTemplateTableSql.Append("[seat] int,");
                strCreatePackRecommendAppIOSTemplateTableSql.Append("[show] ntext");
                strCreatePackRecommendAppIOSTemplateTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatePackRecommendAppIOSTemplateTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreateUserExtInfoTableSql = new StringBuilder();
                strCreateUserExtInfoTableSql.Append("CREATE TABLE IF NOT EXISTS [UserExtInfo](");
                strCreateUserExtInfoTableSql.Append("ID Integer primary key AUTOINCREMENT not NULL,");
                strCreateUserExtInfoTableSql.Append("Account ntext,");
                strCreateUserExtInfoTableSql.Append("TemplateId int not null,");
                strCreateUserExtInfoTableSql.Append("InterfereSeat int,");
                strCreateUserExtInfoTableSql.Append("ExcellentSeat int");
                strCreateUserExtInfoTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreateUserExtInfoTableSql.ToString()) != null) bAllCreated = false;

                StringBuilder strCreateWaitForDeleteAppTableSql = new StringBuilder();
                strCreateWaitForDeleteAppTableSql.Append("CREATE TABLE IF NOT EXISTS [WaitForDeleteApp](");
                strCreateWaitForDeleteAppTableSql.Append("AppId integer,");
                strCreateWaitForDeleteAppTableSql.Append("AppLocalPath ntext");
                strCreateWaitForDeleteAppTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreateWaitForDeleteAppTableSql.ToString()) != null) bAllCreated = false;

                // The same PackExtInfo definition appears in upgradeDatabase0To1. The two must
                // match, or a file created new and a file upgraded from version 0 would end up
                // with different columns.
                StringBuilder strCreatePackExtInfoTableSql = new StringBuilder();
                strCreatePackExtInfoTableSql.Append("CREATE TABLE IF NOT EXISTS [PackExtInfo](");
                strCreatePackExtInfoTableSql.Append("[PackId] int NOT NULL,");
                strCreatePackExtInfoTableSql.Append("[Category] ntext,");
                strCreatePackExtInfoTableSql.Append("[Pos] int,");
                strCreatePackExtInfoTableSql.Append("[ModelId] ntext,");
                strCreatePackExtInfoTableSql.Append("[UpdateTime] ntext");
                strCreatePackExtInfoTableSql.Append(")");
                if (ExecuteSQLiteCmd(conn, strCreatePackExtInfoTableSql.ToString()) != null) bAllCreated = false;

                // Its result is not counted in bAllCreated. If it fails, the insert below fails
                // too, and the absent table makes checkDatabaseStruct treat the file as version 0
                // on the next run, which then runs upgradeDatabase0To1.
                ExecuteSQLiteCmd(conn, "CREATE TABLE IF NOT EXISTS [Version] (version interger NOT NULL)");
                // When some table failed, the Version table stays empty; on the next run
                // checkDatabaseStruct reads that as an unfinished build and calls createNewDb
                // again, whose IF NOT EXISTS statements retry only what is missing.
                if (bAllCreated) ExecuteSQLiteCmd(conn, "INSERT INTO [Version] (version) VALUES (" + DB_VERSION_CODE + ")");
                else Logger.Logger.GetLogger(this).Error("创建App数据库表失败，未记录版本号");

            }
            catch (Exception ex)
            {
                // Reached only for exceptions other than SQLite errors, since ExecuteSQLiteCmd
                // returns those instead of throwing. No transaction is used here, so tables
                // created before the exception stay in the file.
                Logger.Logger.GetLogger(this).Error("创建App数据库异常", ex);
            }
        }

        /// <summary>
        /// 数据库升级
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="versionCode"></param>
        /// <returns></returns>
        private bool upgradeDatabaseStruct(SQLiteConnection conn, long versionCode)
        {
            // Each pass runs the step that moves the schema from lCurVersionCode to the next
            // number. Trace with DB_VERSION_CODE 1: an input of 0 runs upgradeDatabase0To1, the
            // counter becomes 1, the loop ends and true is returned. A failed step logs and stops
            // with the counter still at the failed version, so the result is false. An input of 1
            // skips the loop and returns true; an input above 1 also skips it but returns false.
            long lCurVersionCode = versionCode;
            try
            {
                //升级数据库
                while (lCurVersionCode < DB_VERSION_CODE)
                {
                    bool bSuccess = false;
                    // A new schema version needs a case here for the step from the previous number
                    // along with a larger DB_VERSION_CODE; a version with no working case leaves
                    // bSuccess false and stops the loop.
                    switch (lCurVersionCode)
                    {
                        case 0:
                            bSuccess = upgradeDatabase0To1(conn);
                            break;
                        case 1:
                            break;
                        default:
                            break;
                    }

                    if (!bSuccess)
                    {
                        Logger.Logger.GetLogger(this).Error("离线数据库升级不成功，当前VersionCode=" + lCurVersionCode);
                        break;
                    }

                    ++lCurVersionCode;
                }
                return lCurVersionCode == DB_VERSION_CODE;
            }
            catch (Exception ex)
            {
                // Exceptions other than SQLite errors thrown by a step end up here, after the
                // step's using block has disposed its transaction.
                Logger.Logger.GetLogger(this).Error("离线数据库升级异常，当前VersionCode=" + lCurVersionCode, ex);
                return false;
            }
        }

        /// <summary>
        /// Moves a file with no Version table, treated as version 0, to version 1 by adding
        /// PackExtInfo and the Version table and inserting 1. The statements run inside one
        /// transaction; any SQLite error is logged, rolls the transaction back and returns false.
        /// Other tables are not touched by this step.
        /// </summary>
        private bool upgradeDatabase0To1(SQLiteConnection conn)
        {
            SQLiteException otherError = null;            
            using (SQLiteTransaction transation = conn.BeginTransaction())
            {
                StringBuilder strCreatePackExtInfoTableSql = new StringBuilder();
                strCreatePackExtInfoTableSql.Append("CREATE TABLE IF NOT EXISTS [PackExtInfo](");
                strCreatePackExtInfoTableSql.Append("[PackId] int NOT NULL,");
                strCreatePackExtInfoTableSql.Append("[Category] ntext,");
                strCreatePackExtInfoTableSql.Append("[Pos] int,");
                strCreatePackExtInfoTableSql.Append("[ModelId] ntext,");
                strCreatePackExtInfoTableSql.Append("[UpdateTime] ntext");
                strCreatePackExtInfoTableSql.Append(")");
                otherError = ExecuteSQLiteCmd(conn, strCreatePackExtInfoTableSql.ToString());
                if (otherError != null)
                {
                    Logger.Logger.GetLogger(this).Error("离线库中，创建PackExtInfo表异常", otherError);
                    transation.Rollback(); return false;
                }

                otherError = ExecuteSQLiteCmd(conn, "CREATE TABLE IF NOT EXISTS [Version] (version interger NOT NULL)");
                if (otherError != null)
                {
                    Logger.Logger.GetLogger(this).Error("离线库中，创建Version表异常", otherError);
                    transation.Rollback(); return false;
                }
                // The literal 1 is the version this step produces, not DB_VERSION_CODE, so it
                // stays correct when later steps raise that constant.
                otherError = ExecuteSQLiteCmd(conn, "INSERT INTO [Version] (version) VALUES (1)");
                if (otherError != null)
                {
                    Logger.Logger.GetLogger(this).Error("离线库中，第一次把版本号插入数据库Version表异常", otherError);
                    transation.Rollback(); return false;
                }

                transation.Commit();
                return true;   
            } 
        }

       /// <summary>
       /// 执行sql语句
       /// </summary>
       /// <param name="conn"></param>
       /// <param name="strSQL"></param>
        /// <returns></returns>
       public SQLiteException ExecuteSQLiteCmd(SQLiteConnection conn, string strSQL)
        {
            // Returns null on success and the caught SQLiteException on failure; any other
            // exception type is not caught and reaches the caller. Each statement runs as its own
            // command on the caller's already open connection.
            SQLiteException sqliteError = null;
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(strSQL, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SQLiteException ex)
            {
                sqliteError = ex;
                return sqliteError;
            }
            return sqliteError;
        }

       /// <summary>
       /// Reads the stored version and picks the next step. No Version table means version 0 and a
       /// 0-to-1 upgrade; an empty Version table means another createNewDb run; otherwise the
       /// largest stored number is the current version. Exceptions from these two queries are not
       /// caught here.
       /// </summary>
       private void checkDatabaseStruct(SQLiteConnection conn)
       {
           SQLiteCommand cmd = null;
           long lCurVersionCode = 0;
           bool bHasVersionCodeTable = false;
           bool bVersionRowMissing = false;
           #region 获取数据库版本

           using (cmd = new SQLiteCommand(conn))
           {
               // sqlite_master lists the tables of the file, so one returned row is enough to know
               // the Version table exists.
               cmd.CommandText = "SELECT name FROM [sqlite_master] WHERE name='Version'";
               using (SQLiteDataReader dr = cmd.ExecuteReader())
               {
                   if (dr.Read())
                   {
                       bHasVersionCodeTable = true;
                   }
               }
           }

           if (bHasVersionCodeTable)
           {
               using (cmd = new SQLiteCommand(conn))
               {
                   // MAX is used instead of reading a single row, so when several version rows
                   // exist the highest one counts.
                   cmd.CommandText = "SELECT MAX(version) FROM [Version]";
                   using (SQLiteDataReader dr = cmd.ExecuteReader())
                   {
                       if (dr.Read())
                       {
                           // MAX over an empty [Version] table still returns one row, holding
                           // NULL. That means creation stopped before the version was recorded.
                           if (dr.IsDBNull(0)) bVersionRowMissing = true;
                           else
                               lCurVersionCode = dr.GetInt64(0);                          
                       }
                   }
               }
           }

           #endregion
           if (bVersionRowMissing)
           {
               createNewDb(conn);
               return;
           }
           upgradeDatabaseStruct(conn,lCurVersionCode);
       }

    }
}
