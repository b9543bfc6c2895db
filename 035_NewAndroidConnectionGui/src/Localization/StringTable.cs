namespace Localization
{
    /// <summary>
    /// Stand-in for the hidden string table of the connection wizard: string lookups return
    /// string.Empty (the strings are not rebuilt). R7i1MaEN8 answers the obfuscator's switch by
    /// index: 16 guards the iPhone component prompt's work and answers false.
    /// </summary>
    internal static class StringTable
    {
        internal static string POehhQYYk(int index)
        {
            return string.Empty;
        }

        internal static bool R7i1MaEN8(int index)
        {
            return false;
        }
    }
}
