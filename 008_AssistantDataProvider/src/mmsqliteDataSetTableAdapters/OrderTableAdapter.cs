/*
 * Reads and writes rows of an OrderDataTable in a SQLite database, using a SQLite connection whose
 * connection string comes from the application settings. One stored select command feeds both Fill
 * and GetData. The Update overloads push pending row changes through the adapter's own insert,
 * update and delete commands. Delete instead writes thirty original column values straight into
 * the delete command's parameters and runs it once, opening the connection only for that call if
 * it was closed. Every public method reaches the database through the Adapter, CommandCollection
 * and Connection properties rather than the fields directly.
 */
namespace AssistantDataProvider.mmsqliteDataSetTableAdapters {
  public partial class OrderTableAdapter : global::System.ComponentModel.Component {
    /// <summary>
    /// Creates the SQLite connection object and gives it the connection string held in the
    /// application settings, but does not open it; only Delete below opens a connection explicitly,
    /// and only around its own command.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitConnection() {
      // The settings string is copied into the connection once, here, so later changes to the
      // setting do not reach a connection object that already exists; the cast to DbConnection
      // just sets ConnectionString through the common base type.
      this._connection = new global::System.Data.SQLite.SQLiteConnection();
      ((global::System.Data.Common.DbConnection)(this._connection)).ConnectionString = global::AssistantDataProvider.Properties.Settings.Default.mmsqliteConnectionString;
    }
    /// <summary>
    /// Builds a command array with a single slot, index 0, holding the plain-text select that both
    /// Fill and GetData assign to the adapter before loading rows.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitCommandCollection() {
      this._commandCollection = new global::System.Data.SQLite.SQLiteCommand[1];
      // The command text is whatever the lookup call returns, and CommandType.Text makes the
      // provider run it as a literal SQL statement rather than as a table name or a stored
      // procedure.
      this._commandCollection[0] = new global::System.Data.SQLite.SQLiteCommand();
      // The command takes the Connection property, so the select runs on the same SQLite
      // connection that the rest of the adapter exposes.
      this._commandCollection[0].Connection = this.Connection;
      ((global::System.Data.Common.DbCommand)(this._commandCollection[0])).CommandText = global::yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(43372);
      ((global::System.Data.Common.DbCommand)(this._commandCollection[0])).CommandType = global::System.Data.CommandType.Text;
    }
    /// <summary>
    /// Loads the select's rows into a table the caller supplies and returns the count from the
    /// adapter's Fill, which counts rows added or refreshed; a query that returns no rows gives 0.
    /// Whether earlier contents survive depends on ClearBeforeFill.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Fill(mmsqliteDataSet.OrderDataTable dataTable) {
      // SelectCommand is reassigned on every call, so the adapter always runs the stored select
      // here, whatever SelectCommand held before.
      this.Adapter.SelectCommand = this.CommandCollection[0];
      // When ClearBeforeFill is true, existing rows are dropped first and the table ends up
      // holding only this query's result. When it is false, loaded rows are added alongside the
      // existing ones, or refresh matching rows if the table defines a primary key.
      if (((this.ClearBeforeFill == true))) {
        dataTable.Clear();
      }
      // The count covers only this load. For example, three rows read into a table that already
      // held five still returns 3.
      int returnValue = this.Adapter.Fill(dataTable);
      return returnValue;
    }
    /// <summary>
    /// Runs the same select as Fill, but into a new OrderDataTable created here. ClearBeforeFill
    /// therefore plays no part, the caller owns the returned table, and an empty result yields an
    /// empty table rather than null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual mmsqliteDataSet.OrderDataTable GetData() {
      // SelectCommand must be set before the Fill below, because the adapter runs whatever
      // SelectCommand holds at that moment.
      this.Adapter.SelectCommand = this.CommandCollection[0];
      mmsqliteDataSet.OrderDataTable dataTable = new mmsqliteDataSet.OrderDataTable();
      // The row count returned by Fill is discarded here; callers that need it can count the rows
      // of the returned table.
      this.Adapter.Fill(dataTable);
      return dataTable;
    }
    /// <summary>
    /// Sends every pending insert, change and deletion in the table to the database through the
    /// adapter's insert, update and delete commands. It returns the number of rows the adapter
    /// reports as updated, and a table with no pending changes gives 0. If a command affects no
    /// row, the adapter raises a concurrency exception unless it is set to continue on errors.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Update(mmsqliteDataSet.OrderDataTable dataTable) {
      return this.Adapter.Update(dataTable);
    }
    /// <summary>
    /// Works like the table overload but picks the table out of the data set by the name the lookup
    /// call returns. Only that table's pending changes are saved, not those of any other table in
    /// the set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Update(mmsqliteDataSet dataSet) {
      return this.Adapter.Update(dataSet, global::yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(44198));
    }
    /// <summary>
    /// Wraps the single row in a one-element array and hands it to the adapter. The result is 1
    /// when the row had a pending change that was written and 0 when the row was unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Update(global::System.Data.DataRow dataRow) {
      return this.Adapter.Update(new global::System.Data.DataRow[] {
                dataRow});
    }
    /// <summary>
    /// Passes the rows to the adapter as given. For each row the adapter runs the insert, update or
    /// delete command that matches its RowState and skips unchanged rows; an empty array writes
    /// nothing and returns 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Update(global::System.Data.DataRow[] dataRows) {
      return this.Adapter.Update(dataRows);
    }
    /// <summary>
    /// Deletes by original values, supplied as strings. Original_ID is required and fills parameter
    /// 0 on its own. Each of the other 29 columns fills a pair made of a flag and a value, so the
    /// delete command must carry 59 parameters: the ID first, then the pairs for USER_ID through F4
    /// in argument order. The method returns the row count that ExecuteNonQuery reports for that
    /// command.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0"), global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true), global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter"), global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual int Delete(string Original_ID, string Original_USER_ID, string Original_ACTIVATE_STATUS, string Original_CLIENT_OS_BITS, string Original_CLIENT_OS_NAME, string Original_CLIENT_OS_VERSION, string Original_TIMESTAMP, string Original_CREATE_USER_ID, string Original_FLAG, string Original_IMEI, string Original_IMSI, string Original_INSTALL_STATE, string Original_MAC, string Original_MM_VERSION, string Original_MOBILE_BRAND, string Original_MOBILE_TYPE, string Original_PACKAGE_ID, string Original_PACKAGE_VERSION, string Original_PHONE, string Original_REINSTALL, string Original_RESOURCE_ID, string Original_RESOURCE_NAME, string Original_RESOURCE_PACKAGE_NAME, string Original_RESOURCE_VERSION, string Original_MARK_STATE, string Original_F0, string Original_F1, string Original_F2, string Original_F3, string Original_F4) {
      // A null ID is rejected before any parameter is written or the connection is touched, using
      // ArgumentNullException with the name from the lookup call. Unlike every column below, the
      // ID has no flag slot.
      if ((Original_ID == null)) {
        throw new global::System.ArgumentNullException(global::yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(44212));
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((string)(Original_ID));
      }
      // Every paired column uses the same rule. A null argument puts 1 in the flag at the odd
      // index and DBNull in the value at the next even index; a non-null argument puts 0 in the
      // flag and the string in the value. For USER_ID, null gives Parameters[1]=1 and
      // Parameters[2]=DBNull, while "u1" gives Parameters[1]=0 and Parameters[2]="u1".
      if ((Original_USER_ID == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((string)(Original_USER_ID));
      }
      // Column n in argument order, counting USER_ID as 1, uses flag index 2n-1 and value index
      // 2n. ACTIVATE_STATUS is n=2, so it lands at 3 and 4.
      if ((Original_ACTIVATE_STATUS == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((string)(Original_ACTIVATE_STATUS));
      }
      // The flags are boxed integers 0 or 1, not booleans. Both slots of each pair are written on
      // every call, so no parameter keeps a value from an earlier Delete.
      if ((Original_CLIENT_OS_BITS == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((string)(Original_CLIENT_OS_BITS));
      }
      if ((Original_CLIENT_OS_NAME == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = ((string)(Original_CLIENT_OS_NAME));
      }
      if ((Original_CLIENT_OS_VERSION == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = ((string)(Original_CLIENT_OS_VERSION));
      }
      if ((Original_TIMESTAMP == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[11])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[11])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = ((string)(Original_TIMESTAMP));
      }
      if ((Original_CREATE_USER_ID == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[14])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[14])).Value = ((string)(Original_CREATE_USER_ID));
      }
      if ((Original_FLAG == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[15])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[16])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[15])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[16])).Value = ((string)(Original_FLAG));
      }
      // IMEI is the ninth paired column, so its flag sits at 2*9-1=17 and its value at 18.
      if ((Original_IMEI == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = ((string)(Original_IMEI));
      }
      if ((Original_IMSI == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[19])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[20])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[19])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[20])).Value = ((string)(Original_IMSI));
      }
      if ((Original_INSTALL_STATE == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[21])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[22])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[21])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[22])).Value = ((string)(Original_INSTALL_STATE));
      }
      if ((Original_MAC == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[24])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[24])).Value = ((string)(Original_MAC));
      }
      // MM_VERSION is the thirteenth pair, so it takes indices 25 and 26.
      if ((Original_MM_VERSION == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[25])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[26])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[25])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[26])).Value = ((string)(Original_MM_VERSION));
      }
      if ((Original_MOBILE_BRAND == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[27])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[27])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = ((string)(Original_MOBILE_BRAND));
      }
      if ((Original_MOBILE_TYPE == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[29])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[30])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[29])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[30])).Value = ((string)(Original_MOBILE_TYPE));
      }
      if ((Original_PACKAGE_ID == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[31])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[32])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[31])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[32])).Value = ((string)(Original_PACKAGE_ID));
      }
      if ((Original_PACKAGE_VERSION == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = ((string)(Original_PACKAGE_VERSION));
      }
      // PHONE is the eighteenth pair, so it takes 2*18-1=35 and 36.
      if ((Original_PHONE == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[35])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[36])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[35])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[36])).Value = ((string)(Original_PHONE));
      }
      if ((Original_REINSTALL == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[38])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[38])).Value = ((string)(Original_REINSTALL));
      }
      if ((Original_RESOURCE_ID == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[39])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[40])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[39])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[40])).Value = ((string)(Original_RESOURCE_ID));
      }
      if ((Original_RESOURCE_NAME == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = ((string)(Original_RESOURCE_NAME));
      }
      if ((Original_RESOURCE_PACKAGE_NAME == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = ((string)(Original_RESOURCE_PACKAGE_NAME));
      }
      if ((Original_RESOURCE_VERSION == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[45])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[46])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[45])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[46])).Value = ((string)(Original_RESOURCE_VERSION));
      }
      if ((Original_MARK_STATE == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[47])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[48])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[47])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[48])).Value = ((string)(Original_MARK_STATE));
      }
      // F0 through F4 follow the same pairing as the named columns. F0 is the 25th pair, so it
      // takes 49 and 50.
      if ((Original_F0 == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = ((string)(Original_F0));
      }
      if ((Original_F1 == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[51])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[52])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[51])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[52])).Value = ((string)(Original_F1));
      }
      if ((Original_F2 == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[53])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[54])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[53])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[54])).Value = ((string)(Original_F2));
      }
      if ((Original_F3 == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[55])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[56])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[55])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[56])).Value = ((string)(Original_F3));
      }
      // F4 is the 29th and last pair, and its value at index 58 is the highest parameter this
      // method writes. All parameters are filled before the connection state is read or changed.
      if ((Original_F4 == null)) {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[57])).Value = ((object)(1));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[58])).Value = global::System.DBNull.Value;
      }
      else {
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[57])).Value = ((object)(0));
        ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[58])).Value = ((string)(Original_F4));
      }
      // The state is captured before any opening, because the finally block compares against it to
      // leave the connection as the caller had it.
      global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
      // The test masks the Open bit instead of comparing for equality, because ConnectionState is
      // a flags enum and a connection that is open and busy also carries the Open bit.
      if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                  != global::System.Data.ConnectionState.Open)) {
        // Only a connection without the Open bit is opened here. One the caller already opened is
        // reused as it is.
        this.Adapter.DeleteCommand.Connection.Open();
      }
      try {
        // ExecuteNonQuery returns the number of rows the delete command affected, and that count
        // goes back to the caller unchanged.
        int returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
        return returnValue;
      }
      finally {
        // The finally runs whether ExecuteNonQuery returns or throws, and it closes the connection
        // only if it was Closed on entry. Entering Closed gives open, delete, close; entering Open
        // gives the delete alone, and the connection stays open for the caller.
        if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
          this.Adapter.DeleteCommand.Connection.Close();
        }
      }
    }
  }
}
