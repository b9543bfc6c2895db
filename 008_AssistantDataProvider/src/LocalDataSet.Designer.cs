#pragma warning disable 1591
namespace AssistantDataProvider {
    
    
    public partial class LocalDataSet : global::System.Data.DataSet {
        public partial class OrderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public OrderRow AddOrderRow(
                        string WORK_ORDER_ID, 
                        string CUST_NO, 
                        string CUST_NAME, 
                        string PAY_NO, 
                        string SERVICE_ID, 
                        string PAY_METHOD, 
                        int PAY_RATE, 
                        int IS_MONTH_CYCLE, 
                        string REMARK, 
                        string OPER_USER_ID, 
                        string MODEL_ID, 
                        string IMEI, 
                        string CURR_SYSTEM_VERSION, 
                        string RUN_OPER_SYSTEM, 
                        string SUB_OPER_USER_ID, 
                        string CLIENT_TYPE, 
                        string MOBILE_MAC_ADDR, 
                        string MOBILE_INST_ID, 
                        string LEV_CHANNEL_ID, 
                        string IMSI, 
                        string MOBILE_NUM, 
                        string CREATE_LOCAL_DATE, 
                        string COMMIT_LOCAL_DATE, 
                        string DOWNLOAD_APPS, 
                        string DOWNLOAD_APPRPS, 
                        string SUCCEE_APPS, 
                        string FAIL_APPS, 
                        string REPEAT_APPS, 
                        System.DateTime COMPLETE_DATE, 
                        int IS_COMMIT_LOCAL_DATE_ERROR, 
                        int IS_CREATE_LOCAL_DATE_ERROR, 
                        string OPER_USER_NAME, 
                        string MOBILE_CONN_TIME, 
                        string REAL_DL_APP_SIZE, 
                        string REAL_DL_APP_TIME, 
                        string INST_APP_SUCC_SIZE, 
                        string INST_APP_SUCC_TIME, 
                        string CHECKSUM, 
                        string MOBILE_BRAND, 
                        string MOBILE_TYPE, 
                        string MOBILE_MODEL_NAME, 
                        string MOBILE_HARDWARE_ID, 
                        string MOBILE_VENDOR_NAME, 
                        string EXTEND) {
                OrderRow rowOrderRow = ((OrderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        WORK_ORDER_ID,
                        CUST_NO,
                        CUST_NAME,
                        PAY_NO,
                        SERVICE_ID,
                        PAY_METHOD,
                        PAY_RATE,
                        IS_MONTH_CYCLE,
                        REMARK,
                        OPER_USER_ID,
                        MODEL_ID,
                        IMEI,
                        CURR_SYSTEM_VERSION,
                        RUN_OPER_SYSTEM,
                        SUB_OPER_USER_ID,
                        CLIENT_TYPE,
                        MOBILE_MAC_ADDR,
                        MOBILE_INST_ID,
                        LEV_CHANNEL_ID,
                        IMSI,
                        MOBILE_NUM,
                        CREATE_LOCAL_DATE,
                        COMMIT_LOCAL_DATE,
                        DOWNLOAD_APPS,
                        DOWNLOAD_APPRPS,
                        SUCCEE_APPS,
                        FAIL_APPS,
                        REPEAT_APPS,
                        COMPLETE_DATE,
                        IS_COMMIT_LOCAL_DATE_ERROR,
                        IS_CREATE_LOCAL_DATE_ERROR,
                        OPER_USER_NAME,
                        MOBILE_CONN_TIME,
                        REAL_DL_APP_SIZE,
                        REAL_DL_APP_TIME,
                        INST_APP_SUCC_SIZE,
                        INST_APP_SUCC_TIME,
                        CHECKSUM,
                        MOBILE_BRAND,
                        MOBILE_TYPE,
                        MOBILE_MODEL_NAME,
                        MOBILE_HARDWARE_ID,
                        MOBILE_VENDOR_NAME,
                        EXTEND};
                rowOrderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOrderRow);
                return rowOrderRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public OrderRow FindByID(long ID) {
                return ((OrderRow)(this.Rows.Find(new object[] {
                            ID})));
            }
            
            /// <summary>
            ///Returns a strongly-typed enumerator for all items in the collection.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            ///Clones the DataTable.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                OrderDataTable cln = ((OrderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            ///Creates a new instance of the DataTable class.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OrderDataTable();
            }
            
