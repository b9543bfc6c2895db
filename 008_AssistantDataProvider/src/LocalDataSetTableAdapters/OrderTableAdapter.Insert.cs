/*
 * Writes one order record to the database through the adapter's prepared insert command. Insert
 * copies its 44 arguments, in order, into InsertCommand.Parameters[0] through [43]. Each null
 * string or empty nullable becomes DBNull.Value, and the command then runs. It opens the command's
 * connection only when it is not already open, and in a finally block closes it only if it started
 * closed, so a caller that opened the connection itself keeps it open. The parameter values live
 * on the command object, so each call overwrites the values left by the previous call.
 */
namespace AssistantDataProvider.LocalDataSetTableAdapters
{
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class OrderTableAdapter
    {
	/// <summary>
	/// Returns the affected-row count from ExecuteNonQuery. Argument position is the only link to
	/// the SQL: the nth argument goes into Parameters[n-1]. Adding, removing or reordering an
	/// argument therefore means changing the matching index here and the parameter order in the
	/// insert command together. Every parameter is set on every call, so no value from an earlier
	/// call carries into this one. Because the values are written onto one shared command object,
	/// calls on the same instance must run one at a time.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    	[global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
    	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    	[global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    	public virtual int Insert(string WORK_ORDER_ID, string CUST_NO, string CUST_NAME, string PAY_NO, string SERVICE_ID, string PAY_METHOD, global::System.Nullable<int> PAY_RATE, global::System.Nullable<int> IS_MONTH_CYCLE, string REMARK, string OPER_USER_ID, string MODEL_ID, string IMEI, string CURR_SYSTEM_VERSION, string RUN_OPER_SYSTEM, string SUB_OPER_USER_ID, string CLIENT_TYPE, string MOBILE_MAC_ADDR, string MOBILE_INST_ID, string LEV_CHANNEL_ID, string IMSI, string MOBILE_NUM, string CREATE_LOCAL_DATE, string COMMIT_LOCAL_DATE, string DOWNLOAD_APPS, string DOWNLOAD_APPRPS, string SUCCEE_APPS, string FAIL_APPS, string REPEAT_APPS, global::System.Nullable<global::System.DateTime> COMPLETE_DATE, global::System.Nullable<int> IS_COMMIT_LOCAL_DATE_ERROR, global::System.Nullable<int> IS_CREATE_LOCAL_DATE_ERROR, string OPER_USER_NAME, string MOBILE_CONN_TIME, string REAL_DL_APP_SIZE, string REAL_DL_APP_TIME, string INST_APP_SUCC_SIZE, string INST_APP_SUCC_TIME, string CHECKSUM, string MOBILE_BRAND, string MOBILE_TYPE, string MOBILE_MODEL_NAME, string MOBILE_HARDWARE_ID, string MOBILE_VENDOR_NAME, string EXTEND)
    	{
    		// Every string argument follows this pattern. Null becomes DBNull.Value so the column
    		// receives SQL NULL, while any other string, including an empty one, is stored exactly
    		// as given.
    		if ((WORK_ORDER_ID == null))
    		{
    			// A plain C# null in a parameter's Value is not the ADO.NET marker for a database
    			// NULL; DBNull.Value is.
    			this.Adapter.InsertCommand.Parameters[0].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			// The cast to string changes nothing, since the argument is already a string.
    			this.Adapter.InsertCommand.Parameters[0].Value = ((string)(WORK_ORDER_ID));
    		}
    		if ((CUST_NO == null))
    		{
    			this.Adapter.InsertCommand.Parameters[1].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[1].Value = ((string)(CUST_NO));
    		}
    		if ((CUST_NAME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[2].Value = ((string)(CUST_NAME));
    		}
    		if ((PAY_NO == null))
    		{
    			this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[3].Value = ((string)(PAY_NO));
    		}
    		if ((SERVICE_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[4].Value = ((string)(SERVICE_ID));
    		}
    		if ((PAY_METHOD == null))
    		{
    			this.Adapter.InsertCommand.Parameters[5].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[5].Value = ((string)(PAY_METHOD));
    		}
    		// Nullable ints are tested with HasValue, so the branches are the reverse of the
    		// string checks: a present value is unwrapped and a missing one becomes DBNull. For
    		// example, PAY_RATE = 5 stores 5 and PAY_RATE = null stores NULL.
    		if ((PAY_RATE.HasValue == true))
    		{
    			this.Adapter.InsertCommand.Parameters[6].Value = ((int)(PAY_RATE.Value));
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
    		}
    		if ((IS_MONTH_CYCLE.HasValue == true))
    		{
    			this.Adapter.InsertCommand.Parameters[7].Value = ((int)(IS_MONTH_CYCLE.Value));
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
    		}
    		// From here the string arguments again map one-to-one onto Parameters[8] onward. The
    		// index is always the argument's zero-based position in the method signature.
    		if ((REMARK == null))
    		{
    			this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[8].Value = ((string)(REMARK));
    		}
    		if ((OPER_USER_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[9].Value = ((string)(OPER_USER_ID));
    		}
    		if ((MODEL_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[10].Value = ((string)(MODEL_ID));
    		}
    		if ((IMEI == null))
    		{
    			this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[11].Value = ((string)(IMEI));
    		}
    		if ((CURR_SYSTEM_VERSION == null))
    		{
    			this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[12].Value = ((string)(CURR_SYSTEM_VERSION));
    		}
    		if ((RUN_OPER_SYSTEM == null))
    		{
    			this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[13].Value = ((string)(RUN_OPER_SYSTEM));
    		}
    		if ((SUB_OPER_USER_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[14].Value = ((string)(SUB_OPER_USER_ID));
    		}
    		if ((CLIENT_TYPE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[15].Value = ((string)(CLIENT_TYPE));
    		}
    		if ((MOBILE_MAC_ADDR == null))
    		{
    			this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[16].Value = ((string)(MOBILE_MAC_ADDR));
    		}
    		if ((MOBILE_INST_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[17].Value = ((string)(MOBILE_INST_ID));
    		}
    		if ((LEV_CHANNEL_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[18].Value = ((string)(LEV_CHANNEL_ID));
    		}
    		if ((IMSI == null))
    		{
    			this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[19].Value = ((string)(IMSI));
    		}
    		if ((MOBILE_NUM == null))
    		{
    			this.Adapter.InsertCommand.Parameters[20].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[20].Value = ((string)(MOBILE_NUM));
    		}
    		// CREATE_LOCAL_DATE and COMMIT_LOCAL_DATE are text, not DateTime, so no date parsing
    		// or validation happens here. Whatever string is passed is what gets written.
    		if ((CREATE_LOCAL_DATE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[21].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[21].Value = ((string)(CREATE_LOCAL_DATE));
    		}
    		if ((COMMIT_LOCAL_DATE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[22].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[22].Value = ((string)(COMMIT_LOCAL_DATE));
    		}
    		// The app-list columns are plain strings, and no format inside them is checked or
    		// built here.
    		if ((DOWNLOAD_APPS == null))
    		{
    			this.Adapter.InsertCommand.Parameters[23].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[23].Value = ((string)(DOWNLOAD_APPS));
    		}
    		if ((DOWNLOAD_APPRPS == null))
    		{
    			this.Adapter.InsertCommand.Parameters[24].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[24].Value = ((string)(DOWNLOAD_APPRPS));
    		}
    		if ((SUCCEE_APPS == null))
    		{
    			this.Adapter.InsertCommand.Parameters[25].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[25].Value = ((string)(SUCCEE_APPS));
    		}
    		if ((FAIL_APPS == null))
    		{
    			this.Adapter.InsertCommand.Parameters[26].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[26].Value = ((string)(FAIL_APPS));
    		}
    		if ((REPEAT_APPS == null))
    		{
    			this.Adapter.InsertCommand.Parameters[27].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[27].Value = ((string)(REPEAT_APPS));
    		}
    		// COMPLETE_DATE is the only DateTime argument. A null value writes NULL rather than a
    		// default date such as DateTime.MinValue.
    		if ((COMPLETE_DATE.HasValue == true))
    		{
    			this.Adapter.InsertCommand.Parameters[28].Value = ((System.DateTime)(COMPLETE_DATE.Value));
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[28].Value = global::System.DBNull.Value;
    		}
    		// Both error flags are nullable ints passed through unchanged. Nothing here limits
    		// them to 0 or 1.
    		if ((IS_COMMIT_LOCAL_DATE_ERROR.HasValue == true))
    		{
    			this.Adapter.InsertCommand.Parameters[29].Value = ((int)(IS_COMMIT_LOCAL_DATE_ERROR.Value));
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[29].Value = global::System.DBNull.Value;
    		}
    		if ((IS_CREATE_LOCAL_DATE_ERROR.HasValue == true))
    		{
    			this.Adapter.InsertCommand.Parameters[30].Value = ((int)(IS_CREATE_LOCAL_DATE_ERROR.Value));
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[30].Value = global::System.DBNull.Value;
    		}
    		if ((OPER_USER_NAME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[31].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[31].Value = ((string)(OPER_USER_NAME));
    		}
    		if ((MOBILE_CONN_TIME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[32].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[32].Value = ((string)(MOBILE_CONN_TIME));
    		}
    		if ((REAL_DL_APP_SIZE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[33].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[33].Value = ((string)(REAL_DL_APP_SIZE));
    		}
    		if ((REAL_DL_APP_TIME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[34].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[34].Value = ((string)(REAL_DL_APP_TIME));
    		}
    		if ((INST_APP_SUCC_SIZE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[35].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[35].Value = ((string)(INST_APP_SUCC_SIZE));
    		}
    		if ((INST_APP_SUCC_TIME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[36].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[36].Value = ((string)(INST_APP_SUCC_TIME));
    		}
    		if ((CHECKSUM == null))
    		{
    			this.Adapter.InsertCommand.Parameters[37].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[37].Value = ((string)(CHECKSUM));
    		}
    		if ((MOBILE_BRAND == null))
    		{
    			this.Adapter.InsertCommand.Parameters[38].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[38].Value = ((string)(MOBILE_BRAND));
    		}
    		if ((MOBILE_TYPE == null))
    		{
    			this.Adapter.InsertCommand.Parameters[39].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[39].Value = ((string)(MOBILE_TYPE));
    		}
    		if ((MOBILE_MODEL_NAME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[40].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[40].Value = ((string)(MOBILE_MODEL_NAME));
    		}
    		if ((MOBILE_HARDWARE_ID == null))
    		{
    			this.Adapter.InsertCommand.Parameters[41].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[41].Value = ((string)(MOBILE_HARDWARE_ID));
    		}
    		if ((MOBILE_VENDOR_NAME == null))
    		{
    			this.Adapter.InsertCommand.Parameters[42].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[42].Value = ((string)(MOBILE_VENDOR_NAME));
    		}
    		// Index 43 is the last slot, so the insert command must expose at least 44 parameters
    		// or this indexer throws.
    		if ((EXTEND == null))
    		{
    			this.Adapter.InsertCommand.Parameters[43].Value = global::System.DBNull.Value;
    		}
    		else
    		{
    			this.Adapter.InsertCommand.Parameters[43].Value = ((string)(EXTEND));
    		}
    		// The state is captured before any change so the finally block can tell whether this
    		// call was the one that opened the connection.
    		global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
    		// ConnectionState is a flags enum, so Open is tested with a bitwise AND. Closed (0) &
    		// Open (1) gives 0, which is not Open, so the connection is opened. An already open
    		// connection gives Open and is left alone.
    		if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
    					!= global::System.Data.ConnectionState.Open))
    		{
    			// Opening happens before the try block, so if Open throws there is nothing to
    			// close and the exception goes straight to the caller.
    			this.Adapter.InsertCommand.Connection.Open();
    		}
    		try
    		{
    			// ExecuteNonQuery returns the number of rows the database reports as affected. A
    			// database error is thrown from here and still passes through the finally block
    			// before reaching the caller.
    			int returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
    			return returnValue;
    		}
    		finally
    		{
    			// Only a connection this call opened is closed. If the caller already had it open,
    			// for example to run several inserts in a row, previousConnectionState is Open and
    			// the connection stays open afterwards.
    			if ((previousConnectionState == global::System.Data.ConnectionState.Closed))
    			{
    				// Closing here runs on both success and failure, so a connection opened by
    				// this call is never left open after an exception from ExecuteNonQuery.
    				this.Adapter.InsertCommand.Connection.Close();
    			}
    		}
        }
    }
}
#pragma warning restore 1591
