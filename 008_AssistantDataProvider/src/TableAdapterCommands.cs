using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace AssistantDataProvider
{
    /// <summary>
    /// Builds a typed table's SQLiteDataAdapter: SELECT of every column, and INSERT, UPDATE and
    /// DELETE whose parameters stand in the order the typed Insert, Update and Delete methods fill
    /// them: the written columns; then @Original_ID and, per other column, the pair
    /// @IsNull_X, @Original_X (a row is changed or deleted only while it still holds what was read).
    /// When the database assigns the ID, the insert is not given one and reads the stored one back.
    /// </summary>
    internal static class TableAdapterCommands
    {
        internal static SQLiteDataAdapter Build(SQLiteConnection connection, DataTable table, bool databaseAssignedId)
        {
            string name = Quote(table.TableName);
            string id = table.Columns[0].ColumnName;
            List<DataColumn> written = new List<DataColumn>();
            List<DataColumn> compared = new List<DataColumn>();
            DataTableMapping mapping = new DataTableMapping("Table", table.TableName);
            foreach (DataColumn column in table.Columns)
            {
                mapping.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                if (!databaseAssignedId || column.Ordinal > 0)
                {
                    written.Add(column);
                }
                if (column.Ordinal > 0)
                {
                    compared.Add(column);
                }
            }

            SQLiteDataAdapter adapter = new SQLiteDataAdapter();
            adapter.TableMappings.Add(mapping);
            adapter.SelectCommand = new SQLiteCommand("SELECT * FROM " + name, connection);

            List<string> names = written.ConvertAll(c => Quote(c.ColumnName));
            List<string> values = written.ConvertAll(c => "@" + c.ColumnName);
            adapter.InsertCommand = new SQLiteCommand("INSERT INTO " + name + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")", connection);
            if (databaseAssignedId)
            {
                adapter.InsertCommand.CommandText += "; SELECT " + Quote(id) + " FROM " + name + " WHERE " + Quote(id) + " = last_insert_rowid()";
                adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            }
            AddCurrent(adapter.InsertCommand, written);

            string where = " WHERE (" + Quote(id) + " = @Original_ID)";
            foreach (DataColumn c in compared)
            {
                where += " AND ((@IsNull_" + c.ColumnName + " = 1 AND " + Quote(c.ColumnName) + " IS NULL) OR (" + Quote(c.ColumnName) + " = @Original_" + c.ColumnName + "))";
            }
            List<string> sets = written.ConvertAll(c => Quote(c.ColumnName) + " = @" + c.ColumnName);
            adapter.UpdateCommand = new SQLiteCommand("UPDATE " + name + " SET " + string.Join(", ", sets) + where, connection);
            AddCurrent(adapter.UpdateCommand, written);
            AddOriginal(adapter.UpdateCommand, table.Columns[0], compared);

            adapter.DeleteCommand = new SQLiteCommand("DELETE FROM " + name + where, connection);
            AddOriginal(adapter.DeleteCommand, table.Columns[0], compared);
            return adapter;
        }

        internal static void SetConnection(SQLiteDataAdapter adapter, SQLiteConnection connection, SQLiteTransaction transaction)
        {
            foreach (SQLiteCommand command in new SQLiteCommand[] { adapter.SelectCommand, adapter.InsertCommand, adapter.UpdateCommand, adapter.DeleteCommand })
            {
                if (command != null)
                {
                    command.Connection = connection;
                    command.Transaction = transaction;
                }
            }
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier + "\"";
        }

        private static void AddCurrent(SQLiteCommand command, List<DataColumn> columns)
        {
            foreach (DataColumn c in columns)
            {
                command.Parameters.Add(new SQLiteParameter { ParameterName = "@" + c.ColumnName, DbType = DbTypeOf(c), SourceColumn = c.ColumnName, SourceVersion = DataRowVersion.Current });
            }
        }

        private static void AddOriginal(SQLiteCommand command, DataColumn id, List<DataColumn> columns)
        {
            command.Parameters.Add(new SQLiteParameter { ParameterName = "@Original_ID", DbType = DbTypeOf(id), SourceColumn = id.ColumnName, SourceVersion = DataRowVersion.Original });
            foreach (DataColumn c in columns)
            {
                command.Parameters.Add(new SQLiteParameter { ParameterName = "@IsNull_" + c.ColumnName, DbType = DbType.Int32, SourceColumn = c.ColumnName, SourceVersion = DataRowVersion.Original, SourceColumnNullMapping = true });
                command.Parameters.Add(new SQLiteParameter { ParameterName = "@Original_" + c.ColumnName, DbType = DbTypeOf(c), SourceColumn = c.ColumnName, SourceVersion = DataRowVersion.Original });
            }
        }

        private static DbType DbTypeOf(DataColumn column)
        {
            if (column.DataType == typeof(long))
            {
                return DbType.Int64;
            }
            if (column.DataType == typeof(int))
            {
                return DbType.Int32;
            }
            if (column.DataType == typeof(DateTime))
            {
                return DbType.DateTime;
            }
            return DbType.String;
        }
    }

    /// <summary>
    /// What the typed table adapters of the order database (the connection string
    /// AssistantDataProviderConnectionString) share: the adapter TableAdapterCommands builds for
    /// TTable (the database assigns the ID), its connection and transaction, Fill and the row updates.
    /// </summary>
    public class TableAdapterBase<TTable> : System.ComponentModel.Component where TTable : DataTable, new()
    {
        private SQLiteDataAdapter _adapter;
        private SQLiteConnection _connection;
        private SQLiteTransaction _transaction;

        protected internal SQLiteDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = TableAdapterCommands.Build(Connection, new TTable(), true);
                }
                return _adapter;
            }
        }

        internal SQLiteConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    _connection = new SQLiteConnection(global::AssistantDataProvider.Properties.Settings.Default.AssistantDataProviderConnectionString);
                }
                return _connection;
            }
            set
            {
                _connection = value;
                TableAdapterCommands.SetConnection(Adapter, value, _transaction);
            }
        }

        internal SQLiteTransaction Transaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                TableAdapterCommands.SetConnection(Adapter, Connection, value);
            }
        }

        public virtual int Fill(TTable dataTable)
        {
            dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        public virtual int Update(DataRow dataRow)
        {
            return Adapter.Update(new DataRow[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return Adapter.Update(dataRows);
        }
    }
}
