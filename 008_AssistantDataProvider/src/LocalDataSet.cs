using System;
using System.Data;

namespace AssistantDataProvider
{
    /// <summary>
    /// Typed DataSet of the local order store: the service orders (table Order) and the gift and
    /// pay flow records (table MM_GIVE_FLOW). Schema: LocalDataSet.sql. ID is the database's
    /// rowid; a new row holds a negative ID until its insert brings back the stored one.
    /// </summary>
    public partial class LocalDataSet : DataSet
    {
        private OrderDataTable tableOrder;
        private MM_GIVE_FLOWDataTable tableMM_GIVE_FLOW;

        public LocalDataSet()
        {
            DataSetName = "LocalDataSet";
            tableOrder = new OrderDataTable();
            Tables.Add(tableOrder);
            tableMM_GIVE_FLOW = new MM_GIVE_FLOWDataTable();
            Tables.Add(tableMM_GIVE_FLOW);
        }

        public OrderDataTable Order
        {
            get { return tableOrder; }
        }

        public MM_GIVE_FLOWDataTable MM_GIVE_FLOW
        {
            get { return tableMM_GIVE_FLOW; }
        }

        public partial class OrderDataTable : DataTable, System.Collections.IEnumerable
        {
            private DataColumn columnID, columnWORK_ORDER_ID, columnCUST_NO, columnCUST_NAME, columnPAY_NO, columnSERVICE_ID, columnPAY_METHOD, columnPAY_RATE, columnIS_MONTH_CYCLE, columnREMARK, columnOPER_USER_ID, columnMODEL_ID, columnIMEI, columnCURR_SYSTEM_VERSION, columnRUN_OPER_SYSTEM, columnSUB_OPER_USER_ID, columnCLIENT_TYPE, columnMOBILE_MAC_ADDR, columnMOBILE_INST_ID, columnLEV_CHANNEL_ID, columnIMSI, columnMOBILE_NUM, columnCREATE_LOCAL_DATE, columnCOMMIT_LOCAL_DATE, columnDOWNLOAD_APPS, columnDOWNLOAD_APPRPS, columnSUCCEE_APPS, columnFAIL_APPS, columnREPEAT_APPS, columnCOMPLETE_DATE, columnIS_COMMIT_LOCAL_DATE_ERROR, columnIS_CREATE_LOCAL_DATE_ERROR, columnOPER_USER_NAME, columnMOBILE_CONN_TIME, columnREAL_DL_APP_SIZE, columnREAL_DL_APP_TIME, columnINST_APP_SUCC_SIZE, columnINST_APP_SUCC_TIME, columnCHECKSUM, columnMOBILE_BRAND, columnMOBILE_TYPE, columnMOBILE_MODEL_NAME, columnMOBILE_HARDWARE_ID, columnMOBILE_VENDOR_NAME, columnEXTEND;

            public OrderDataTable()
            {
                TableName = "Order";
                InitClass();
            }

