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
                this.HxASUvOn5U = base.Columns["ID"];
                this.vSpS1w82nG = base.Columns["WORK_ORDER_ID"];
                this.aS9SaXDYjF = base.Columns["CUST_NO"];
                this.c0rSQkfd0T = base.Columns["CUST_NAME"];
                this.lfjSXWitVc = base.Columns["PAY_NO"];
                this.afMS09jMGl = base.Columns["SERVICE_ID"];
                this.GO8S8DxbJD = base.Columns["PAY_METHOD"];
                this.yKGStONDdg = base.Columns["PAY_RATE"];
                this.u2WSpaSG7x = base.Columns["IS_MONTH_CYCLE"];
                this.eYlS9I0I9s = base.Columns["REMARK"];
                this.tBWSHhqTyw = base.Columns["OPER_USER_ID"];
                this.SbeSIEX5l5 = base.Columns["MODEL_ID"];
                this.pK4SkoDO7r = base.Columns["IMEI"];
                this.c1xSoMI4Nf = base.Columns["CURR_SYSTEM_VERSION"];
                this.FB8Sf3JtSZ = base.Columns["RUN_OPER_SYSTEM"];
                this.yh3SeWlbe8 = base.Columns["SUB_OPER_USER_ID"];
                this.yFMSDDfrle = base.Columns["CLIENT_TYPE"];
                this.tFhSPTkn5e = base.Columns["MOBILE_MAC_ADDR"];
                this.nPLSJmPyGJ = base.Columns["MOBILE_INST_ID"];
                this.YxISbaCAUU = base.Columns["LEV_CHANNEL_ID"];
                this.TqUSBmpEeM = base.Columns["IMSI"];
                this.EcFSFXKhAq = base.Columns["MOBILE_NUM"];
                this.PooS2TrJDB = base.Columns["CREATE_LOCAL_DATE"];
                this.Gd4STCThie = base.Columns["COMMIT_LOCAL_DATE"];
                this.gfiSdtnZor = base.Columns["DOWNLOAD_APPS"];
                this.oB0SMTQcma = base.Columns["DOWNLOAD_APPRPS"];
                this.YT9SrEpMHn = base.Columns["SUCCEE_APPS"];
                this.dBSSqNUNL1 = base.Columns["FAIL_APPS"];
                this.xaySmtxhFn = base.Columns["REPEAT_APPS"];
                this.rdlSV8a6De = base.Columns["COMPLETE_DATE"];
                this.zRkS642Ruy = base.Columns["IS_COMMIT_LOCAL_DATE_ERROR"];
                this.dhyS7H5Lpk = base.Columns["IS_CREATE_LOCAL_DATE_ERROR"];
                this.aNTSzv5NaF = base.Columns["OPER_USER_NAME"];
                this.Pmpuw2lMMr = base.Columns["MOBILE_CONN_TIME"];
                this.Lyiusyvbw0 = base.Columns["REAL_DL_APP_SIZE"];
                this.UNjugllIhX = base.Columns["REAL_DL_APP_TIME"];
                this.sI9uLvQmJo = base.Columns["INST_APP_SUCC_SIZE"];
                this.J8euWfu4DI = base.Columns["INST_APP_SUCC_TIME"];
                this.NqLuSFL1wI = base.Columns["CHECKSUM"];
                this.fYluu9nvJH = base.Columns["MOBILE_BRAND"];
                this.u4OuvI44wL = base.Columns["MOBILE_TYPE"];
                this.XhnucmOuk6 = base.Columns["MOBILE_MODEL_NAME"];
                this.Lx6uN0ZFQw = base.Columns["MOBILE_HARDWARE_ID"];
                this.XdNuxV1w4O = base.Columns["MOBILE_VENDOR_NAME"];
                this.M5luCj4Vp3 = base.Columns["EXTEND"];
            }
        }
    }
}

#pragma warning restore 1591
