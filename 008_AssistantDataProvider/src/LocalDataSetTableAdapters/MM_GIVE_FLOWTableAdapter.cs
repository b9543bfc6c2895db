namespace AssistantDataProvider.LocalDataSetTableAdapters
{
    /// <summary>
    /// Moves the rows of the MM_GIVE_FLOW table between the order database (the connection string
    /// AssistantDataProviderConnectionString) and LocalDataSet.MM_GIVE_FLOWDataTable.
    /// </summary>
    public partial class MM_GIVE_FLOWTableAdapter : TableAdapterBase<LocalDataSet.MM_GIVE_FLOWDataTable>
    {
    }
}