            private void InitClass()
            {
                Columns.AddRange(new DataColumn[] {
                new DataColumn("ID", typeof(long)),
                new DataColumn("WORK_ORDER_ID", typeof(string)),
                new DataColumn("CUST_NO", typeof(string)),
                new DataColumn("CUST_NAME", typeof(string)),
                new DataColumn("PAY_NO", typeof(string)),
                new DataColumn("SERVICE_ID", typeof(string)),
                new DataColumn("PAY_METHOD", typeof(string)),
                new DataColumn("PAY_RATE", typeof(int)),
                new DataColumn("IS_MONTH_CYCLE", typeof(int)),
                new DataColumn("REMARK", typeof(string)),
                new DataColumn("OPER_USER_ID", typeof(string)),
                new DataColumn("MODEL_ID", typeof(string)),
                new DataColumn("IMEI", typeof(string)),
                new DataColumn("CURR_SYSTEM_VERSION", typeof(string)),
                new DataColumn("RUN_OPER_SYSTEM", typeof(string)),
                new DataColumn("SUB_OPER_USER_ID", typeof(string)),
                new DataColumn("CLIENT_TYPE", typeof(string)),
                new DataColumn("MOBILE_MAC_ADDR", typeof(string)),
                new DataColumn("MOBILE_INST_ID", typeof(string)),
                new DataColumn("LEV_CHANNEL_ID", typeof(string)),
                new DataColumn("IMSI", typeof(string)),
                new DataColumn("MOBILE_NUM", typeof(string)),
                new DataColumn("CREATE_LOCAL_DATE", typeof(string)),
                new DataColumn("COMMIT_LOCAL_DATE", typeof(string)),
                new DataColumn("DOWNLOAD_APPS", typeof(string)),
                new DataColumn("DOWNLOAD_APPRPS", typeof(string)),
                new DataColumn("SUCCEE_APPS", typeof(string)),
                new DataColumn("FAIL_APPS", typeof(string)),
                new DataColumn("REPEAT_APPS", typeof(string)),
                new DataColumn("COMPLETE_DATE", typeof(DateTime)),
                new DataColumn("IS_COMMIT_LOCAL_DATE_ERROR", typeof(int)),
                new DataColumn("IS_CREATE_LOCAL_DATE_ERROR", typeof(int)),
                new DataColumn("OPER_USER_NAME", typeof(string)),
                new DataColumn("MOBILE_CONN_TIME", typeof(string)),
                new DataColumn("REAL_DL_APP_SIZE", typeof(string)),
                new DataColumn("REAL_DL_APP_TIME", typeof(string)),
                new DataColumn("INST_APP_SUCC_SIZE", typeof(string)),
                new DataColumn("INST_APP_SUCC_TIME", typeof(string)),
                new DataColumn("CHECKSUM", typeof(string)),
                new DataColumn("MOBILE_BRAND", typeof(string)),
                new DataColumn("MOBILE_TYPE", typeof(string)),
                new DataColumn("MOBILE_MODEL_NAME", typeof(string)),
                new DataColumn("MOBILE_HARDWARE_ID", typeof(string)),
                new DataColumn("MOBILE_VENDOR_NAME", typeof(string)),
                new DataColumn("EXTEND", typeof(string)) });
                RowValues.MakeKey(this, true);
                InitVars();
            }

            public OrderRow NewOrderRow()
            {
                return (OrderRow)NewRow();
            }

            public void AddOrderRow(OrderRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OrderRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(OrderRow);
            }
        }

        public class MM_GIVE_FLOWDataTable : DataTable
        {
            public MM_GIVE_FLOWDataTable()
            {
                TableName = "MM_GIVE_FLOW";
                Columns.AddRange(new DataColumn[] {
                new DataColumn("ID", typeof(long)),
                new DataColumn("OPER_USER_ID", typeof(string)),
                new DataColumn("PHONE_NUM", typeof(string)),
                new DataColumn("IMEI", typeof(string)),
                new DataColumn("PACKAGE_COMMAND", typeof(string)),
                new DataColumn("PACKAGE_COMMAND_NAME", typeof(string)),
                new DataColumn("CLIENT_DEAL_DATE", typeof(DateTime)),
                new DataColumn("CLIENT_VERSION", typeof(string)),
                new DataColumn("MARK_STATE", typeof(string)),
                new DataColumn("TYPE", typeof(int)) });
                RowValues.MakeKey(this, true);
            }

