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
        private SQLiteConnection aXiWl2Xh8J;
        private SQLiteCommand[] NI6WjW6YKc;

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
                if (aXiWl2Xh8J == null)
                {
                    InitConnection();
                }
                return aXiWl2Xh8J;
            }
        }

        protected SQLiteCommand[] CommandCollection
        {
            get
            {
                if (NI6WjW6YKc == null)
                {
                    InitCommandCollection();
                }
                return NI6WjW6YKc;
            }
        }
    }
}
