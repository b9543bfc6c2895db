using System.Data;
using System.Data.SQLite;

namespace AssistantDataProvider.LocalDataSetTableAdapters
{
    /// <summary>
    /// Moves the rows of the MM_GIVE_FLOW table between the order database (the connection string
    /// AssistantDataProviderConnectionString) and LocalDataSet.MM_GIVE_FLOWDataTable.
    /// </summary>
    public partial class MM_GIVE_FLOWTableAdapter : System.ComponentModel.Component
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
                    InitAdapter();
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
                    InitConnection();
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

        private void InitConnection()
        {
            _connection = new SQLiteConnection(global::AssistantDataProvider.Properties.Settings.Default.AssistantDataProviderConnectionString);
        }

        private void InitAdapter()
        {
            _adapter = TableAdapterCommands.Build(Connection, new LocalDataSet.MM_GIVE_FLOWDataTable(), true);
        }

        public virtual int Fill(LocalDataSet.MM_GIVE_FLOWDataTable dataTable)
        {
            dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        public virtual int Update(LocalDataSet.MM_GIVE_FLOWDataTable dataTable)
        {
            return Adapter.Update(dataTable);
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
