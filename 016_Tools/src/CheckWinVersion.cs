using System;

namespace Tools
{
    /// <summary>The Windows version and word size the program runs on.</summary>
    public static class CheckWinVersion
    {
        public const string CPU32 = "32位";
        public const string WIN64 = "64位";

        /// <summary>WIN64 on a 64-bit system, else CPU32.</summary>
        public static string Detect3264()
        {
            return Environment.Is64BitOperatingSystem ? WIN64 : CPU32;
        }

        /// <summary>The number of processor cores, as text.</summary>
        public static string Get_CPUCOREnumber()
        {
            return Environment.ProcessorCount.ToString();
        }

        /// <summary>The Windows name, e.g. "Windows XP" or "Windows 7"; other systems give their version string.</summary>
        public static string getOSInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
            {
                return os.VersionString;
            }
            Version v = os.Version;
            switch (v.Major * 10 + v.Minor)
            {
                case 50: return "Windows 2000";
                case 51:
                case 52: return "Windows XP";
                case 60: return "Windows Vista";
                case 61: return "Windows 7";
                case 62: return "Windows 8";
                case 63: return "Windows 8.1";
                default: return v.Major >= 10 ? "Windows 10" : os.VersionString;
            }
        }
    }
}
