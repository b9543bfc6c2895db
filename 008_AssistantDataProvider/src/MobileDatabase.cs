/*
 * Keeps one shared handle to a SQLite database of phone models and answers lookups against its
 * mobile_model_data table. setPath must run first, because every query and the import build their
 * connection from the string it stores. import reads an encrypted line file, decrypts each line,
 * packs all rows into one multi-row INSERT, replaces the table's contents and then records the new
 * version. The query methods build SELECT text with quoted, escaped values and turn each result
 * row into a WebDataType.MobilePhone. They return null when an exception is thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;

namespace AssistantDataProvider
{
    /// <summary>
    /// 手机数据库（3.1.0）——用来存储手机数据
    /// </summary>
    public class MobileDatabase
    {
        /// <summary>
        /// Full connection string, not a bare file path; stays null until setPath is called.
        /// </summary>
        private string mDBPath;
        private static MobileDatabase mInstance = null;

        /// <summary>
        /// 获取手机机型数据相关数据库跟进器（单例）
        /// </summary>
        /// <returns></returns>
        public static MobileDatabase getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new MobileDatabase();
            }
            return mInstance;
        }

        /// <summary>
        /// 设置数据库路径
        /// </summary>
        /// <param name="path"></param>
        public void setPath(string path)
        {
            // Example: path C:\data\m.db gives "data source=C:\data\m.db;Pooling=true", which
            // turns on connection pooling for repeated opens.
            mDBPath = "data source=" + path + ";Pooling=true";
        }


        /// <summary>
        /// 获取version（机型数据库版本）
        /// </summary>
        /// <returns></returns>
        public string getVersion()
        {
            // Passes the connection string, not the file path, to SQLiteUtil.
            return AssistantDataProvider.SQLiteUtil.getVerison(mDBPath);
        }


        /// <summary>
        /// 手机数据库导入
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool import(string version, string path)
        {
            try
            {
                string InsertData = string.Empty;
                StringBuilder Values = new StringBuilder();

                using (DataFileStream reader = new DataFileStream(path))
                {
                    byte[] val = null;
                    byte[] dst = null;

                    while ((val = reader.readMyLine()) != null)
                    {
                        // A line whose decryption returns null is skipped without logging.
                        dst = DataEncipherment.getInstance().decBytesPlusBase64(val);

                        if (dst != null)
                        {
                            string strLine = Encoding.UTF8.GetString(dst);

                            // Fields are taken in file order and must match the six columns named
                            // in the INSERT below: MODEL_NAME, MODEL_ID, USB_ID, VID, HID,
                            // VENDOR_NAME.
                            string[] strArray = splitLine(strLine);

                            if (strArray != null)
                            {
                                Values.Append(" (");

                                for (int i = 0; i < strArray.Length; i++)
                                {
                                    // Example: the fields A,B'C are written as 'A','B''C', with a
                                    // comma after each one.
                                    Values.Append("'" + escapeSql(strArray[i]) + "',");
                                }

                                // Drops the comma after the last field, so the row reads "
                                // ('A','B''C'), ".
                                Values.Remove(Values.Length - 1, 1);

                                Values.Append("), ");
                            }
                            else
                            {
                                Logger.Logger.GetLogger(this).Info("file.handler:格式错误：\r\n" + strLine);
                            }
                        }
                    }
                }
                // TrimEnd strips the ", " left after the last row group, so every decrypted line
                // goes into a single INSERT statement.
                InsertData = "INSERT INTO mobile_model_data ([MODEL_NAME], [MODEL_ID], [USB_ID], [VID], [HID], [VENDOR_NAME]) VALUES" + Values.ToString().TrimEnd(' ', ',');

                // The table is created only when TableIsExist does not report 1.
                if (SQLiteUtil.TableIsExist(mDBPath, "mobile_model_data") != 1)
                {
                    string sSql1 = @"CREATE TABLE [mobile_model_data] (
rowid INTEGER PRIMARY KEY AUTOINCREMENT,
[MODEL_NAME] varchar, 
[MODEL_ID] varchar, 
[USB_ID] varchar, 
[VID] varchar, 
[HID] varchar,
[VENDOR_NAME] varchar); ";

                    SQLiteUtil.ExecuteNonQuery(mDBPath, sSql1, CommandType.Text);
                    SQLiteUtil.ExecuteNonQuery(mDBPath, InsertData, CommandType.Text);
                }
                else
                {
                    // Existing rows are deleted first, so the import replaces the whole table
                    // instead of appending to it. Both run in the one transaction ExecuteNonQuery
                    // opens, so a failed insert keeps the old rows.
                    string sSql1 = @"DELETE  FROM mobile_model_data; " + InsertData;
                    SQLiteUtil.ExecuteNonQuery(mDBPath, sSql1, CommandType.Text);
                }
                // The version is written only after the data, so a failed import leaves the old
                // version in place.
                if (SQLiteUtil.setVerison(mDBPath, version))
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Plain comma split; a field that itself contains a comma becomes two fields.
        /// </summary>
        private string[] splitLine(string str)
        {
            return str.Split(',');
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. Null is passed through.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }


        /// <summary>
        /// 通过指定字段和值，查询机型数据库
        /// </summary>
        /// <param name="column_name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool has(string column_name, string value)
        {
            DataSet ds = execQuery(column_name, value);

            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// column_name is placed into the SQL text as given; only the value is escaped and quoted.
        /// </summary>
        private DataSet execQuery(string column_name, string value)
        {
            string sql = "select * from mobile_model_data where " + column_name + " = '" + escapeSql(value) + "'";
            return SQLiteUtil.ExecuteDataSet(mDBPath, sql, CommandType.Text);
        }

        /// <summary>
        /// Exact match on the USB_ID column, with no row limit; unlike the model-name queries, it
        /// returns null on any exception.
        /// </summary>
        public WebDataType.MobilePhone[] queryByUsbId(string inUsbId)
        {
            try
            {
                DataSet ds = execQuery(WebDataType.MobilePhone.A_USB_ID, inUsbId);

                return formatToMobilePhone(ds);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("queryByUsbId发生异常:", ex);
                return null;
            }
        }

        /// <summary>
        /// Maps each column to the MobilePhone property that has the same name, using reflection.
        /// Columns without a matching property, such as rowid, are skipped. Every value is set as a
        /// string, and a DBNull value becomes an empty string.
        /// </summary>
        private static WebDataType.MobilePhone[] formatToMobilePhone(DataSet ds)
        {
            List<WebDataType.MobilePhone> list = new List<WebDataType.MobilePhone>();
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    WebDataType.MobilePhone phone = new WebDataType.MobilePhone();

                    foreach (DataColumn column in table.Columns)
                    {
                        string value = row[column].ToString();
                        PropertyInfo p = phone.GetType().GetProperty(column.ColumnName);
                        if (p != null)
                        {
                            p.SetValue(phone, value, null);
                        }
                    }
                    list.Add(phone);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Exact match on MODEL_NAME. "limit 0,1001" starts at offset 0 and returns at most 1001
        /// rows.
        /// </summary>
        public WebDataType.MobilePhone[] queryByModelName(string inModelName)
        {
            try
            {
                string sSql = @"select * from mobile_model_data where " + WebDataType.MobilePhone.A_MODEL_NAME + "  = '" + escapeSql(inModelName) + "' limit 0,1001" + ";";

                DataSet pDataSet = SQLiteUtil.ExecuteDataSet(mDBPath, sSql, CommandType.Text);

                ArrayList mobileList = new ArrayList();

                foreach (DataTable pTable in pDataSet.Tables)
                {
                    foreach (DataRow pRow in pTable.Rows)
                    {
                        WebDataType.MobilePhone mobile = new WebDataType.MobilePhone();

                        // Only the six known columns are copied; rowid and any other column fall
                        // through the switch unchanged.
                        foreach (DataColumn pColumn in pTable.Columns)
                        {
                            switch (pColumn.ColumnName)
                            {
                                case WebDataType.MobilePhone.A_MODEL_ID:
                                    mobile.MODEL_ID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_MODEL_NAME:
                                    mobile.MODEL_NAME = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_USB_ID:
                                    mobile.USB_ID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_HID:
                                    mobile.HID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_VID:
                                    mobile.VID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_VENDOR_NAME:
                                    mobile.VENDOR_NAME = pRow[pColumn].ToString();
                                    break;
                            }
                        }
                        mobileList.Add(mobile);
                    }
                }

                return (WebDataType.MobilePhone[])mobileList.ToArray(typeof(WebDataType.MobilePhone));
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("queryByModelName发生异常:", ex);
                return null;
            }
        }



        /// <summary>
        /// Substring search: the same term is matched with LIKE '%term%' against six columns, and a
        /// row counts if any one of them matches. For example, "x9" finds rows whose name, ID, USB
        /// ID, HID, VID or vendor contains x9. Any % or _ inside the term keeps its LIKE meaning.
        /// Results are capped at 1001 rows.
        /// </summary>
        public WebDataType.MobilePhone[] queryByVagueModelName(string inVagueModelName)
        {
            try
            {
                string sSql =
@"select * from mobile_model_data where " + WebDataType.MobilePhone.A_MODEL_NAME + @" like '%" + escapeSql(inVagueModelName) + @"%'
 or " + WebDataType.MobilePhone.A_MODEL_ID + @" like '%" + escapeSql(inVagueModelName) + @"%'
 or " + WebDataType.MobilePhone.A_USB_ID + @" like '%" + escapeSql(inVagueModelName) + @"%'
 or " + WebDataType.MobilePhone.A_HID + @" like '%" + escapeSql(inVagueModelName) + @"%'
 or " + WebDataType.MobilePhone.A_VID + @" like '%" + escapeSql(inVagueModelName) + @"%'
 or " + WebDataType.MobilePhone.A_VENDOR_NAME + @" like '%" + escapeSql(inVagueModelName) + @"%'
 limit 0,1001;";

                DataSet pDataSet = SQLiteUtil.ExecuteDataSet(mDBPath, sSql, CommandType.Text);

                ArrayList mobileList = new ArrayList();

                foreach (DataTable pTable in pDataSet.Tables)
                {
                    foreach (DataRow pRow in pTable.Rows)
                    {
                        WebDataType.MobilePhone mobile = new WebDataType.MobilePhone();

                        foreach (DataColumn pColumn in pTable.Columns)
                        {
                            switch (pColumn.ColumnName)
                            {
                                case WebDataType.MobilePhone.A_MODEL_ID:
                                    mobile.MODEL_ID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_MODEL_NAME:
                                    mobile.MODEL_NAME = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_USB_ID:
                                    mobile.USB_ID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_HID:
                                    mobile.HID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_VID:
                                    mobile.VID = pRow[pColumn].ToString();
                                    break;
                                case WebDataType.MobilePhone.A_VENDOR_NAME:
                                    mobile.VENDOR_NAME = pRow[pColumn].ToString();
                                    break;
                            }
                        }
                        mobileList.Add(mobile);
                    }
                }

                return (WebDataType.MobilePhone[])mobileList.ToArray(typeof(WebDataType.MobilePhone));
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("queryByVagueModelName发生异常:", ex);
                return null;
            }
        }


        /// <summary>
        /// Reads the single count(*) cell and converts it to int. There is no try/catch, so a
        /// missing table or an unset path throws to the caller instead of returning a fallback.
        /// </summary>
        public int getMobileModelCount()
        {
            string sSql = "select count(*) from mobile_model_data";

            DataSet ds = SQLiteUtil.ExecuteDataSet(mDBPath, sSql, CommandType.Text);

            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

    }
}
