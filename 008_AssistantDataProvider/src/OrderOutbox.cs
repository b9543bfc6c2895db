/*
 * Keeps orders and flow records in a local SQLite database, mirrored in memory in a typed
 * LocalDataSet, and hands unsent orders out one at a time for upload. GetInstance returns the
 * single instance, and Init must succeed before any other member touches the tables: it opens or
 * copies the database file, purges old rows, fills the Order and MM_GIVE_FLOW tables and sets up
 * the send cursors. Add writes a new order row through the adapter. GetNext hands out incomplete,
 * checksum-valid rows: first those added since Init, then those in a snapshot taken at Init. It
 * records each handed-out ID in sendOrders until CompleteOrder stamps a completion date or
 * IncompleteOrder releases it. Most order methods share one reader-writer lock, the per-user IMEI
 * cache is locked on its own dictionary, and flow records use three separate lockers.
 */
using Newtonsoft.Json;
using Logger;
using Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Linq;
using CLogger = Logger.Logger;

namespace AssistantDataProvider
{
    /// <summary>
    /// The constructor is private, so GetInstance is the only way to get an instance; the table
    /// fields below stay null until Init succeeds.
    /// </summary>
    public class OrderOutbox
    {
        /// <summary>
        /// Lazily created single instance; op is the monitor used only while creating it.
        /// </summary>
        private static OrderOutbox instance = null;
        private static object op = new Object();

        /// <summary>
        /// Set by Init only after the database file loads. It is null before that, so getDataSet
        /// and every method that touches a table depend on a successful Init first.
        /// </summary>
        LocalDataSet dataSet;
        LocalDataSet.OrderDataTable orderTable;
        LocalDataSetTableAdapters.OrderTableAdapter orderAdapter;
        LocalDataSet.MM_GIVE_FLOWDataTable mxFowRecordsTable;

        LocalDataSetTableAdapters.MM_GIVE_FLOWTableAdapter mxFowRecordsAdapter;

        /// <summary>
        /// Maps the user ID concatenated with the sub-user ID to the distinct IMEIs seen for that
        /// key. Add and the first GetOrderCountTodayByUser call per key fill it, and it is guarded
        /// by locking the dictionary itself rather than myLocker.
        /// </summary>
        IDictionary<string, IList<string>> OrderCountDict;

        /// <summary>
        /// Guards orderTable, both send cursors, orderedOrders and sendOrders. All order methods
        /// except clear take it, as a write lock whenever they change rows, cursors or sendOrders.
        /// </summary>
        ReaderWriterObjectLocker myLocker;

        /// <summary>
        /// True until Init succeeds once; later Init calls see false and return true without
        /// reloading. A failed Init leaves it true, so Init can be retried.
        /// </summary>
        bool isInitRWLOcker = true;

        /// <summary>
        /// Snapshot taken by Init of the loaded rows that match a fixed filter; getLastOrder walks
        /// it with nextOrderIndex, wrapping to 0 at the end.
        /// </summary>
        DataRow[] orderedOrders;
        int nextOrderIndex;

        /// <summary>
        /// Cursor pair for getOrder over orderTable.Rows. Both start at the row count at Init, so
        /// getOrder only sees rows appended after Init. invalidOrderIndex marks where a rescan
        /// restarts, and invalidOrderLastIndex is the next row to examine.
        /// </summary>
        int invalidOrderIndex;
        int invalidOrderLastIndex;

        /// <summary>
        /// Set by getLastOrder once a pass over the snapshot finds no pending order. After that
        /// GetNext stops calling getLastOrder, and nothing in this class sets it back to false.
        /// </summary>
        bool bRecordedSendOrder = false;
        /// <summary>
        /// IDs handed out by GetNext and not yet released by IncompleteOrder; getOrder and
        /// getLastOrder both skip them. CompleteOrder does not remove an ID from this list.
        /// </summary>
        List<long> sendOrders;

        /// <summary>
        /// Flow records already read from the table but not yet returned by GetNextMMFlowRecord.
        /// max_local_id is the highest ID loaded so far; it starts at -1 and goes into each refill
        /// query.
        /// </summary>
        List<LocalMMFlowRecord> localMXFlowRecord;
        long max_local_id = -1;

