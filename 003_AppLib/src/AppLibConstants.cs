namespace AppLib
{
    /// <summary>Names used by the local APK library.</summary>
    public static class AppLibConstants
    {
        /// <summary>The library's folder, beside the program's folder.</summary>
        public const string PATH_APPS = "apps";

        public const string APK_SUFFIX = ".apk";

        /// <summary>An encrypted package: the package's name plus ".lx" (dropping 3 characters gives the package).</summary>
        public const string ENCRYPTED_APK_SUFFIX = APK_SUFFIX + ".lx";

        /// <summary>Beside each package: its info folder, named after the package without extension plus this.</summary>
        public const string APP_INFO_DIR_SUFFIX = "_info";

        /// <summary>Beside each package: its data folder, named after the package without extension plus this.</summary>
        public const string APP_DATA_DIR_SUFFIX = "_data";

        /// <summary>The JSON info file in the info folder.</summary>
        public const string METAINFO_FILE_NAME = "info";

        /// <summary>The icon in the info folder, with the extension it had in the package.</summary>
        public const string METAINFO_ICON_NAME = "icon";
    }
}
