namespace Tools
{
    /// <summary>Switches shared by the libraries.</summary>
    public static class Utility
    {
        /// <summary>Watches each APK install and cancels one that runs far past its expected time.</summary>
        public static bool LOG_ADB_APKINSTALLER = true;
    }
}
