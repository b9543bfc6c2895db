namespace AssistantDataProvider.LocalDataSetTableAdapters
{
    /// <summary>
    /// Moves the rows of the Order table between the order database (the connection string
    /// AssistantDataProviderConnectionString) and LocalDataSet.OrderDataTable.
    /// </summary>
    public partial class OrderTableAdapter : TableAdapterBase<LocalDataSet.OrderDataTable>
    {
        public virtual int Update(LocalDataSet.OrderDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }
    }
}
