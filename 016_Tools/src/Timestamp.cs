using System;

namespace Tools
{
    /// <summary>Unix timestamps in milliseconds.</summary>
    public static class Timestamp
    {
        public static long GetCurrentTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>Seconds since 1970 (a time_t as localtime_s takes it) to milliseconds.</summary>
        public static long Localtime_sTotalMillisecondsTimestamp(long localtime_s)
        {
            return localtime_s * 1000;
        }
    }
}
