/*
 * Maps rows of the local MM_GIVE_FLOW table to LocalMMFlowRecord objects and writes their mark
 * state back. Bind must run first: it stores the table and a row-update callback in static fields
 * that Build and Mark both read, so every instance shares them and a later Bind affects all of
 * them. Build copies the row's columns into public fields and keeps the row. Mark then changes the
 * state in both places and passes the row to the callback.
 */
using AssistantDataProvider.LocalDataSetTableAdapters;
using System;
using System.Data;
namespace AssistantDataProvider
{
    /// <summary>
    /// 续充流水记录(本地)
    /// </summary>
    public class LocalMMFlowRecord
    {
        /// <summary>
        /// 支付类型
        /// </summary>
        public enum FlowType
        {
            /// <summary>
            /// 赠送
            /// </summary>
            Give,
            /// <summary>
            /// 支付
            /// </summary>
            Pay,
            /// <summary>
            /// 接收(存储时的支付类型)
            /// </summary>
            Rece = Pay
        }
        /// <summary>
        /// 支付类型
        /// </summary>
        public FlowType Type;
        /// <summary>
        ///  唯一流水表, 主键
        /// </summary>
        public long ID;
        /// <summary>
        ///  系统编号
        /// </summary>
        public string OPER_USER_ID;
        /// <summary>
        /// 手机号码, =IMEI
        /// </summary>
        public string PHONE_NUM;
        /// <summary>
        /// 客户端设备IMEI(SM-A3000=>PkgId)
        /// </summary>
        public string IMEI;
        /// <summary>
        /// 指令代码，如：（RMT:KTF_KTW_A_（500M）； RMT:KTF_KTW_A_（1G）；RMT:KTF_KTW_A_（2G）；）
        /// </summary>
        public string PACKAGE_COMMAND;
        /// <summary>
        /// 指令名称，如：（KTF_KTW_A_（500M）；KTF_KTW_A_（1G）；KTF_KTW_A_（2G）;）
        /// </summary>
        public string PACKAGE_COMMAND_NAME;
        /// <summary>
        /// 办理时间
        /// </summary>
        public DateTime CLIENT_DEAL_DATE;
        /// <summary>
        /// 客户端版本号（号立方客户端版本号 |号码宝客户端版本号
        /// </summary>
        public string CLIENT_VERSION;
        /// <summary>
        /// 成功标识：PENDING（挂起），FAILED（失败），SUCCESSFUL（成功）；标识符可根据业务有所变化；如不需要可不赋值；
        /// </summary>
        public string MARK_STATE;

        /// <summary>
        /// Named values for MARK_STATE; Mark itself accepts any string, and UPLOADED_VERSION reuses
        /// SUCCESSFUL's text.
        /// </summary>
        public const string PENDING = "PENDING";
        public const string FAILED = "FAILED";
        public const string SUCCESSFUL = "SUCCESSFUL";
        /// <summary>
        /// Mark of a record the robot has uploaded.
        /// </summary>
        public const string UPLOADED_VERSION = SUCCESSFUL;

        /// <summary>
        /// Row the record was read from; only Build sets it, so Mark needs a record created by
        /// Build.
        /// </summary>
        private DataRow xr;
        /// <summary>
        /// Static, so all records read column positions from the most recently bound table.
        /// </summary>
        private static LocalDataSet.MM_GIVE_FLOWDataTable table0;
        private static System.Action<DataRow> UpdateDataRow;

        public static void Bind(
                LocalDataSet.MM_GIVE_FLOWDataTable table
                ,
                System.Action<System.Data.DataRow> updateAction
            )
        {
            LocalMMFlowRecord.table0 = table;
            UpdateDataRow = updateAction;
        }


        public static LocalMMFlowRecord Build(System.Data.DataRow row)
        {

            LocalDataSet.MM_GIVE_FLOWDataTable table = LocalMMFlowRecord.table0;
            LocalMMFlowRecord rs = new LocalMMFlowRecord();
            {
                // The .Value calls need ID, CLIENT_DEAL_DATE and TYPE to hold a long, DateTime and
                // int; a DBNull or another type makes the as cast null and .Value throws
                // InvalidOperationException.
                rs.ID = (row[table.IDColumn] as System.Nullable<long>).Value;
                rs.OPER_USER_ID = row[table.OPER_USER_IDColumn] as string;
                rs.PHONE_NUM = row[table.PHONE_NUMColumn] as string;
                rs.IMEI = row[table.IMEIColumn] as string;
                rs.PACKAGE_COMMAND = row[table.PACKAGE_COMMANDColumn] as string;
                rs.PACKAGE_COMMAND_NAME = row[table.PACKAGE_COMMAND_NAMEColumn] as string;
                rs.CLIENT_DEAL_DATE = (row[table.CLIENT_DEAL_DATEColumn] as System.Nullable<DateTime>).Value;
                rs.CLIENT_VERSION = row[table.CLIENT_VERSIONColumn] as string;
                rs.MARK_STATE = row[table.MARK_STATEColumn] as string;
                System.Nullable<int> ft = row[table.TYPEColumn] as System.Nullable<int>;
                // TYPE 0 gives Give and any other integer gives Pay, so 1 and 2 both become Pay;
                // Rece has Pay's value 1.
                rs.Type = ft.Value == 0 ? LocalMMFlowRecord.FlowType.Give : LocalMMFlowRecord.FlowType.Pay;
                rs.xr = row;
                return rs;
            }
        }
        /// <summary>
        /// Sets the field and the kept row to the same state, then hands the row to the callback
        /// from Bind to store it.
        /// </summary>
        public void Mark(string state)
        {
            LocalDataSet.MM_GIVE_FLOWDataTable table = LocalMMFlowRecord.table0;
            MARK_STATE = state;
            xr[table.MARK_STATEColumn] = state;
            UpdateDataRow(xr);
        }
    }

    /// <summary>
    /// Adds no members of its own; everything comes from GetMobileModelRsp.
    /// </summary>
    public class LocalMobileModelRsp : WebDataType.GetMobileModelRsp
    {

    }
}