            public DataColumn IDColumn { get { return Columns["ID"]; } }
            public DataColumn OPER_USER_IDColumn { get { return Columns["OPER_USER_ID"]; } }
            public DataColumn PHONE_NUMColumn { get { return Columns["PHONE_NUM"]; } }
            public DataColumn IMEIColumn { get { return Columns["IMEI"]; } }
            public DataColumn PACKAGE_COMMANDColumn { get { return Columns["PACKAGE_COMMAND"]; } }
            public DataColumn PACKAGE_COMMAND_NAMEColumn { get { return Columns["PACKAGE_COMMAND_NAME"]; } }
            public DataColumn CLIENT_DEAL_DATEColumn { get { return Columns["CLIENT_DEAL_DATE"]; } }
            public DataColumn CLIENT_VERSIONColumn { get { return Columns["CLIENT_VERSION"]; } }
            public DataColumn MARK_STATEColumn { get { return Columns["MARK_STATE"]; } }
            public DataColumn TYPEColumn { get { return Columns["TYPE"]; } }

            public MM_GIVE_FLOWRow NewMM_GIVE_FLOWRow()
            {
                return (MM_GIVE_FLOWRow)NewRow();
            }

            public void AddMM_GIVE_FLOWRow(MM_GIVE_FLOWRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new MM_GIVE_FLOWRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(MM_GIVE_FLOWRow);
            }
        }

        /// <summary>
        /// A text column reads null when it holds DBNull; the other columns throw
        /// StrongTypingException then (check Is*Null first).
        /// </summary>
        public class OrderRow : DataRow
        {
            internal OrderRow(DataRowBuilder rb) : base(rb)
            {
            }

