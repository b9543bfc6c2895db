using System;

namespace ClientUtils
{
    /// <summary>
    /// 版本号比较："2.10.1" 与 "2.9" 逐段比较，数字段按数值，其它按字符串
    /// </summary>
    public static class VersionComparer
    {
        /// <summary>
        /// v1 小于、等于、大于 v2 时分别返回负数、0、正数；缺少的段按 0 算，null 按空串算
        /// </summary>
        public static int Compare(string v1, string v2)
        {
            string[] p1 = (v1 ?? string.Empty).Split('.');
            string[] p2 = (v2 ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(p1.Length, p2.Length); i++)
            {
                string s1 = i < p1.Length ? p1[i].Trim() : "0";
                string s2 = i < p2.Length ? p2[i].Trim() : "0";
                long n1, n2;
                int result = long.TryParse(s1, out n1) && long.TryParse(s2, out n2)
                    ? n1.CompareTo(n2) : string.CompareOrdinal(s1, s2);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }
}
