namespace Adb
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden-string table of this library: every lookup gives
    /// string.Empty. The strings are not recovered.
    /// </summary>
    internal static class E
    {
        internal static string o(byte[] data)
        {
            return string.Empty;
        }

        internal static string o(byte[] data, int key)
        {
            return string.Empty;
        }
    }

    /// <summary>Stand-in for the obfuscator's runtime call at the top of each method: it does nothing.</summary>
    internal static class LR
    {
        internal static void d()
        {
        }
    }
}