        /// <summary>
        /// GetNextMMFlowRecord takes localMXFlowRecordLocker before localMXFlowRecordTableLocker.
        /// AddMMFlowRecord takes the table locker before localMXFlowRecordMdbLocker when it
        /// persists a row. New code should keep the same order so that two threads never wait on
        /// each other.
        /// </summary>
        ReaderWriterObjectLocker localMXFlowRecordLocker;
        ReaderWriterObjectLocker localMXFlowRecordTableLocker;
        ReaderWriterObjectLocker localMXFlowRecordMdbLocker;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OrderOutbox GetInstance()
        {
            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from each creating one.
            if (instance == null)
            {
                lock (op)
                {
                    if (instance == null)
                    {
                        instance = new OrderOutbox();
                    }
                }
            }
            return instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocalDataSet getDataSet()
        {
            return dataSet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private OrderOutbox()
        {
            OrderCountDict = new Dictionary<string, IList<string>>();
            myLocker = new ReaderWriterObjectLocker();
            sendOrders = new List<long>();

            localMXFlowRecordLocker = new ReaderWriterObjectLocker();
            localMXFlowRecordTableLocker = new ReaderWriterObjectLocker();
            localMXFlowRecordMdbLocker = new ReaderWriterObjectLocker();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Init(string orderDatabaseDirPath)
        {
            using (myLocker.WriteLock())
            {
                if (!isInitRWLOcker)
                {
                    return true;
                }
                try
                {
                    //加载数据库文件
                    if (loadDataBaseFile(orderDatabaseDirPath))
                    {
                        // The data set and adapters are created only after loadDataBaseFile has
                        // written the connection string into the application settings.
                        this.dataSet = new LocalDataSet();

                        this.orderTable = dataSet.Order;
                        this.orderAdapter = new LocalDataSetTableAdapters.OrderTableAdapter();
                        this.orderAdapter.Fill(orderTable);

                        this.mxFowRecordsTable = dataSet.MM_GIVE_FLOW;
                        mxFowRecordsAdapter = new LocalDataSetTableAdapters.MM_GIVE_FLOWTableAdapter();
                        this.mxFowRecordsAdapter.Fill(mxFowRecordsTable);

                        // Hands the flow table and the persist callback to LocalMMFlowRecord, so
                        // flow rows can be saved through batchMXFlowRecordAdapterUpdate.
                        LocalMMFlowRecord.Bind(mxFowRecordsTable, batchMXFlowRecordAdapterUpdate);

                        isInitRWLOcker = false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Any exception while filling leaves isInitRWLOcker true, so a later Init call
                    // starts over from the file.
                    CLogger.GetLogger(this).Error(StringLibrary_7070.logInfo_2dfd040c3026efdfc90fb82e7183acdd, e);
                    return false;
                }
                // The cursors are set from the freshly filled table: getOrder starts past every
                // loaded row, and getLastOrder gets its snapshot of the loaded rows.
                initSendedOrderCount();
                initSendedOrders();
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean loadDataBaseFile(string orderDatabasePath)
        {
            Boolean isSuccess = false;
            try
            {
                string dataSourceName = StringLibrary_7070.connectionStrings_83408c013741ea0e3cf18ebadbece090;
                string tmpDataBasePath = Path.Combine(orderDatabasePath, dataSourceName);
                // The directory is created on first run. The template database beside the
                // executable is copied in only when no file exists yet, so an existing database is
                // never overwritten.
                if (!Directory.Exists(orderDatabasePath))
                {
                    Directory.CreateDirectory(orderDatabasePath);
                }
                if (!File.Exists(tmpDataBasePath))
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataSourceName), tmpDataBasePath);
                }
                // The password comes from LocalDBLibrary for this file path. The connection string
                // turns on pooling, does not fail on a missing file, and stores dates as ticks.
                string password = LocalDBLibrary.GetPassword(tmpDataBasePath);
                string newSourceConnectString = "Data Source=" + tmpDataBasePath + ";Pooling=true;FailIfMissing=false;Password=" + password + ";DateTimeFormat=Ticks";
                // Stored under AssistantDataProviderConnectionString before Init creates any table
                // adapter.
                Properties.Settings.Default["AssistantDataProviderConnectionString"] = newSourceConnectString;
                LocalDBLibrary.Initialize(newSourceConnectString);

                //清除历史记录
                deleteOrderForExces180Days(newSourceConnectString);
                // Both purges run before Init fills the tables, so purged rows never reach memory.
                // A failed purge is only logged and does not make loading fail.
                deleteLocalMMRecordForExces180Days(newSourceConnectString);
                isSuccess = true;
            }
            catch (Exception e)
            {
                CLogger.GetLogger(this).Error(StringLibrary_7070.logInfo_854abfd74775c8a85d142392fe21f430, e);
                isSuccess = false;
            }
            return isSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteOrderForExces180Days(string connectString)
        {
            DateTime dt = DateTime.Now - new TimeSpan(90, 0, 0, 0);
            string deleteSql = String.Format(StringLibrary_7070.sql_to183cf96ce97e52528b8b33b65e47eb2, dt.ToString(StringLibrary_7070.format_5d84689c2fcc59398e59a7c00db6bc8f));
            SQLiteException e = SQLiteUtil.ExecuteSQLiteCmd(connectString, deleteSql);
            if (e != null)
            {
                CLogger.GetLogger(this).Error(StringLibrary_7070.logInfo_63cc22226fd1186edc6c5995b8b97e8c, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteLocalMMRecordForExces180Days(string connectString)
        {
            DateTime dt = DateTime.Now - new TimeSpan(90, 0, 0, 0);
            string deleteSql = String.Format(StringLibrary_7070.sql_9ee115490c69e515c959cb29ea0a1170, StringLibrary_7070.date_time_4fa202e5b260c8bac3c9ec438f6d2688, dt.ToString(StringLibrary_7070.format_8aee5e6776b51fecfb2f0aad54ec4fd9));
            SQLiteException e = SQLiteUtil.ExecuteSQLiteCmd(connectString, deleteSql);
            if (e != null)
            {
                CLogger.GetLogger(this).Error(StringLibrary_7070.logInfo_628661b9cdf12a52efc61eb45f4eb28f, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initSendedOrderCount()
        {
            invalidOrderIndex = orderTable.Rows.Count;
            invalidOrderLastIndex = invalidOrderIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initSendedOrders()
        {
            orderedOrders = orderTable.Select(StringLibrary_7070.filter_76a7f97d6402ca95b1ad2a26bbb761a6);
            nextOrderIndex = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(LocalOrder localOrder)
        {
            string key;
            IList<string> v;
            LocalDataSet.OrderRow newRow;
            using (myLocker.WriteLock())
            {
                newRow = orderTable.NewOrderRow();
                newRow.CLIENT_TYPE = localOrder.CLIENT_TYPE;
                newRow.COMMIT_LOCAL_DATE = localOrder.COMMIT_LOCAL_DATE;
                newRow.IS_COMMIT_LOCAL_DATE_ERROR = localOrder.IS_COMMIT_LOCAL_DATE_ERROR;
                newRow.CREATE_LOCAL_DATE = localOrder.CREATE_LOCAL_DATE;
                newRow.IS_CREATE_LOCAL_DATE_ERROR = localOrder.IS_CREATE_LOCAL_DATE_ERROR;
                newRow.CURR_SYSTEM_VERSION = localOrder.CURR_SYSTEM_VERSION;
                newRow.CUST_NAME = localOrder.CUST_NAME;
                newRow.CUST_NO = localOrder.CUST_NO;
                newRow.DOWNLOAD_APPRPS = localOrder.DOWNLOAD_APPRPS;
                newRow.DOWNLOAD_APPS = localOrder.DOWNLOAD_APPS;
                newRow.FAIL_APPS = localOrder.FAIL_APPS;
                newRow.IMEI = localOrder.IMEI;
                newRow.IMSI = localOrder.IMSI;
                newRow.INST_APP_SUCC_SIZE = localOrder.INST_APP_SUCC_SIZE;
                newRow.INST_APP_SUCC_TIME = localOrder.INST_APP_SUCC_TIME;
                newRow.IS_MONTH_CYCLE = localOrder.IS_MONTH_CYCLE;
                newRow.LEV_CHANNEL_ID = localOrder.LEV_CHANNEL_ID;
                newRow.MOBILE_CONN_TIME = localOrder.MOBILE_CONN_TIME;
                newRow.MOBILE_INST_ID = localOrder.MOBILE_INST_ID;
                newRow.MOBILE_MAC_ADDR = localOrder.MOBILE_MAC_ADDR;
                newRow.MOBILE_NUM = localOrder.MOBILE_NUM;
                newRow.MODEL_ID = localOrder.MODEL_ID;
                newRow.OPER_USER_ID = localOrder.OPER_USER_ID;
                newRow.OPER_USER_NAME = localOrder.OPER_USER_NAME;
                newRow.PAY_METHOD = localOrder.PAY_METHOD;
                // PAY_NO holds MOBILE_CID, and convertFromRowToLocalOrder maps it back the same
                // way, so both places must change together.
                newRow.PAY_NO = localOrder.MOBILE_CID;
                newRow.PAY_RATE = localOrder.PAY_RATE;
                newRow.REAL_DL_APP_SIZE = localOrder.REAL_DL_APP_SIZE;
                newRow.REAL_DL_APP_TIME = localOrder.REAL_DL_APP_TIME;
                newRow.REMARK = localOrder.REMARK;
                newRow.REPEAT_APPS = localOrder.REPEAT_APPS;
                newRow.RUN_OPER_SYSTEM = localOrder.RUN_OPER_SYSTEM;
                newRow.SERVICE_ID = localOrder.SERVICE_ID;
                newRow.SUB_OPER_USER_ID = localOrder.SUB_OPER_USER_ID;
                newRow.SUCCEE_APPS = localOrder.SUCCEE_APPS;
                newRow.MOBILE_BRAND = localOrder.MOBILE_BRAND;
                newRow.MOBILE_TYPE = localOrder.MOBILE_TYPE;
                newRow.MOBILE_MODEL_NAME = localOrder.MOBILE_MODEL_NAME;
                newRow.MOBILE_VENDOR_NAME = localOrder.MOBILE_VENDOR_NAME;
                newRow.MOBILE_HARDWARE_ID = localOrder.MOBILE_HARDWARE_ID;

                //简化流程, 信用余额支付业务保存工单编码
                if (localOrder.MODEL_ID.Equals(StringLibrary_7070.model_id_ework_210a2ba2dd83d6501cfe63604b7b9121))
                {
                    // Such rows get a completion date at once, so getOrder and getLastOrder never
                    // hand them out.
                    newRow.WORK_ORDER_ID = StringLibrary_7070.work_order_id_ewo_e30549497b6e61abb6dc024cadb4e2d4;
                    newRow.COMPLETE_DATE = DateTime.Now;
                }

                // The checksum covers IMEI, CREATE_LOCAL_DATE and SUCCEE_APPS, so it must be
                // computed after those fields are set. If all three are empty it is null,
                // checksumIsEqual later rejects the row, and the order is never handed out.
                newRow.CHECKSUM = this.calculateChecksum(newRow);
                // A missing OrderExtend is stored as an empty string, which
                // convertFromRowToLocalOrder skips when reading back.
                newRow.EXTEND = localOrder.OrderExtend != null ? JsonConvert.SerializeObject(localOrder.OrderExtend) : "";
                orderTable.AddOrderRow(newRow);

                // The write result is ignored; the row stays in the in-memory table whether or not
                // the database update succeeded.
                this.batchOrderAdapterUpdate(newRow);
                // The ID is read after the adapter update, and that value is what the caller
                // receives on localOrder.
                localOrder.ID = newRow.ID;
            }
            // The cache key is the two IDs concatenated. An IMEI is added only if not already
            // present, so each list holds distinct devices.
            key = localOrder.OPER_USER_ID + localOrder.SUB_OPER_USER_ID;
            lock (OrderCountDict)
            {
                if (!OrderCountDict.TryGetValue(key, out v))
                {
                    v = new List<string>();
                    OrderCountDict[key] = v;
                }
                if (!v.Contains(localOrder.IMEI))
                {
                    v.Add(localOrder.IMEI);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetWorkOrderId(long id, string workOrderId)
        {
            using (myLocker.WriteLock())
            {
                LocalDataSet.OrderRow row = orderTable.FindByID(id);
                if (row == null)
                {
                    return false;
                }
                row.WORK_ORDER_ID = workOrderId;
                if (!batchOrderAdapterUpdate(row))
                {
                    CLogger.GetLogger(this).Debug(StringLibrary_7070.info_d9bedccc07a8f4a1f245eda60b13886d);
                }
                return true;
            }
        }

        /// <summary>
        /// 完成指定ID的工单
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean CompleteOrder(long id)
        {
            using (myLocker.WriteLock())
            {
                LocalDataSet.OrderRow row = orderTable.FindByID(id);
                if (row == null)
                {
                    return false;
                }
                // Setting COMPLETE_DATE makes getOrder, getLastOrder and FetchOffineOrderByUser
                // skip the row from now on; the ID itself stays in sendOrders.
                row.COMPLETE_DATE = DateTime.Now;

                // As in SetWorkOrderId, a failed write is only logged, the method still returns
                // true, and the in-memory row stays completed.
                if (!batchOrderAdapterUpdate(row))
                {
                    CLogger.GetLogger(this).Debug(StringLibrary_7070.info_72f3c90698ed1f323b822c20b85cc287);
                }
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncompleteOrder(long id)
        {
            using (myLocker.WriteLock())
            {
                sendOrders.Remove(id);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean GetNext(out LocalOrder result)
        {
            result = null;
            using (myLocker.WriteLock())
            {
                result = getOrder();
                if (result != null)
                {
                    sendOrders.Add(result.ID);
                    return true;
                }
                else if (!bRecordedSendOrder)
                {
                    result = getLastOrder();
                    if (result != null)
                    {
                        sendOrders.Add(result.ID);
                        return true;
                    }
                }
            }

            return false;
        }

        #region 获取历史记录流水
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetNextMMFlowRecord(out LocalMMFlowRecord record)
        {
            using (localMXFlowRecordLocker.WriteLock())
            {
                if ((localMXFlowRecord == null || localMXFlowRecord.Count == 0))
                {
                    DataRow[] rows;
                    // The table locker is held only for the Select, so AddMMFlowRecord is not
                    // blocked while records are built.
                    using (localMXFlowRecordTableLocker.WriteLock())
                    {
                        rows = mxFowRecordsTable.Select(String.Format(StringLibrary_7070.format_91a4078491c092fcfb31d61ea9314cc3, StringLibrary_7070.MARK_STATE_fb866c5c9a1db3ea231b4c3b3f142041, max_local_id), StringLibrary_7070.ID_7f42e11b721435bb8bbbbfef34cdcf85);
                    }

                    if (rows.Length > 0)
                    {
                        localMXFlowRecord = rows.Select(row => LocalMMFlowRecord.Build(row)).ToList();
                        // Becomes the largest ID in this batch and feeds the next refill query; an
                        // empty result leaves it and the buffer unchanged.
                        max_local_id = localMXFlowRecord.Select(item => item.ID).Max();
                        record = localMXFlowRecord[0];
                        localMXFlowRecord.RemoveAt(0);
                        return true;
                    }
                    else
                    {
                        record = null;
                        return false;
                    }
                }
                else
                {
                    record = localMXFlowRecord[0];
                    localMXFlowRecord.RemoveAt(0);
                    return true;
                }
            }
        }

        /// <summary>
        /// Adds one flow record built from fixed library values and the current time, through the
        /// same path that other callers of AddMMFlowRecord use.
        /// </summary>
        public void TestAddMMFlowRecord()
        {
            AddMMFlowRecord(new LocalMMFlowRecord
            {
                OPER_USER_ID = StringLibrary_7070.OPER_USER_ID_3fb7445156ff1165f8706fa9d779585b,
                PHONE_NUM = StringLibrary_7070.PHONE_NUM_507214370accf96019c0ec8db55eb0cc,
                IMEI = StringLibrary_7070.IMEI_6b65e51882985e84f2f6387b39b2ef40,
                PACKAGE_COMMAND = StringLibrary_7070.PACKAGE_COMMAND_9ea02a4076ea66f2c7ebfe7337228b26,
                PACKAGE_COMMAND_NAME = StringLibrary_7070.PACKAGE_COMMAND_NAME_ed1f33ccc9a5f3873890eec85e7284f0,
                CLIENT_DEAL_DATE = DateTime.Now,
                CLIENT_VERSION = StringLibrary_7070.CLIENT_VERSION_af8baacdc19e604a07cb43b1ca8190ff,
                MARK_STATE = StringLibrary_7070.MARK_STATE_fb866c5c9a1db3ea231b4c3b3f142041,
                Type = LocalMMFlowRecord.FlowType.Give,
            });
        }

        /// <summary>
        /// Appends a row to the flow table and persists it at once under the table locker. The
        /// persist step takes the mdb locker inside it and swallows its own errors.
        /// </summary>
        public void AddMMFlowRecord(LocalMMFlowRecord record)
        {
            using (localMXFlowRecordTableLocker.WriteLock())
            {
                LocalDataSet.MM_GIVE_FLOWRow newRow = mxFowRecordsTable.NewMM_GIVE_FLOWRow();
                newRow.OPER_USER_ID = record.OPER_USER_ID;
                newRow.PHONE_NUM = record.PHONE_NUM;
                newRow.IMEI = record.IMEI;
                newRow.PACKAGE_COMMAND = record.PACKAGE_COMMAND;
                newRow.PACKAGE_COMMAND_NAME = record.PACKAGE_COMMAND_NAME;
                newRow.CLIENT_DEAL_DATE = record.CLIENT_DEAL_DATE;
                newRow.CLIENT_VERSION = record.CLIENT_VERSION;
                newRow.MARK_STATE = record.MARK_STATE;
                // Any type other than Give is stored as Rece.
                newRow.TYPE = record.Type == LocalMMFlowRecord.FlowType.Give ? (int)LocalMMFlowRecord.FlowType.Give : (int)LocalMMFlowRecord.FlowType.Rece;
                mxFowRecordsTable.AddMM_GIVE_FLOWRow(newRow);

                batchMXFlowRecordAdapterUpdate(newRow);

            }
        }
        #endregion

        /// <summary>
        /// 获取当前未发送部件数量
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetImcompleteOrderCount()
        {
            // Logs once before and once after taking the read lock, then counts the rows that
            // match a fixed filter; a null result from Select counts as zero.
            CLogger.GetLogger(this).Debug(StringLibrary_7070.log_info_8a3eee0868b0ac0e6e3c1e808675698d);
            using (myLocker.ReadLock())
            {
                CLogger.GetLogger(this).Debug(StringLibrary_7070.log_info_9243fd328fc0eed5a2e7e82880dcb460);
                DataRow[] rows = orderTable.Select(StringLibrary_7070.filter_b8264d16c44c694811b9982ba92955a8);

                if (rows == null)
                {
                    return 0;
                }
                return rows.Length;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetOrderCountTodayByUser(string userId, string subUserId)
        {
            // Returns the cached IMEI count if this key was seen before. Otherwise it registers an
            // empty list at once and fills it from today's rows for the user. This method never
            // refreshes a cached entry, so later counts come from the list, which Add also
            // extends.
            string key = userId + subUserId;
            IList<string> v;
            lock (OrderCountDict)
            {
                if (OrderCountDict.TryGetValue(key, out v))
                {
                    return v.Count;
                }
                v = new List<string>();
                OrderCountDict[key] = v;
            }
            using (myLocker.ReadLock())
            {
                // Today's date, formatted and joined to two fixed suffixes, gives the begin and
                // end bounds of the filter. A null or empty subUserId selects the user-only
                // filter.
                string yymmdd = DateTime.Now.ToString(StringLibrary_7070.format_3beb41c5cc84b60b3ec14acf5e62ae38);
                string beginDateStr = yymmdd + StringLibrary_7070.candidate_souce_2e31917457bfb45c61616644c9579967;
                string endDateStr = yymmdd + StringLibrary_7070.candidate_souce_7c20c5e3e30ba9cd021405293e9afdda;
                string fmt = null;
                if (String.IsNullOrEmpty(subUserId))
                {
                    fmt = String.Format(StringLibrary_7070.format_50f9ab3df96c6b3771137dd1236906bf, userId, beginDateStr, endDateStr);
                }
                else
                {
                    fmt = String.Format(StringLibrary_7070.format_c857c79206330bc048e5c6fd704a57ec, userId, subUserId, beginDateStr, endDateStr);
                }
                DataRow[] rows = orderTable.Select(fmt);
                if (rows == null)
                {
                    return 0;
                }
                int sendOrderCount = 0;
                foreach (LocalDataSet.OrderRow row in rows)
                {
                    string imei = String.Empty;
                    // Reading IMEI from a typed row throws when the column is DBNull; in that case
                    // imei stays empty and the row is skipped.
                    try
                    {
                        imei = row.IMEI;
                    }
                    catch
                    {
                    }
                    // Counts each IMEI once and adds it to the cached list. Example: rows with
                    // IMEIs A, A, empty and B give 2, and the list then holds A and B.
                    if (!String.IsNullOrEmpty(imei) && !v.Contains(imei))   //IMEI为空字符串或者不属于这一天登录的直接跳过
                    {
                        sendOrderCount += 1;
                        v.Add(imei);
                    }
                }
                return sendOrderCount;
            }
        }

        /// <summary>
        /// Lists a user's orders that have no completion date and passes them to the callback. The
        /// callback runs synchronously on the calling thread while the read lock is still held. A
        /// null callback throws ArgumentNullException before the lock is taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FetchOffineOrderByUser(string userId, string subUserId, bool isAscByDatetime, Action<List<LocalOrder>> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(StringLibrary_7070.exception_f8ff6ce9cbb265030d30398f59f0b1d9);
            }
            using (myLocker.ReadLock())
            {
                string fmt = null;
                if (String.IsNullOrEmpty(subUserId))
                {
                    fmt = String.Format(StringLibrary_7070.format_f96a5b3221d19ed20bc40be03f8abb54, userId);
                }
                else
                {
                    fmt = String.Format(StringLibrary_7070.format_874f90ddfc912df3b532fe915e5b0220, userId, subUserId);
                }
                List<LocalOrder> result = new List<LocalOrder>();
                // When ascending, an empty sort string keeps the table's own order; descending
                // uses a fixed order clause.
                DataRow[] rows = orderTable.Select(fmt, isAscByDatetime ? "" : StringLibrary_7070.orderBy_desc);
                if (rows != null)
                {
                    foreach (LocalDataSet.OrderRow row in rows)
                    {
                        // Completion is checked here rather than in the filter, so rows with a
                        // COMPLETE_DATE are dropped in this loop.
                        if (row.IsCOMPLETE_DATENull())
                        {
                            LocalOrder order = convertFromRowToLocalOrder(row);
                            if (order != null)
                            {
                                result.Add(order);
                            }
                        }
                    }
                }
                callback(result);
            }
        }
        /// <summary>
        /// 获取今天下载的应用数量
        /// </summary>
        /// <returns>今天下载的应用数量的异步回调</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FetchTodayDownloadedAppsCount(string userId, string subUserId, FetchDownloadedAppsCountCallback callback)
        {
            // The work runs on a thread-pool thread, and the callback is called there rather than
            // on the caller's thread. The read lock covers only the Select, so counting happens
            // without it.
            ThreadPool.QueueUserWorkItem((obj) =>
            {
                DataRow[] rows = null;
                long downloadedAppsCount = 0;
                using (myLocker.ReadLock())
                {
                    DateTime now = DateTime.Now;
                    // The filter is a prefix, today's date in a fixed format and a suffix,
                    // followed by the user clause; a null or empty subUserId uses the user-only
                    // clause.
                    string filter = StringLibrary_7070.filter_4a8963551c9ff2c88a4df8b274e47aac + now.ToString(StringLibrary_7070.format_97ad074e9e1669ad989fed984e268a98) + StringLibrary_7070.filter_53c6dc29c03039a8f55ea0e2b2e00982;
                    if (String.IsNullOrEmpty(subUserId))
                    {
                        filter += String.Format(StringLibrary_7070.filter_83489a97005338b8405c43625e23fdd7, userId);
                    }
                    else
                    {
                        filter += String.Format(StringLibrary_7070.filter_669266cc1f1aaab9c90d519e95d88f10, userId, subUserId);
                    }
                    rows = orderTable.Select(filter);
                }
                if (rows != null)
                {
                    foreach (LocalDataSet.OrderRow row in rows)
                    {
                        // A failure on one row, such as a DBNull DOWNLOAD_APPS, is ignored, and
                        // that row adds nothing.
                        try
                        {
                            string downloadApps = row.DOWNLOAD_APPS;
                            if (!String.IsNullOrEmpty(downloadApps))
                            {
                                // Each order adds the number of colon-separated pieces in
                                // DOWNLOAD_APPS. Example: a:b:c adds 3, and a:b: also adds 3,
                                // since the empty last piece is counted.
                                string[] downloadAppsArray = downloadApps.Split(new char[] { ':' });
                                downloadedAppsCount += downloadAppsArray.Length;
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }

                callback(downloadedAppsCount);
            });
        }

        /// <summary>
        /// Groups orders by operator name and formatted creation date, counting each IMEI once per
        /// group as committed or uncommitted; rows with a null or empty IMEI or operator name are
        /// left out. Example: for one user and day, rows A incomplete, A complete and B complete
        /// give one entry with UnCommitCount 1, CommitedCount 1 and ImeiList A, B. The first row
        /// seen for an IMEI decides its side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<OrderDesc> GetLocalOrderTable()
        {
            using (myLocker.ReadLock())
            {
                List<OrderDesc> ordeDescList = new List<OrderDesc>();
                foreach (LocalDataSet.OrderRow row in orderTable)
                {
                    string userName;
                    string imei;
                    string date;
                    if (!row.IsIMEINull())
                    {
                        imei = row.IMEI;
                        if (!string.IsNullOrEmpty(imei))
                        {
                            userName = String.Empty;
                            if (!row.IsOPER_USER_NAMENull())
                            {
                                userName = row.OPER_USER_NAME;
                            }
                            if (!string.IsNullOrEmpty(userName))
                            {
                                date = String.Empty;
                                if (!row.IsCREATE_LOCAL_DATENull())
                                {
                                    string[] sFormat = { StringLibrary_7070.format_f0a83cd8ebad89e4868dc80c63e03b2a };
                                    IFormatProvider provider = new CultureInfo(StringLibrary_7070.format_eae7ef538a2e82d1f3cbc8ec7cf07125, true);
                                    // A CREATE_LOCAL_DATE that does not match the expected format
                                    // makes ParseExact throw, and nothing in this method catches
                                    // it; a null date leaves the group date empty.
                                    DateTime ordDateTime = DateTime.ParseExact(row.CREATE_LOCAL_DATE, sFormat, provider, DateTimeStyles.AllowInnerWhite);
                                    date = ordDateTime.ToString(StringLibrary_7070.format_b2f397e17af044b198e43116d560e03a);
                                }
                                // Names and dates are compared after trimming, while the entry
                                // keeps the untrimmed name of the first row in its group.
                                OrderDesc oDesc = ordeDescList.Find(pos => pos.UserName.Trim().Equals(userName.Trim()) && pos.Date.Trim().Equals(date.Trim()));
                                if (oDesc == null)
                                {
                                    oDesc = new OrderDesc();
                                    oDesc.UserName = userName;
                                    oDesc.Date = date;
                                    oDesc.CommitedCount = 0;
                                    oDesc.UnCommitCount = 0;
                                    if (row.IsCOMPLETE_DATENull())
                                    {
                                        oDesc.UnCommitCount++;
                                    }
                                    else
                                    {
                                        oDesc.CommitedCount++;
                                    }
                                    oDesc.ImeiList.Add(imei);
                                    ordeDescList.Add(oDesc);
                                }
                                else if (!oDesc.ImeiList.Contains(imei))
                                {
                                    if (row.IsCOMPLETE_DATENull())
                                    {
                                        oDesc.UnCommitCount++;
                                    }
                                    else
                                    {
                                        oDesc.CommitedCount++;
                                    }
                                    oDesc.ImeiList.Add(imei);
                                }
                            }
                        }
                    }
                }
                return ordeDescList;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool isTodayString(string value)
        {
            try
            {
                string[] sFormat = { StringLibrary_7070.format_5f51c30b9d8924126efc6325816da76f };
                IFormatProvider provider = new CultureInfo(StringLibrary_7070.format_26a37dafca675181d34edc26bb3318b5, true);
                DateTime ordDateTime = DateTime.ParseExact(value, sFormat, provider, DateTimeStyles.AllowInnerWhite);
                DateTime now = DateTime.Now;
                return ordDateTime.Year == now.Year && ordDateTime.Month == now.Month && ordDateTime.Day == now.Day;
            }
            catch { return false; }
        }

        /// <summary>
        /// 清空工单数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void clear()
        {
            // Marks every order row deleted and pushes the deletions in one adapter update. It
            // takes no lock, and any error from the update is swallowed.
            foreach (DataRow dr in orderTable)
            {
                dr.Delete();
            }
            try
            {
                orderAdapter.Update(orderTable);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 获取一个未发送的工单
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalOrder getOrder()
        {
            // Returns the first row after the cursor that is incomplete, not already handed out
            // and checksum-valid, with IS_OFFLINE_ORDER set to 1; returns null if there is none.
            DataRowCollection rows = orderTable.Rows;
            // Once the scan has reached the end, it restarts from invalidOrderIndex. The loop
            // moves invalidOrderIndex to the first incomplete checksum-valid row, or to the last
            // row if there is none. Example: 5 rows loaded and one added and already handed out;
            // the next call rescans from 5, stops there, finds the ID in sendOrders and returns
            // null. With no rows added since Init the loop does not run.
            if (invalidOrderLastIndex >= rows.Count)
            {
                for (int i = invalidOrderIndex; i < rows.Count; i++)
                {
                    LocalDataSet.OrderRow row = (LocalDataSet.OrderRow)rows[i];
                    if (row != null)
                    {
                        invalidOrderIndex = i;
                        if (row.IsCOMPLETE_DATENull() && this.checksumIsEqual(row))
                        {
                            break;
                        }
                    }
                }
                invalidOrderLastIndex = invalidOrderIndex;
            }
            while (invalidOrderLastIndex < rows.Count)
            {
                LocalDataSet.OrderRow row = (LocalDataSet.OrderRow)rows[invalidOrderLastIndex];
                invalidOrderLastIndex++;
                if (row != null && row.IsCOMPLETE_DATENull() && sendOrders.IndexOf(row.ID) == -1 && this.checksumIsEqual(row))
                {
                    LocalOrder localOrder = convertFromRowToLocalOrder(row);
                    localOrder.IS_OFFLINE_ORDER = 1;
                    return localOrder;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalOrder getLastOrder()
        {
            // Stays true only when a whole pass over the snapshot, from the start to the end,
            // held no incomplete order, neither sendable nor already claimed; GetNext then stops
            // calling this method.
            bool recordedSendOrder = true;
            // fullPass tells whether this pass began at the first snapshot row; with a null
            // snapshot it stays true.
            bool fullPass = true;
            if (orderedOrders != null)
            {
                // Wraps the cursor, so a pass that ended at the last row starts over from the
                // beginning on the next call.
                if (nextOrderIndex >= orderedOrders.Length)
                {
                    nextOrderIndex = 0;
                }
                fullPass = nextOrderIndex == 0;
                while (nextOrderIndex < orderedOrders.Length)
                {
                    LocalDataSet.OrderRow row = (LocalDataSet.OrderRow)orderedOrders[nextOrderIndex];
                    nextOrderIndex++;
                    long id = row.ID;
                    // Each ID is looked up again in the live table, so rows deleted since the
                    // snapshot are skipped and a completion date set later is seen.
                    row = orderTable.FindByID(id);
                    if (row != null)
                    {
                        if (row.IsCOMPLETE_DATENull())
                        {
                            if (sendOrders.IndexOf(id) == -1)
                            {
                                // An incomplete row whose checksum fails is passed over and does
                                // not count as pending.
                                if (this.checksumIsEqual(row))
                                {
                                    recordedSendOrder = false;
                                    LocalOrder localOrder = convertFromRowToLocalOrder(row);
                                    localOrder.IS_OFFLINE_ORDER = 0;

                                    return localOrder;
                                }
                            }
                            else
                            {
                                // A handed-out order that is still incomplete keeps the pass from
                                // counting as finished, so GetNext keeps calling this method until
                                // that order is completed or released and sent again.
                                recordedSendOrder = false;
                            }
                        }
                    }
                }
            }
            // Recursion happens at most once, because the first call leaves nextOrderIndex at the
            // snapshot length. The second call therefore wraps to 0 and has fullPass true.
            // Example: a snapshot of 4, cursor at 2, and nothing pending in rows 2 and 3; the
            // second call scans rows 0 to 3.
            if (recordedSendOrder && !fullPass)
            {
                // The pass began mid-snapshot, so the rows before it are scanned from the start.
                return getLastOrder();
            }
            // Reached after a whole-snapshot pass or after a partial pass that met a claimed
            // order. False keeps GetNext calling this method; true stops it.
            bRecordedSendOrder = recordedSendOrder;
            return null;
        }
        /// <summary>
        /// 根据规则计算CheckSum
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string calculateChecksum(LocalDataSet.OrderRow row)
        {
            // Concatenates IMEI, CREATE_LOCAL_DATE and SUCCEE_APPS, skipping empty ones. It passes
            // the result through EncStringPlusBase64, takes its MD5 and keeps the first 10
            // characters. Returns null when all three are empty.
            StringBuilder sb = new StringBuilder();
            string imei = row.IMEI;
            string create_date = row.CREATE_LOCAL_DATE;
            string succee_apps = row.SUCCEE_APPS;
            if (!String.IsNullOrEmpty(imei))
            {
                sb.Append(imei);
            }
            if (!String.IsNullOrEmpty(create_date))
            {
                sb.Append(create_date);
            }
            if (!String.IsNullOrEmpty(succee_apps))
            {
                sb.Append(succee_apps);
            }
            if (sb.Length > 0)
            {
                return MD5Helper.GetMd5OfString(EnciphermentUtils.EnciphermentUtils.EncStringPlusBase64(sb.ToString())).Substring(0, 10);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string calculateChecksumByDownloadApps(LocalDataSet.OrderRow row)
        {
            // Same as calculateChecksum with DOWNLOAD_APPS in place of SUCCEE_APPS;
            // checksumIsEqual accepts a match from either form.
            StringBuilder sb = new StringBuilder();
            string imei = row.IMEI;
            string create_date = row.CREATE_LOCAL_DATE;
            string download_apps = row.DOWNLOAD_APPS;
            if (!String.IsNullOrEmpty(imei))
            {
                sb.Append(imei);
            }
            if (!String.IsNullOrEmpty(create_date))
            {
                sb.Append(create_date);
            }
            if (!String.IsNullOrEmpty(download_apps))
            {
                sb.Append(download_apps);
            }
            if (sb.Length > 0)
            {
                return MD5Helper.GetMd5OfString(EnciphermentUtils.EnciphermentUtils.EncStringPlusBase64(sb.ToString())).Substring(0, 10);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checksumIsEqual(LocalDataSet.OrderRow row)
        {
            // A row without a stored checksum never validates, and getOrder and getLastOrder rely
            // on this check to skip rows. The SUCCEE_APPS form is tried first, and the
            // DOWNLOAD_APPS form only when that fails.
            if (row.CHECKSUM == null)
            {
                return false;
            }
            bool checksumIsEqual = false;
            string checksumBySuccessApps = calculateChecksum(row);
            if (checksumBySuccessApps != null)
            {
                checksumIsEqual = checksumBySuccessApps == row.CHECKSUM;
            }
            if (!checksumIsEqual)
            {
                string checksumByDownloadApps = calculateChecksumByDownloadApps(row);
                if (checksumByDownloadApps != null)
                {
                    checksumIsEqual = checksumByDownloadApps == row.CHECKSUM;
                }
            }
            return checksumIsEqual;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalOrder convertFromRowToLocalOrder(LocalDataSet.OrderRow row)
        {
            // A null row gives null, which FetchOffineOrderByUser filters out; otherwise the
            // fields are mapped back in the same pairs Add used.
            if (row == null)
            {
                return null;
            }
            LocalOrder order = new LocalOrder();
            order.ID = row.ID;
            order.CLIENT_TYPE = row.CLIENT_TYPE;
            order.COMMIT_LOCAL_DATE = row.COMMIT_LOCAL_DATE;
            order.IS_COMMIT_LOCAL_DATE_ERROR = row.IS_COMMIT_LOCAL_DATE_ERROR;
            order.CREATE_LOCAL_DATE = row.CREATE_LOCAL_DATE;
            order.IS_CREATE_LOCAL_DATE_ERROR = row.IS_CREATE_LOCAL_DATE_ERROR;
            order.CURR_SYSTEM_VERSION = row.CURR_SYSTEM_VERSION;
            order.CUST_NAME = row.CUST_NAME;
            order.CUST_NO = row.CUST_NO;
            order.DOWNLOAD_APPRPS = row.DOWNLOAD_APPRPS;
            order.DOWNLOAD_APPS = row.DOWNLOAD_APPS;
            order.FAIL_APPS = row.FAIL_APPS;
            order.IMEI = row.IMEI;
            order.IMSI = row.IMSI;
            order.INST_APP_SUCC_SIZE = row.INST_APP_SUCC_SIZE;
            order.INST_APP_SUCC_TIME = row.INST_APP_SUCC_TIME;
            order.IS_MONTH_CYCLE = row.IS_MONTH_CYCLE;
            order.LEV_CHANNEL_ID = row.LEV_CHANNEL_ID;
            order.MOBILE_CONN_TIME = row.MOBILE_CONN_TIME;
            order.MOBILE_INST_ID = row.MOBILE_INST_ID;
            order.MOBILE_MAC_ADDR = row.MOBILE_MAC_ADDR;
            order.MOBILE_NUM = row.MOBILE_NUM;
            order.MODEL_ID = row.MODEL_ID;
            order.OPER_USER_ID = row.OPER_USER_ID;
            order.OPER_USER_NAME = row.OPER_USER_NAME;
            order.PAY_METHOD = row.PAY_METHOD;
            order.MOBILE_CID = row.PAY_NO;
            order.PAY_RATE = row.PAY_RATE;
            order.REAL_DL_APP_SIZE = row.REAL_DL_APP_SIZE;
            order.REAL_DL_APP_TIME = row.REAL_DL_APP_TIME;
            order.MOBILE_BRAND = row.MOBILE_BRAND;
            order.MOBILE_TYPE = row.MOBILE_TYPE;
            order.MOBILE_MODEL_NAME = row.MOBILE_MODEL_NAME;
            order.MOBILE_VENDOR_NAME = row.MOBILE_VENDOR_NAME;
            order.MOBILE_HARDWARE_ID = row.MOBILE_HARDWARE_ID;

            string remark = row.REMARK;
            // For one client type, REMARK is read as a JSON object of strings. A fixed key holding
            // IMEI, creation date, SUCCEE_APPS and checksum between fixed labels is added, and the
            // object is written back. Any exception, including malformed JSON or the key already
            // being present, keeps the raw REMARK.
            if (!String.IsNullOrEmpty(row.CLIENT_TYPE) && row.CLIENT_TYPE.Equals(StringLibrary_7070.constant_578335bf57eb6564f96e7af0ea2197ec, StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    var remarkObj = JsonConvert.DeserializeObject<Dictionary<string, string>>(row.REMARK);
                    remarkObj.Add(StringLibrary_7070.remarkKey_d609df64931a2f2c13de7f749c3dcdd8, StringLibrary_7070.content_name_a19012b840c4fabd2d5a503b2d08c375 + row.IMEI + StringLibrary_7070.content_name_a30340e3fc2ed74595cc69e905b19ca3 + row.CREATE_LOCAL_DATE + StringLibrary_7070.content_name_9ee681f2fc4250119f5d3a4b217bb0dc + row.SUCCEE_APPS + StringLibrary_7070.content_name_465eedf16fe27d928f8906c9d1885e0f + row.CHECKSUM + StringLibrary_7070.content_name_66fe1353b8ec427a0445e64d886c3darg_for_none);
                    remark = JsonConvert.SerializeObject(remarkObj);
                }
                catch (Exception e)
                {
                    //当作json解析失败忽略掉,什么都没发生
                    remark = row.REMARK;
                }
            }
            order.REMARK = remark;

            order.REPEAT_APPS = row.REPEAT_APPS;
            order.RUN_OPER_SYSTEM = row.RUN_OPER_SYSTEM;
            order.SERVICE_ID = row.SERVICE_ID;
            order.SUB_OPER_USER_ID = row.SUB_OPER_USER_ID;
            order.SUCCEE_APPS = row.SUCCEE_APPS;
            // Five fields of the stored extension are copied onto order.OrderExtend. A parse
            // failure is logged at Fatal level, and the order is still returned without them.
            if (!String.IsNullOrEmpty(row.EXTEND))
            {
                try
                {
                    LocalOrderExtend orderExtend = JsonConvert.DeserializeObject<LocalOrderExtend>(row.EXTEND);
                    order.OrderExtend.IsSilentOrder = orderExtend.IsSilentOrder;
                    order.OrderExtend.SUCCEE_APPS_MD5 = orderExtend.SUCCEE_APPS_MD5;
                    order.OrderExtend.FAIL_APPS_MD5 = orderExtend.FAIL_APPS_MD5;
                    order.OrderExtend.REPEAT_APPS_MD5 = orderExtend.REPEAT_APPS_MD5;
                    order.OrderExtend.FAIL_APPS_DESC = orderExtend.FAIL_APPS_DESC;
                }
                catch (Exception exception)
                {
                    CLogger.GetLogger(this).Fatal(StringLibrary_7070.record_augment_inform_to_b95aa2f07923ae57f2e03a8eb16d52fa, exception);
                }
            }
            return order;
        }

        /// <summary>
        /// Writes one row through the order adapter, retrying only on DBConcurrencyException; other
        /// exceptions reach the caller. Example: two concurrency failures and then a success make
        /// three attempts and return true, while five failures return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean batchOrderAdapterUpdate(DataRow row)
        {
            CLogger.GetLogger(StringLibrary_7070.log_name_79dd98b05e7126af1c45b34c4a85f3e3).Info(StringLibrary_7070.log_info_7c41a639b05066329e861791f8c8c5eb);
            Boolean result = false;
            //重试5次
            for (int repeat = 5; repeat > 0; repeat--)
            {
                try
                {
                    orderAdapter.Update(row);
                    result = true;
                }
                catch (DBConcurrencyException exception)
                {
                    CLogger.GetLogger(this).Error(StringLibrary_7070.error_on_exception_e4cc3ade2a3febb6ecbbece3c327e140, exception);
                    result = false;
                    continue;
                }
                break;
            }
            CLogger.GetLogger(StringLibrary_7070.log_name_79dd98b05e7126af1c45b34c4a85f3e3).Info(StringLibrary_7070.log_info_d0a7404fc1eddac8025655b45e04be5a);
            return result;
        }

        /// <summary>
        /// Persists one flow row under the mdb locker, so AddMMFlowRecord and the callback bound in
        /// Init never run the adapter at the same time. Any error is logged at debug level and
        /// swallowed, and the caller gets no result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void batchMXFlowRecordAdapterUpdate(DataRow row)
        {
            using (localMXFlowRecordMdbLocker.WriteLock())
            {
                try
                {
                    mxFowRecordsAdapter.Update(row);
                }
                catch (Exception e)
                {
                    CLogger.GetLogger(this).Debug(String.Format(StringLibrary_7070.format_a7e370ea636b268c11cefc37b63699ba, e.ToString()));
                }
            }
        }

        #region 内部类型的定义
        /// <summary>
        /// One GetLocalOrderTable group: an operator name and a date, with the distinct IMEIs seen
        /// and how many were committed or not. The setters are internal, so only this assembly
        /// fills it.
        /// </summary>
        public class OrderDesc
        {
            public string UserName { get; internal set; }

            public string Date { get; internal set; }

            public List<string> ImeiList { get; internal set; }

            public int UnCommitCount { get; internal set; }

            public int CommitedCount { get; internal set; }

            /// <summary>
            /// ImeiList is created here, so a new entry can take IMEIs at once.
            /// </summary>
            internal OrderDesc()
            {
                ImeiList = new List<string>();
            }
        }

        /// <summary>
        /// Receives the app count computed by FetchTodayDownloadedAppsCount and is invoked on a
        /// thread-pool thread.
        /// </summary>
        public delegate void FetchDownloadedAppsCountCallback(long appsCount);

        #endregion

    }
}
