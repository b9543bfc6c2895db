namespace Adb
{
    public enum AutoClickMode
    {
        None,
        Always
    }

    /// <summary>The auto-click settings (007's AutoClickManager fills them from the server's config).</summary>
    public static class RobotConfig
    {
        public static AutoClickMode Mode = AutoClickMode.None;
        public static string AutoClickType;
        /// <summary>The words of the buttons to tap, '|'-separated.</summary>
        public static string Config;
        public static string AutoClickMinitouch;
        public static string YunOSExclude;
        public static string AutoClickExclude;
        public static string SilentInstallExclude;
        /// <summary>USB ids of the phones the robot leaves alone.</summary>
        public static string[] UsbIdExclude;
        public static bool IsNewAutoClickUpgrading;
    }

    public static class AdbEnvironment
    {
        /// <summary>The line end of the phone's shell output.</summary>
        public const string LINE_DELIMITER = "\r\n";
    }

    /// <summary>Error codes of a sync transfer that PushErrno turns into messages.</summary>
    public static class AdbInterface
    {
        public const string COULDNT_READ_FROM_SOURCE = "COULDNT_READ_FROM_SOURCE";
        public const string OPEN_DESTINATION_FILE_FAILED = "OPEN_DESTINATION_FILE_FAILED";
        public const string INVALID_PATH_ON_DEVICE = "INVALID_PATH_ON_DEVICE";
        public const string PATH_TOO_LONG_ON_DEVICE = "PATH_TOO_LONG_ON_DEVICE";
        public const string NOSPACE_LEFT_ON_DEVICE = "NOSPACE_LEFT_ON_DEVICE";
        public const string PERMISSION_DENIED_ON_DEVICE = "PERMISSION_DENIED_ON_DEVICE";
        public const string BUFFER_SIZE_EXCEEDS_LIMIT = "BUFFER_SIZE_EXCEEDS_LIMIT";
    }
}
