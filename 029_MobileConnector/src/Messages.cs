namespace MobileConnector
{
    /// <summary>
    /// Stand-in for the hidden string table this part calls: every string lookup returns
    /// string.Empty (the strings are not rebuilt). Check answers the obfuscator's switches by
    /// index: 12, 16 and 24 guard early returns and answer false; 20 and 28 guard the real work
    /// and answer true.
    /// </summary>
    internal static class Messages
    {
        internal static string GetString(int index)
        {
            return string.Empty;
        }

        internal static bool Check(int index)
        {
            return index == 20 || index == 28;
        }
    }
}
