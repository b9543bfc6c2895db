namespace yOwF2hIMnwQBqwewN8
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden-string table of 008. The table itself is not rebuilt:
    /// every string lookup returns string.Empty. c0ovOIwrKD(n) are the obfuscator's switches
    /// around real code; each answers the value under which the code it guards does its job.
    /// </summary>
    internal static class EpfsILrWunK1d9tSvg
    {
        internal static string CGUvlRPKKJ(int index)
        {
            return string.Empty;
        }

        /// <summary>
        /// True only for 180 (UpdateDlTimeAsync's report runs inside it). 76 and 184 guard early
        /// returns, 116, 120 and 124 guard the skipping of one table's rows in TableAdapterManager,
        /// 196 and 200 guard empty branches that skip the comparer's work: all false.
        /// </summary>
        internal static bool c0ovOIwrKD(int index)
        {
            return index == 180;
        }
    }
}