            public long ID { get { return RowValues.Value<long>(this, "ID"); } set { RowValues.Set(this, "ID", value); } }
            public string WORK_ORDER_ID { get { return RowValues.Text(this, "WORK_ORDER_ID"); } set { RowValues.Set(this, "WORK_ORDER_ID", value); } }
            public string CUST_NO { get { return RowValues.Text(this, "CUST_NO"); } set { RowValues.Set(this, "CUST_NO", value); } }
            public string CUST_NAME { get { return RowValues.Text(this, "CUST_NAME"); } set { RowValues.Set(this, "CUST_NAME", value); } }
            public string PAY_NO { get { return RowValues.Text(this, "PAY_NO"); } set { RowValues.Set(this, "PAY_NO", value); } }
            public string SERVICE_ID { get { return RowValues.Text(this, "SERVICE_ID"); } set { RowValues.Set(this, "SERVICE_ID", value); } }
            public string PAY_METHOD { get { return RowValues.Text(this, "PAY_METHOD"); } set { RowValues.Set(this, "PAY_METHOD", value); } }
            public int PAY_RATE { get { return RowValues.Value<int>(this, "PAY_RATE"); } set { RowValues.Set(this, "PAY_RATE", value); } }
            public int IS_MONTH_CYCLE { get { return RowValues.Value<int>(this, "IS_MONTH_CYCLE"); } set { RowValues.Set(this, "IS_MONTH_CYCLE", value); } }
            public string REMARK { get { return RowValues.Text(this, "REMARK"); } set { RowValues.Set(this, "REMARK", value); } }
            public string OPER_USER_ID { get { return RowValues.Text(this, "OPER_USER_ID"); } set { RowValues.Set(this, "OPER_USER_ID", value); } }
            public string MODEL_ID { get { return RowValues.Text(this, "MODEL_ID"); } set { RowValues.Set(this, "MODEL_ID", value); } }
            public string IMEI { get { return RowValues.Text(this, "IMEI"); } set { RowValues.Set(this, "IMEI", value); } }
            public string CURR_SYSTEM_VERSION { get { return RowValues.Text(this, "CURR_SYSTEM_VERSION"); } set { RowValues.Set(this, "CURR_SYSTEM_VERSION", value); } }
            public string RUN_OPER_SYSTEM { get { return RowValues.Text(this, "RUN_OPER_SYSTEM"); } set { RowValues.Set(this, "RUN_OPER_SYSTEM", value); } }
            public string SUB_OPER_USER_ID { get { return RowValues.Text(this, "SUB_OPER_USER_ID"); } set { RowValues.Set(this, "SUB_OPER_USER_ID", value); } }
            public string CLIENT_TYPE { get { return RowValues.Text(this, "CLIENT_TYPE"); } set { RowValues.Set(this, "CLIENT_TYPE", value); } }
            public string MOBILE_MAC_ADDR { get { return RowValues.Text(this, "MOBILE_MAC_ADDR"); } set { RowValues.Set(this, "MOBILE_MAC_ADDR", value); } }
            public string MOBILE_INST_ID { get { return RowValues.Text(this, "MOBILE_INST_ID"); } set { RowValues.Set(this, "MOBILE_INST_ID", value); } }
            public string LEV_CHANNEL_ID { get { return RowValues.Text(this, "LEV_CHANNEL_ID"); } set { RowValues.Set(this, "LEV_CHANNEL_ID", value); } }
            public string IMSI { get { return RowValues.Text(this, "IMSI"); } set { RowValues.Set(this, "IMSI", value); } }
            public string MOBILE_NUM { get { return RowValues.Text(this, "MOBILE_NUM"); } set { RowValues.Set(this, "MOBILE_NUM", value); } }
            public string CREATE_LOCAL_DATE { get { return RowValues.Text(this, "CREATE_LOCAL_DATE"); } set { RowValues.Set(this, "CREATE_LOCAL_DATE", value); } }
            public string COMMIT_LOCAL_DATE { get { return RowValues.Text(this, "COMMIT_LOCAL_DATE"); } set { RowValues.Set(this, "COMMIT_LOCAL_DATE", value); } }
            public string DOWNLOAD_APPS { get { return RowValues.Text(this, "DOWNLOAD_APPS"); } set { RowValues.Set(this, "DOWNLOAD_APPS", value); } }
            public string DOWNLOAD_APPRPS { get { return RowValues.Text(this, "DOWNLOAD_APPRPS"); } set { RowValues.Set(this, "DOWNLOAD_APPRPS", value); } }
            public string SUCCEE_APPS { get { return RowValues.Text(this, "SUCCEE_APPS"); } set { RowValues.Set(this, "SUCCEE_APPS", value); } }
            public string FAIL_APPS { get { return RowValues.Text(this, "FAIL_APPS"); } set { RowValues.Set(this, "FAIL_APPS", value); } }
            public string REPEAT_APPS { get { return RowValues.Text(this, "REPEAT_APPS"); } set { RowValues.Set(this, "REPEAT_APPS", value); } }
            public DateTime COMPLETE_DATE { get { return RowValues.Value<DateTime>(this, "COMPLETE_DATE"); } set { RowValues.Set(this, "COMPLETE_DATE", value); } }
            public int IS_COMMIT_LOCAL_DATE_ERROR { get { return RowValues.Value<int>(this, "IS_COMMIT_LOCAL_DATE_ERROR"); } set { RowValues.Set(this, "IS_COMMIT_LOCAL_DATE_ERROR", value); } }
            public int IS_CREATE_LOCAL_DATE_ERROR { get { return RowValues.Value<int>(this, "IS_CREATE_LOCAL_DATE_ERROR"); } set { RowValues.Set(this, "IS_CREATE_LOCAL_DATE_ERROR", value); } }
            public string OPER_USER_NAME { get { return RowValues.Text(this, "OPER_USER_NAME"); } set { RowValues.Set(this, "OPER_USER_NAME", value); } }
            public string MOBILE_CONN_TIME { get { return RowValues.Text(this, "MOBILE_CONN_TIME"); } set { RowValues.Set(this, "MOBILE_CONN_TIME", value); } }
            public string REAL_DL_APP_SIZE { get { return RowValues.Text(this, "REAL_DL_APP_SIZE"); } set { RowValues.Set(this, "REAL_DL_APP_SIZE", value); } }
            public string REAL_DL_APP_TIME { get { return RowValues.Text(this, "REAL_DL_APP_TIME"); } set { RowValues.Set(this, "REAL_DL_APP_TIME", value); } }
            public string INST_APP_SUCC_SIZE { get { return RowValues.Text(this, "INST_APP_SUCC_SIZE"); } set { RowValues.Set(this, "INST_APP_SUCC_SIZE", value); } }
            public string INST_APP_SUCC_TIME { get { return RowValues.Text(this, "INST_APP_SUCC_TIME"); } set { RowValues.Set(this, "INST_APP_SUCC_TIME", value); } }
            public string CHECKSUM { get { return RowValues.Text(this, "CHECKSUM"); } set { RowValues.Set(this, "CHECKSUM", value); } }
            public string MOBILE_BRAND { get { return RowValues.Text(this, "MOBILE_BRAND"); } set { RowValues.Set(this, "MOBILE_BRAND", value); } }
            public string MOBILE_TYPE { get { return RowValues.Text(this, "MOBILE_TYPE"); } set { RowValues.Set(this, "MOBILE_TYPE", value); } }
            public string MOBILE_MODEL_NAME { get { return RowValues.Text(this, "MOBILE_MODEL_NAME"); } set { RowValues.Set(this, "MOBILE_MODEL_NAME", value); } }
            public string MOBILE_HARDWARE_ID { get { return RowValues.Text(this, "MOBILE_HARDWARE_ID"); } set { RowValues.Set(this, "MOBILE_HARDWARE_ID", value); } }
            public string MOBILE_VENDOR_NAME { get { return RowValues.Text(this, "MOBILE_VENDOR_NAME"); } set { RowValues.Set(this, "MOBILE_VENDOR_NAME", value); } }
            public string EXTEND { get { return RowValues.Text(this, "EXTEND"); } set { RowValues.Set(this, "EXTEND", value); } }

