using System.Collections.Generic;

namespace AppConfig
{
    /// <summary>
    /// Stand-in for the hidden string table 014 calls (GetString, Get and gSHgUL6ItL): every string
    /// lookup returns string.Empty (the strings are not rebuilt). IsEnabled, IsSet and AtOazRc7mT
    /// answer the obfuscator's switches by index: the ones that guard the real work (36, 44, 56, 60,
    /// 64, 68, 80, 84, 116, 120, 124, 128, 136, 140) answer true; the ones that guard an early
    /// return or an empty branch (40, 48, 52, 72, 76, 132, 144) answer false.
    /// </summary>
    public static class AppStrings
    {
        private static readonly HashSet<int> sOn = new HashSet<int> { 36, 44, 56, 60, 64, 68, 80, 84, 116, 120, 124, 128, 136, 140 };

        public static string GetString(int index)
        {
            return string.Empty;
        }

        public static string Get(int index)
        {
            return string.Empty;
        }

        public static string gSHgUL6ItL(int index)
        {
            return string.Empty;
        }

        public static bool IsEnabled(int index)
        {
            return sOn.Contains(index);
        }

        public static bool IsSet(int index)
        {
            return sOn.Contains(index);
        }

        public static bool AtOazRc7mT(int index)
        {
            return sOn.Contains(index);
        }
    }
}
