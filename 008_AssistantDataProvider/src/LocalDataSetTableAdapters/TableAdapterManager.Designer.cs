using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace AssistantDataProvider.LocalDataSetTableAdapters
{
  [DesignerCategory("code")]
  [ToolboxItem(true)]
  [HelpKeyword("vs.data.TableAdapterManager")]
  [DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterManagerDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
  public class TableAdapterManager : Component
  {
    private TableAdapterManager.UpdateOrderOption m_updateOrder;
    private MM_GIVE_FLOWTableAdapter _mM_GIVE_FLOWTableAdapter;
    private OrderTableAdapter _orderTableAdapter;
    private bool _backupDataSetBeforeUpdate;
    private IDbConnection _connection;

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    public TableAdapterManager.UpdateOrderOption UpdateOrder
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this.m_updateOrder;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this.m_updateOrder = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [EditorAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterManagerPropertyEditor, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor")]
    public MM_GIVE_FLOWTableAdapter MM_GIVE_FLOWTableAdapter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._mM_GIVE_FLOWTableAdapter;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._mM_GIVE_FLOWTableAdapter = value;
    }

    [EditorAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterManagerPropertyEditor, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor")]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    public OrderTableAdapter OrderTableAdapter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._orderTableAdapter;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._orderTableAdapter = value;
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    public bool BackupDataSetBeforeUpdate
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => this._backupDataSetBeforeUpdate;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._backupDataSetBeforeUpdate = value;
    }

    [BrowsableAttribute(false)]
    [DebuggerNonUserCode]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    public IDbConnection Connection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (this._connection != null)
          return this._connection;
        return this._mM_GIVE_FLOWTableAdapter != null && this._mM_GIVE_FLOWTableAdapter.Connection != null ? this._mM_GIVE_FLOWTableAdapter.Connection : (this._orderTableAdapter != null && this._orderTableAdapter.Connection != null ? this._orderTableAdapter.Connection : (IDbConnection) null);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => this._connection = value;
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [BrowsableAttribute(false)]
    [DebuggerNonUserCode]
    public int TableAdapterInstanceCount
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        int num = 0;
        if (this._mM_GIVE_FLOWTableAdapter != null)
          ++num;
        if (this._orderTableAdapter != null)
          ++num;
        return num;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    private int UpdateUpdatedRows(
      LocalDataSet dataSet,
      List<DataRow> allChangedRows,
      List<DataRow> allAddedRows)
    {
      int input = 0;
      if (!yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(116) && this._mM_GIVE_FLOWTableAdapter != null)
      {
        DataRow[] rows = dataSet.MM_GIVE_FLOW.Select((string) null, (string) null, DataViewRowState.ModifiedCurrent);
        DataRow[] dataRowArray = this.GetRealUpdatedRows(rows, allAddedRows);
        if (dataRowArray != null && dataRowArray.Length != 0)
        {
          input += this._mM_GIVE_FLOWTableAdapter.Update(dataRowArray);
          allChangedRows.AddRange((IEnumerable<DataRow>) dataRowArray);
        }
      }
      if (this._orderTableAdapter != null)
      {
        DataRow[] rows = dataSet.Order.Select((string) null, (string) null, DataViewRowState.ModifiedCurrent);
        DataRow[] dataRowArray = this.GetRealUpdatedRows(rows, allAddedRows);
        if (dataRowArray != null && dataRowArray.Length != 0)
        {
          input += this._orderTableAdapter.Update(dataRowArray);
          allChangedRows.AddRange((IEnumerable<DataRow>) dataRowArray);
        }
      }
      return input;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    private int UpdateInsertedRows(LocalDataSet dataSet, List<DataRow> allAddedRows)
    {
      int input = 0;
      if (!yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(120) && this._mM_GIVE_FLOWTableAdapter != null)
      {
        DataRow[] rows = dataSet.MM_GIVE_FLOW.Select((string) null, (string) null, DataViewRowState.Added);
        if (rows != null && rows.Length != 0)
        {
          input += this._mM_GIVE_FLOWTableAdapter.Update(rows);
          allAddedRows.AddRange((IEnumerable<DataRow>) rows);
        }
      }
      if (this._orderTableAdapter != null)
      {
        DataRow[] rows = dataSet.Order.Select((string) null, (string) null, DataViewRowState.Added);
        if (rows != null && rows.Length != 0)
        {
          input += this._orderTableAdapter.Update(rows);
          allAddedRows.AddRange((IEnumerable<DataRow>) rows);
        }
      }
      return input;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    private int UpdateDeletedRows(LocalDataSet dataSet, List<DataRow> allChangedRows)
    {
      int input = 0;
      if (!yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(124) && this._orderTableAdapter != null)
      {
        DataRow[] rows = dataSet.Order.Select((string) null, (string) null, DataViewRowState.Deleted);
        if (rows != null && rows.Length != 0)
        {
          input += this._orderTableAdapter.Update(rows);
          allChangedRows.AddRange((IEnumerable<DataRow>) rows);
        }
      }
      if (this._mM_GIVE_FLOWTableAdapter != null)
      {
        DataRow[] rows = dataSet.MM_GIVE_FLOW.Select((string) null, (string) null, DataViewRowState.Deleted);
        if (rows != null && rows.Length != 0)
        {
          input += this._mM_GIVE_FLOWTableAdapter.Update(rows);
          allChangedRows.AddRange((IEnumerable<DataRow>) rows);
        }
      }
      return input;
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    [MethodImpl(MethodImplOptions.NoInlining)]
    private DataRow[] GetRealUpdatedRows(DataRow[] rows, List<DataRow> allAddedRows)
    {
      if (rows == null || rows.Length < 1 || allAddedRows == null || allAddedRows.Count < 1)
        return rows;
      List<DataRow> dataRowList = new List<DataRow>();
      for (int index = 0; index < rows.Length; ++index)
      {
        DataRow dataRow = rows[index];
        if (!allAddedRows.Contains(dataRow))
          dataRowList.Add(dataRow);
      }
      return dataRowList.ToArray();
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int UpdateAll(LocalDataSet dataSet)
    {
      if (dataSet == null)
        throw new ArgumentNullException(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(104030));
      if (!dataSet.HasChanges())
        return 0;
      if (this._mM_GIVE_FLOWTableAdapter != null && !this.MatchTableAdapterConnection(this._mM_GIVE_FLOWTableAdapter.Connection))
        throw new ArgumentException(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(104048));
      if (this._orderTableAdapter != null && !this.MatchTableAdapterConnection(this._orderTableAdapter.Connection))
        throw new ArgumentException(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(104160));
      IDbConnection connection = this.Connection;
      if (connection == null)
        throw new ApplicationException(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(104272));
      bool flag = false;
      if ((connection.State & ConnectionState.Broken) == ConnectionState.Broken)
        connection.Close();
      if (connection.State == ConnectionState.Closed)
      {
        connection.Open();
        flag = true;
      }
      IDbTransaction dbTransaction = connection.BeginTransaction();
      if (dbTransaction == null)
        throw new ApplicationException(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(104462));
      List<DataRow> allAddedRows = new List<DataRow>();
      List<DataRow> dataRowList = new List<DataRow>();
      List<DataAdapter> dataAdapterList = new List<DataAdapter>();
      Dictionary<object, IDbConnection> dictionary = new Dictionary<object, IDbConnection>();
      int input = 0;
      DataSet backupDataSet = (DataSet) null;
      if (this.BackupDataSetBeforeUpdate)
      {
        backupDataSet = new DataSet();
        backupDataSet.Merge((DataSet) dataSet);
      }
      try
      {
        if (this._mM_GIVE_FLOWTableAdapter != null)
        {
          dictionary.Add((object) this._mM_GIVE_FLOWTableAdapter, this._mM_GIVE_FLOWTableAdapter.Connection);
          this._mM_GIVE_FLOWTableAdapter.Connection = (SQLiteConnection) connection;
          this._mM_GIVE_FLOWTableAdapter.Transaction = (SQLiteTransaction) dbTransaction;
          if (((DataAdapter) this._mM_GIVE_FLOWTableAdapter.Adapter).AcceptChangesDuringUpdate)
          {
            ((DataAdapter) this._mM_GIVE_FLOWTableAdapter.Adapter).AcceptChangesDuringUpdate = false;
            dataAdapterList.Add((DataAdapter) this._mM_GIVE_FLOWTableAdapter.Adapter);
          }
        }
        if (this._orderTableAdapter != null)
        {
          dictionary.Add((object) this._orderTableAdapter, this._orderTableAdapter.Connection);
          this._orderTableAdapter.Connection = (SQLiteConnection) connection;
          this._orderTableAdapter.Transaction = (SQLiteTransaction) dbTransaction;
          if (((DataAdapter) this._orderTableAdapter.Adapter).AcceptChangesDuringUpdate)
          {
            ((DataAdapter) this._orderTableAdapter.Adapter).AcceptChangesDuringUpdate = false;
            dataAdapterList.Add((DataAdapter) this._orderTableAdapter.Adapter);
          }
        }
        if (this.UpdateOrder == TableAdapterManager.UpdateOrderOption.UpdateInsertDelete)
        {
          input += this.UpdateUpdatedRows(dataSet, dataRowList, allAddedRows);
          input += this.UpdateInsertedRows(dataSet, allAddedRows);
        }
        else
        {
          input += this.UpdateInsertedRows(dataSet, allAddedRows);
          input += this.UpdateUpdatedRows(dataSet, dataRowList, allAddedRows);
        }
        input += this.UpdateDeletedRows(dataSet, dataRowList);
        dbTransaction.Commit();
        if (allAddedRows.Count > 0)
        {
          DataRow[] array = new DataRow[allAddedRows.Count];
          allAddedRows.CopyTo(array);
          foreach (DataRow dataRow in array)
            dataRow.AcceptChanges();
        }
        if (dataRowList.Count > 0)
        {
          DataRow[] array = new DataRow[dataRowList.Count];
          dataRowList.CopyTo(array);
          foreach (DataRow dataRow in array)
            dataRow.AcceptChanges();
        }
      }
      catch (Exception ex)
      {
        dbTransaction.Rollback();
        if (this.BackupDataSetBeforeUpdate)
        {
          dataSet.Clear();
          dataSet.Merge(backupDataSet);
        }
        else if (allAddedRows.Count > 0)
        {
          DataRow[] array = new DataRow[allAddedRows.Count];
          allAddedRows.CopyTo(array);
          foreach (DataRow dataRow in array)
          {
            dataRow.AcceptChanges();
            dataRow.SetAdded();
          }
        }
        throw ex;
      }
      finally
      {
        if (flag)
          connection.Close();
        if (this._mM_GIVE_FLOWTableAdapter != null)
        {
          this._mM_GIVE_FLOWTableAdapter.Connection = (SQLiteConnection) dictionary[(object) this._mM_GIVE_FLOWTableAdapter];
          this._mM_GIVE_FLOWTableAdapter.Transaction = (SQLiteTransaction) null;
        }
        if (this._orderTableAdapter != null)
        {
          this._orderTableAdapter.Connection = (SQLiteConnection) dictionary[(object) this._orderTableAdapter];
          this._orderTableAdapter.Transaction = (SQLiteTransaction) null;
        }
        if (dataAdapterList.Count > 0)
        {
          DataAdapter[] array = new DataAdapter[dataAdapterList.Count];
          dataAdapterList.CopyTo(array);
          foreach (DataAdapter dataAdapter in array)
            dataAdapter.AcceptChangesDuringUpdate = true;
        }
      }
      return input;
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void SortSelfReferenceRows(
      DataRow[] rows,
      DataRelation relation,
      bool childFirst)
    {
      Array.Sort<DataRow>(rows, (IComparer<DataRow>) new TableAdapterManager.SelfReferenceComparer(relation, childFirst));
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [DebuggerNonUserCode]
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual bool MatchTableAdapterConnection(IDbConnection inputConnection)
    {
      if (this._connection != null)
        return true;
      return this.Connection == null || inputConnection == null || string.Equals(this.Connection.ConnectionString, inputConnection.ConnectionString, StringComparison.Ordinal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TableAdapterManager() => sLCKKOw44rUtN8Yd7o.ddOIL0Kfy9oNLJVevW.iwxwWrlzkJIkw();

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    private class SelfReferenceComparer : IComparer<DataRow>
    {
      private DataRelation _relation;
      private int _childFirst;

      [DebuggerNonUserCode]
      [MethodImpl(MethodImplOptions.NoInlining)]
      [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
      internal SelfReferenceComparer(DataRelation relation, bool childFirst)
      {
        sLCKKOw44rUtN8Yd7o.ddOIL0Kfy9oNLJVevW.iwxwWrlzkJIkw();
        this._relation = relation;
        this._childFirst = childFirst ? -1 : 1;
      }

      [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
      [DebuggerNonUserCode]
      [MethodImpl(MethodImplOptions.NoInlining)]
      private DataRow GetRoot(DataRow childRow, out int relationDepth)
      {
        DataRow root = (DataRow) null;
        IDictionary<DataRow, DataRow> dictionary = (IDictionary<DataRow, DataRow>) null;
        relationDepth = 0;
        if (yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(196))
        {
        }
        else
        {
          root = childRow;
          relationDepth = 0;
          dictionary = new Dictionary<DataRow, DataRow>();
          dictionary[childRow] = childRow;
          DataRow parentRow = childRow.GetParentRow(this._relation, DataRowVersion.Default);
          for (; parentRow != null && !dictionary.ContainsKey(parentRow); parentRow = parentRow.GetParentRow(this._relation, DataRowVersion.Default))
          {
            ++relationDepth;
            root = parentRow;
            dictionary[parentRow] = parentRow;
          }
        }
        if (relationDepth == 0)
        {
          dictionary.Clear();
          dictionary[childRow] = childRow;
          DataRow parentRow = childRow.GetParentRow(this._relation, DataRowVersion.Original);
          for (; parentRow != null && !dictionary.ContainsKey(parentRow); parentRow = parentRow.GetParentRow(this._relation, DataRowVersion.Original))
          {
            ++relationDepth;
            root = parentRow;
            dictionary[parentRow] = parentRow;
          }
        }
        return root;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
      [DebuggerNonUserCode]
      public int Compare(DataRow row1, DataRow row2)
      {
        int relationDepth1 = 0;
        DataRow childRow = (DataRow) null;
        if (yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(200))
        {
        }
        else
        {
          if (row1 == row2)
            return 0;
          if (row1 == null)
            return -1;
          if (row2 == null)
            return 1;
          relationDepth1 = 0;
          childRow = this.GetRoot(row1, out relationDepth1);
        }
        int relationDepth2 = 0;
        DataRow root2 = this.GetRoot(row2, out relationDepth2);
        if (childRow == root2)
          return this._childFirst * relationDepth1.CompareTo(relationDepth2);
        return childRow.Table.Rows.IndexOf(childRow) >= root2.Table.Rows.IndexOf(root2) ? 1 : -1;
      }
    }

    [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    public enum UpdateOrderOption
    {
      InsertUpdateDelete,
      UpdateInsertDelete,
    }
  }
}
