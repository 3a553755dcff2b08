/*
 * Maps a SpecialOffers row and decides, against
 * DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset, whether the offer applies now and when
 * its state next changes today. Both checks share rules: the date must fall from ValidFrom to
 * ValidTo, where a null ValidTo means no end. The weekday's character in DayOfWeekMask must also
 * be '1', with Monday at index 0. Triggers narrow the day to time windows; with none, the whole
 * day counts. The three child lists are [Ignore], so they must be filled before these properties
 * are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("SpecialOffers")]
    public class SpecialOffer
    {
        [PrimaryKey]
        public int? ID { get; set; }
        public int CompanyID { get; set; }
        public string Name { get; set; }
        public decimal DiscountPercent { get; set; }
        public DateTimeOffset ValidFrom { get; set; }
        public DateTimeOffset? ValidTo { get; set; }
        public string DayOfWeekMask { get; set; }
        public bool IsManualChoice { get; set; }
        public bool isActive { get; set; }

        [Ignore]
        public List<SpecialOfferItems> SpecialOffers_Items { get; set; }

        [Ignore]
        public List<SpecialOfferLocations> SpecialOffers_Locations { get; set; }

        [Ignore]
        public List<SpecialOfferTriggers> SpecialOffers_Triggers { get; set; }

        [Ignore]
        public DateTime? NextChangeWithin24h
        {
            get
            {
                var now = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();
                // DayOfWeek numbers Sunday as 0. Remapping it to 7 gives Monday 1 through Sunday
                // 7, so dayIndex - 1 reads the mask Monday-first; Sunday reads DayOfWeekMask[6].
                var dayIndex = (int) now.Date.DayOfWeek;
                if (dayIndex == 0) dayIndex = 7;

                // Compares today's midnight at the current offset, not the current instant. An
                // offer ending later today therefore still passes, but one starting later today
                // does not.
                if (new DateTimeOffset(now.Date, now.Offset) >= ValidFrom.ToCroatianTimeOffset() &&
                    (ValidTo == null || new DateTimeOffset(now.Date, now.Offset) <= ValidTo.Value.ToCroatianTimeOffset()) &&
                    DayOfWeekMask[dayIndex - 1] == '1')
                {
                    var validTimes = new List<DateTime>();
                    // With no triggers the only change points are the start of today and
                    // 23:59:59.999.
                    if (SpecialOffers_Triggers.Count == 0)
                    {
                        validTimes.Add(now.Date);
                        validTimes.Add(now.Date.AddDays(1).AddMilliseconds(-1));
                    }
                    else
                    {
                        // Each trigger adds its start at second 0 and its end at 59.999 seconds,
                        // so a 08:00-10:30 window gives 08:00:00 and 10:30:59.999.
                        validTimes.AddRange(
                            SpecialOffers_Triggers.Select(
                                t => new DateTime(now.Year, now.Month, now.Day, t.HourFrom, t.MinutesFrom, 0)));

                        validTimes.AddRange(
                            SpecialOffers_Triggers.Select(
                                t => new DateTime(now.Year, now.Month, now.Day, t.HourTo, t.MinutesTo, 59, 999)));
                    }

                    // Takes the earliest candidate later than the current clock time.
                    // FirstOrDefault yields default(DateTime) when none remain, and the check
                    // below turns that into null.
                    var nextChangeTime =
                        validTimes.Where(t => t > now.DateTime).OrderBy(t => t).FirstOrDefault();

                    if (nextChangeTime != default(DateTime))
                        return nextChangeTime;
                }

                return null;
            }
        }

        [Ignore]
        public bool IsCurrentlyActive
        {
            get
            {
                var now = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();
                var today = now.Date;
                var dow = (int) now.Date.DayOfWeek;
                if (dow == 0) dow = 7;

                // Unlike NextChangeWithin24h, this compares the current instant itself against
                // ValidFrom and ValidTo.
                if (now >= ValidFrom.ToCroatianTimeOffset() &&
                    (ValidTo == null || now <= ValidTo.Value.ToCroatianTimeOffset()) &&
                    DayOfWeekMask[dow - 1] == '1')
                {
                    // Trigger bounds are minutes from midnight and inclusive at both ends, at
                    // minute precision: for 08:00-10:30 the offer is active from 08:00:00 through
                    // 10:30:00 exactly. A window whose end is before its start never matches.
                    if ((SpecialOffers_Triggers.Count == 0 ||
                         SpecialOffers_Triggers.Any(
                             t =>
                                 (now.DateTime >= today.AddMinutes(t.HourFrom*60 + t.MinutesFrom)) &&
                                 (now.DateTime <= today.AddMinutes(t.HourTo*60 + t.MinutesTo)))))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        [Ignore]
        public bool AppliesToAllItems
        {
            // An empty item list means the offer is not limited to particular items.
            get { return SpecialOffers_Items.Count == 0; }
        }
    }
}
