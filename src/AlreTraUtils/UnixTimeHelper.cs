using System;

namespace AlreTraUtils
{
    /// <summary>
    /// Converts between DateTime and Unix time in seconds (UTC).
    /// </summary>
    public static class UnixTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Null gives 0, the open end of a range.
        /// </summary>
        public static long ToUnixTime(this DateTime? time)
        {
            if (time == null) return 0;
            return (long)(time.Value.ToUniversalTime() - Epoch).TotalSeconds;
        }

        /// <summary>
        /// Gives local time; null gives null, while 0 is 1970-01-01 like any other time.
        /// </summary>
        public static DateTime? FromUnixTime(this long? time)
        {
            if (time == null) return null;
            return Epoch.AddSeconds(time.Value).ToLocalTime();
        }
    }
}
