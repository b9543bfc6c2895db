namespace AssistantDataProvider
{
    /// <summary>Switches of the data provider's optional work; both on.</summary>
    internal static class QueryConfig
    {
        /// <summary>SupportAndroidPhones.init loads the supported-model list.</summary>
        internal static bool EnableModelListCallBack = true;

        /// <summary>DatabaseUpgrader brings the local database's schema up to date.</summary>
        internal static bool EnableSQLiteDBUpgrade = true;
    }
}
