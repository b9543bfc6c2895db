using System;

namespace VELRINIX
{
    /// <summary>
    /// 全局的值
    /// </summary>
    internal static class Global
    {
        /// <summary>
        /// 程序的目录
        /// </summary>
        public static string mCurDir;

        public static string GetCurDir()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
