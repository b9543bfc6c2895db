using System.Configuration;

namespace AppLib
{
    /// <summary>What the local APK library may do with its packages.</summary>
    public static class AppOperator
    {
        /// <summary>
        /// True when the packages are protected from deletion: the app setting "apkProtect" is
        /// "true" or "1".
        /// </summary>
        public static bool isApkProtectEnabled()
        {
            string value = ConfigurationManager.AppSettings["apkProtect"];
            return value == "1" || "true".Equals(value, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
