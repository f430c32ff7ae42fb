/*
 * Converts between DateTime and a uint count of whole seconds since 1970-01-01 UTC, with a
 * local-time and a UTC variant for each direction. It also clamps dates into the 2000–2099 range
 * allowed for configuration nodes. The local-time pair goes through ToLocalTime and
 * ToUniversalTime, while the UTC pair works on the epoch directly.
 */
using System;

namespace LORVEVIK.Embedded.Messaging
{
    public static class DateTimeUtils
    {
        private static readonly DateTime lorvevikEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static readonly DateTime MinConfigurationNodeDate = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime MaxConfigurationNodeDate = new DateTime(2099, 12, 31, 23, 59, 59, DateTimeKind.Utc);

        public const string DateTimeFormat = "dd/MM/yyyy hh:mm:ss";

        public static DateTime FromLorvevikTime(this uint lorvevikTime)
        {
            // For example, 86400 gives 1970-01-02 00:00 UTC, which is then shifted into the
            // machine's local time zone.
            DateTime dateTime = lorvevikEpoch;
            dateTime = dateTime.AddSeconds(lorvevikTime);
            return dateTime.ToLocalTime();
        }

        public static DateTime FromUTCTime(uint lorvevikTime)
        {
            return lorvevikEpoch.AddSeconds(lorvevikTime);
        }

        public static uint ToLorvevikTimeFromLocal(this DateTime dateTime)
        {
            // The cast drops any fraction of a second.
            return (uint)(dateTime.ToUniversalTime() - lorvevikEpoch).TotalSeconds;
        }

        public static uint ToLorvevikTimeFromUTC(DateTime dateTime)
        {
            return (uint)(dateTime - lorvevikEpoch).TotalSeconds;
        }

        public static DateTime ValidateDate(DateTime dateValue)
        {
            int iLow = dateValue.Year % 100;
            // Year minus its last two digits is the century, so any year before 2000 is moved
            // forward 100 years before the clamp below; for example, 1998-05-01 becomes
            // 2098-05-01.
            if (dateValue.Year - iLow < 2000)
            {
                dateValue = dateValue.AddYears(100);
            }
            if (dateValue < MinConfigurationNodeDate)
            {
                dateValue = MinConfigurationNodeDate;
            }
            if (dateValue > MaxConfigurationNodeDate)
            {
                dateValue = MaxConfigurationNodeDate;
            }
            return dateValue;
        }
    }
}
