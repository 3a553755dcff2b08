/*
 * Gives Croatian wall-clock time from any instant and reads wall-clock values back as instants,
 * using one zone resolved once when the type loads. The Current* helpers start from UtcNow and
 * route through ToCroatianTimeOffset; the DateTime variants drop the offset.
 */
using System;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// Croatian wall-clock time (Europe/Zagreb, CET/CEST) whatever the machine's own zone is.
    /// </summary>
    public static class DateTimeOffsetExtensions
    {
        private static readonly TimeZoneInfo CroatianTimeZone = FindCroatianTimeZone();

        /// <summary>
        /// The IANA id resolves where that database is present; elsewhere it throws and the Windows
        /// id is tried, and if both fail the type cannot initialise.
        /// </summary>
        private static TimeZoneInfo FindCroatianTimeZone()
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Europe/Zagreb");
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");
            }
        }

        public static DateTimeOffset CurrentCroatianTimeWithOffset()
        {
            return DateTimeOffset.UtcNow.ToCroatianTimeOffset();
        }

        public static DateTime CurrentCroatianTime()
        {
            return CurrentCroatianTimeWithOffset().DateTime;
        }

        public static DateTimeOffset ToCroatianTimeOffset(this DateTimeOffset value)
        {
            return TimeZoneInfo.ConvertTime(value, CroatianTimeZone);
        }

        public static DateTime ToCroatianTime(this DateTimeOffset value)
        {
            return value.ToCroatianTimeOffset().DateTime;
        }

        public static DateTime? ToCroatianTime(this DateTimeOffset? value)
        {
            return value?.ToCroatianTime();
        }

        public static string ToCroatianTimeString(this DateTimeOffset? value)
        {
            return value.HasValue ? value.Value.ToCroatianTime().ToString("dd.MM.yyyy. HH:mm") : string.Empty;
        }

        /// <summary>
        /// Reads the value as Croatian wall-clock time.
        /// </summary>
        public static DateTimeOffset FromCroatianTime(this DateTime value)
        {
            // Clearing Kind makes a Utc or Local value count as Zagreb time; the DateTimeOffset
            // constructor would otherwise throw for a Kind whose offset disagrees.
            var local = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            return new DateTimeOffset(local, CroatianTimeZone.GetUtcOffset(local));
        }
    }
}
