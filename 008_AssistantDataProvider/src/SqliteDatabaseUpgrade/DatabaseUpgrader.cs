/*
 * Brings an encrypted SQLite file to a known password and then to the newest schema version.
 * ResolveDatabasePassword tries candidate keys in order until one opens the file and passes a
 * write test, and re-keys to the first candidate when a different one worked. UpgradeDatabase
 * reads the stored version from tb_version, treating a missing table or row as version 0.
 * doDatabaseUpgrade then runs each step function from that version up to LatestVersion. Each step
 * runs in its own transaction and records its target version in tb_version, so a failed step
 * leaves the file at the last committed version.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using AssistantDataProvider;
using LOGGER = Logger.Logger;

namespace SqliteDatabaseUpgrade
{
    class DatabaseUpgrader
    {
        /// <summary>
        /// Target schema version: doDatabaseUpgrade stops once its loop counter reaches this value.
        /// A new step needs this raised together with a matching case in the switch.
        /// </summary>
        static long LatestVersion = 3;

        static string class_name = "QjYrGsS3JfFtsFxlYg4.GzTwAlGfn4B1gGQN5";

        /// <summary>
        /// Returns the password that opens the file after any re-key, or null when no candidate
        /// works. Exceptions from candidates are swallowed, so the caller only sees that null.
        /// </summary>
        public static string ResolveDatabasePassword(string sqlite_filepath)
        {
            string old_password = null;
            string connString = string.Format("Data Source={0};Version=3;", sqlite_filepath);


            // Order matters: the first entry is the password the file should end up with, and the
            // later entries are only tried as fallbacks.
            List<string> passwordList = new List<string>();

            passwordList.Add("DB_PASSWORD_CURRENT_PLACEHOLDER");
            passwordList.Add("DB_PASSWORD_LEGACY_PLACEHOLDER");


            old_password = null;

            string desire_password = passwordList[0];

            foreach (string str in passwordList)
            {
                // Any failure while opening, writing or re-keying falls into the empty catch, and
                // the loop goes on to the next candidate.
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(connString))
                    {

                        conn.SetPassword(str);
                        conn.Open();
                        using (SQLiteCommand cmd = new SQLiteCommand(conn))
                        {
                            // A candidate only counts once a statement has run against the file; a
                            // failure here throws and moves the loop on.
                            cmd.CommandText = @"create table if not exists tb_selftest (id blob value null);";
                            cmd.ExecuteNonQuery();
                        }



                        // Set before the re-key. If ChangePassword throws, this candidate stays
                        // the result unless a later candidate succeeds.
                        old_password = str;
                        // The comparison ignores case, so a candidate that differs from the first
                        // entry only in letter case is accepted without re-keying.
                        if (str.Equals(desire_password, StringComparison.OrdinalIgnoreCase) == false)
                        {
                            // Example: if only the second entry opens the file, the file is
                            // re-encrypted with the first entry and the first entry is returned.
                            conn.ChangePassword(desire_password);
                            old_password = desire_password;
                        }

                        // Stops at the first candidate that works, so the remaining fallbacks are
                        // not tried against an already re-keyed file.
                        break;
                    }
                }
                catch (Exception)
                {

                }




            }

            return old_password;
        }
        public static void UpgradeDatabase(string connString)
        {
            // When the config switch is off, the method returns before opening any connection, and
            // the file keeps whatever version it has.
            if (QueryConfig.EnableSQLiteDBUpgrade == false)
            {
                return;
            }
            using (SQLiteConnection conn = new SQLiteConnection())
            {
                conn.ConnectionString = connString;
                // Open failures, such as a connection string with the wrong password, are not
                // caught in this method and reach the caller.
                conn.Open();
                SQLiteCommand sqlite_cmd = null;
                long db_current_version = 0;
                bool db_version_exist = false;
                using (sqlite_cmd = new SQLiteCommand(conn))
                {
                    // Checks sqlite_master first, so a file without tb_version is read as version
                    // 0 instead of failing on the select below.
                    sqlite_cmd.CommandText = "select * from sqlite_master where type = 'table' and name = 'tb_version'";
                    using (SQLiteDataReader r = sqlite_cmd.ExecuteReader())
                    {
                        if (r.Read())
                        {
                            db_version_exist = true;
                        }
                    }
                }
                if (db_version_exist)
                {

                    using (sqlite_cmd = new SQLiteCommand(conn))
                    {
                        sqlite_cmd.CommandText = "select version from tb_version;";
                        using (SQLiteDataReader r = sqlite_cmd.ExecuteReader())
                        {
                            if (r.Read())
                            {

                                // Only the first row is read; an empty tb_version also leaves the
                                // version at 0.
                                db_current_version = r.GetInt64(0);

                            }
                        }
                    }
                }


                // Runs every step above the stored version; starting from version 0, that means
                // all three steps in order.
                doDatabaseUpgrade(conn, db_current_version);




            }
        }
        /// <summary>
        /// Returns true only when the loop ends exactly at LatestVersion. Example: current_ver 1
        /// runs the 1→2 and 2→3 steps and returns true. If the 1→2 step fails, the loop breaks with
        /// ver 1 and returns false, and the database stays at version 1. A stored version above
        /// LatestVersion skips the loop and also returns false. An exception thrown by a step is
        /// turned into false.
        /// </summary>
        static bool doDatabaseUpgrade(SQLiteConnection conn, long current_ver)
        {
            try
            {
                long ver = current_ver;
                for (; ver < LatestVersion; ver++)
                {
                    bool ret = false;


                    // Each case moves the schema up by exactly one version, so a file several
                    // versions behind passes through every step in between, in order.
                    switch (ver)
                    {
                        case 0: ret = doDatabaseUpgrade_0_1(conn); break;
                        case 1: ret = doDatabaseUpgrade_1_2(conn); break;
                        case 2: ret = doDatabaseUpgrade_2_3(conn); break;
                        default: break;
                    }

                    // A failed step stops the loop, so later steps never run on a schema that
                    // missed an earlier one.
                    if (ret == false)
                    {
                        LOGGER.GetLogger(class_name).Error("error doing database upgrade:" + ver.ToString());
                        break;
                    }

                }


                return ver == LatestVersion;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Creates the transaction table and then its item table, whose parentid references
        /// tb_transaction with cascading delete. Only the version update's result is checked. If
        /// tb_version is missing, that update fails and the whole step, new tables included, is
        /// rolled back.
        /// </summary>
        static bool doDatabaseUpgrade_0_1(SQLiteConnection conn)
        {

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                SQLiteException exp = null;
                SQLiteUtil.ExecuteSQLiteCmd(conn, "CREATE TABLE if not exists 'tb_transaction'\n" +
                                                       "(\n" +
                                                       "'id'          varchar(100) NOT NULL, \n" +
                                                       "'startDate'   datetime NOT NULL, \n" +
                                                       "'endDate'     datetime NULL, \n" +
                                                       "'pid'         varchar(100) NOT NULL, \n" +
                                                       "'modelid'     varchar(200) NOT NULL, \n" +
                                                       "'imei'        varchar(100) NOT NULL, \n" +
                                                       "'phoneNumber' varchar(100) NOT NULL, \n" +
                                                       "'type'        varchar(100) NOT NULL, \n" +
                                                       "'ownerName'   varchar(100) NOT NULL, \n" +
                                                       "'employeeNo'  varchar(100) NOT NULL, \n" +
                                                       "'step'        int(10)  NOT NULL, \n" +
                                                       "'drivId'      int(10) NOT NULL, \n" +
                                                       "'stock'       int(10) NOT NULL, \n" +
                                                       "PRIMARY KEY (\"id\") ON CONFLICT ABORT \n" +
                                                       ");");
                SQLiteUtil.ExecuteSQLiteCmd(conn, "CREATE TABLE if not exists 'tb_transactionitem'\n" +
                                                       "(\n" +
                                                       "'parentid'    varchar(100) NOT NULL, \n" +
                                                       "'id'          varchar(100) NOT NULL, \n" +
                                                       "'content'     text NOT NULL, \n" +
                                                       "'datetime'    datetime NOT NULL, \n" +
                                                       "'status'      int(10)  NOT NULL, \n" +
                                                       "'imagepath'   text NOT NULL, \n" +
                                                       "'manual'      int(10) NOT NULL, \n" +
                                                       "'username'    varchar(100) NOT NULL, \n" +
                                                       "'usertype'    int(10) NOT NULL, \n" +
                                                       "'parameter'   text NOT NULL, \n" +
                                                       "'script'      text NOT NULL, \n" +
                                                       "PRIMARY KEY (\"id\") ON CONFLICT ABORT, \n" +
                                                       "CONSTRAINT [fk_taskitem1] FOREIGN KEY ([parentid]) REFERENCES [tb_transaction]([id]) ON DELETE CASCADE\n" +
                                                       ");");



                // A non-null return counts as failure. Rolling back also undoes the tables created
                // earlier in this transaction, so the step takes effect all at once or not at all.
                exp = SQLiteUtil.ExecuteSQLiteCmd(conn, @"update tb_version set version=1");
                if (exp != null)
                {
                    LOGGER.GetLogger(class_name).Error("can't update data base version", exp);
                    trans.Rollback();
                    return false;
                }
                trans.Commit();
                return true;
            }
        }
        /// <summary>
        /// Adds a table with an autoincrement key and driver_id and usb_id columns, then records
        /// version 2 under the same commit and rollback rule as the 0→1 step.
        /// </summary>
        static bool doDatabaseUpgrade_1_2(SQLiteConnection conn)
        {
            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                SQLiteException exp = null;
                SQLiteUtil.ExecuteSQLiteCmd(conn, @"create table if not exists tb_android_driverinstallition_remember (id integer PRIMARY KEY AUTOINCREMENT,driver_id int,usb_id varchar(64));");

                exp = SQLiteUtil.ExecuteSQLiteCmd(conn, @"update tb_version set version=2");
                if (exp != null)
                {
                    LOGGER.GetLogger(class_name).Error("can't update data base version", exp);
                    trans.Rollback();
                    return false;
                }
                trans.Commit();
                return true;
            }
        }
        /// <summary>
        /// Adds tb_cache_driverinstall, then records version 3 under the same rollback rule.
        /// </summary>
        static bool doDatabaseUpgrade_2_3(SQLiteConnection conn)
        {
            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                SQLiteException exp = null;
                SQLiteUtil.ExecuteSQLiteCmd(conn, @"create table if not exists tb_cache_driverinstall (id integer PRIMARY KEY AUTOINCREMENT,source_full_name varchar(128), target_full_name varchar(128), app_name varchar(64), add_network int,status int,full_path varchar(255));");

                exp = SQLiteUtil.ExecuteSQLiteCmd(conn, @"update tb_version set version=3");
                if (exp != null)
                {
                    LOGGER.GetLogger(class_name).Error("can't update data base version", exp);
                    trans.Rollback();
                    return false;
                }
                trans.Commit();
                return true;
            }
        }
    }
}
