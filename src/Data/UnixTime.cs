using System;

namespace Data
{
    /// <summary>
    /// The dates of the data classes: the server sends them as unix seconds in UTC.
    /// </summary>
    public static class UnixTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime ToDate(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
