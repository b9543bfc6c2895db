using System.Data.SQLite;

namespace AssistantDataProvider.mmsqliteDataSetTableAdapters
{
    /// <summary>
    /// Moves the rows of the MM order table between the MM order database (the connection string
    /// mmsqliteConnectionString) and mmsqliteDataSet.OrderDataTable.
    /// </summary>
    public partial class OrderTableAdapter : System.ComponentModel.Component
    {
        private SQLiteDataAdapter _adapter;
        private SQLiteConnection _connection;
        private SQLiteCommand[] _commandCollection;

        public OrderTableAdapter()
        {
            ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        protected internal SQLiteDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = TableAdapterCommands.Build(Connection, new mmsqliteDataSet.OrderDataTable(), false);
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
        }

        protected SQLiteCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null)
                {
                    InitCommandCollection();
                }
                return _commandCollection;
            }
        }
    }
}