            /// <summary>
            ///Initialize the columns.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnWORK_ORDER_ID = base.Columns["WORK_ORDER_ID"];
                this.columnCUST_NO = base.Columns["CUST_NO"];
                this.columnCUST_NAME = base.Columns["CUST_NAME"];
                this.columnPAY_NO = base.Columns["PAY_NO"];
                this.columnSERVICE_ID = base.Columns["SERVICE_ID"];
                this.columnPAY_METHOD = base.Columns["PAY_METHOD"];
                this.columnPAY_RATE = base.Columns["PAY_RATE"];
                this.columnIS_MONTH_CYCLE = base.Columns["IS_MONTH_CYCLE"];
                this.columnREMARK = base.Columns["REMARK"];
                this.columnOPER_USER_ID = base.Columns["OPER_USER_ID"];
                this.columnMODEL_ID = base.Columns["MODEL_ID"];
                this.columnIMEI = base.Columns["IMEI"];
                this.columnCURR_SYSTEM_VERSION = base.Columns["CURR_SYSTEM_VERSION"];
                this.columnRUN_OPER_SYSTEM = base.Columns["RUN_OPER_SYSTEM"];
                this.columnSUB_OPER_USER_ID = base.Columns["SUB_OPER_USER_ID"];
                this.columnCLIENT_TYPE = base.Columns["CLIENT_TYPE"];
                this.columnMOBILE_MAC_ADDR = base.Columns["MOBILE_MAC_ADDR"];
                this.columnMOBILE_INST_ID = base.Columns["MOBILE_INST_ID"];
                this.columnLEV_CHANNEL_ID = base.Columns["LEV_CHANNEL_ID"];
                this.columnIMSI = base.Columns["IMSI"];
                this.columnMOBILE_NUM = base.Columns["MOBILE_NUM"];
                this.columnCREATE_LOCAL_DATE = base.Columns["CREATE_LOCAL_DATE"];
                this.columnCOMMIT_LOCAL_DATE = base.Columns["COMMIT_LOCAL_DATE"];
                this.columnDOWNLOAD_APPS = base.Columns["DOWNLOAD_APPS"];
                this.columnDOWNLOAD_APPRPS = base.Columns["DOWNLOAD_APPRPS"];
                this.columnSUCCEE_APPS = base.Columns["SUCCEE_APPS"];
                this.columnFAIL_APPS = base.Columns["FAIL_APPS"];
                this.columnREPEAT_APPS = base.Columns["REPEAT_APPS"];
                this.columnCOMPLETE_DATE = base.Columns["COMPLETE_DATE"];
                this.columnIS_COMMIT_LOCAL_DATE_ERROR = base.Columns["IS_COMMIT_LOCAL_DATE_ERROR"];
                this.columnIS_CREATE_LOCAL_DATE_ERROR = base.Columns["IS_CREATE_LOCAL_DATE_ERROR"];
                this.columnOPER_USER_NAME = base.Columns["OPER_USER_NAME"];
                this.columnMOBILE_CONN_TIME = base.Columns["MOBILE_CONN_TIME"];
                this.columnREAL_DL_APP_SIZE = base.Columns["REAL_DL_APP_SIZE"];
                this.columnREAL_DL_APP_TIME = base.Columns["REAL_DL_APP_TIME"];
                this.columnINST_APP_SUCC_SIZE = base.Columns["INST_APP_SUCC_SIZE"];
                this.columnINST_APP_SUCC_TIME = base.Columns["INST_APP_SUCC_TIME"];
                this.columnCHECKSUM = base.Columns["CHECKSUM"];
                this.columnMOBILE_BRAND = base.Columns["MOBILE_BRAND"];
                this.columnMOBILE_TYPE = base.Columns["MOBILE_TYPE"];
                this.columnMOBILE_MODEL_NAME = base.Columns["MOBILE_MODEL_NAME"];
                this.columnMOBILE_HARDWARE_ID = base.Columns["MOBILE_HARDWARE_ID"];
                this.columnMOBILE_VENDOR_NAME = base.Columns["MOBILE_VENDOR_NAME"];
                this.columnEXTEND = base.Columns["EXTEND"];
            }
        }
    }
}

#pragma warning restore 1591