            public bool IsCOMPLETE_DATENull() { return IsNull("COMPLETE_DATE"); }
            public bool IsCREATE_LOCAL_DATENull() { return IsNull("CREATE_LOCAL_DATE"); }
            public bool IsIMEINull() { return IsNull("IMEI"); }
            public bool IsOPER_USER_NAMENull() { return IsNull("OPER_USER_NAME"); }
        }

        public class MM_GIVE_FLOWRow : DataRow
        {
            internal MM_GIVE_FLOWRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string OPER_USER_ID { get { return RowValues.Text(this, "OPER_USER_ID"); } set { RowValues.Set(this, "OPER_USER_ID", value); } }
            public string PHONE_NUM { get { return RowValues.Text(this, "PHONE_NUM"); } set { RowValues.Set(this, "PHONE_NUM", value); } }
            public string IMEI { get { return RowValues.Text(this, "IMEI"); } set { RowValues.Set(this, "IMEI", value); } }
            public string PACKAGE_COMMAND { get { return RowValues.Text(this, "PACKAGE_COMMAND"); } set { RowValues.Set(this, "PACKAGE_COMMAND", value); } }
            public string PACKAGE_COMMAND_NAME { get { return RowValues.Text(this, "PACKAGE_COMMAND_NAME"); } set { RowValues.Set(this, "PACKAGE_COMMAND_NAME", value); } }
            public DateTime CLIENT_DEAL_DATE { get { return RowValues.Value<DateTime>(this, "CLIENT_DEAL_DATE"); } set { RowValues.Set(this, "CLIENT_DEAL_DATE", value); } }
            public string CLIENT_VERSION { get { return RowValues.Text(this, "CLIENT_VERSION"); } set { RowValues.Set(this, "CLIENT_VERSION", value); } }
            public string MARK_STATE { get { return RowValues.Text(this, "MARK_STATE"); } set { RowValues.Set(this, "MARK_STATE", value); } }
            public int TYPE { get { return RowValues.Value<int>(this, "TYPE"); } set { RowValues.Set(this, "TYPE", value); } }
        }
    }
}
