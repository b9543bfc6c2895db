namespace NewAndroidConnection
{
    /// <summary>
    /// Stand-in for this part's hidden string table (log lines, driver file names and keywords):
    /// every string is string.Empty, the strings are not rebuilt.
    /// </summary>
    internal static class Global
    {
        internal static readonly string[] g_logInfoLine = new string[273];
        internal static readonly string g_adbDriverPath = string.Empty;
        internal static readonly string g_driverPath = string.Empty;
        internal static readonly string g_driverDescribeFilePath = string.Empty;
        internal static readonly string g_driverHdbootKeyWord = string.Empty;
        internal static readonly string g_driverUninstalldFileKeyWord = string.Empty;

        static Global()
        {
            for (int i = 0; i < g_logInfoLine.Length; i++)
            {
                g_logInfoLine[i] = string.Empty;
            }
        }
    }
}
