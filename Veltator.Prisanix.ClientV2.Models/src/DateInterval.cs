/*
 * Holds a selected date range together with the preset that produced it. The preset constructor
 * fills StartDate and EndDate, while the parameterless one sets ThisMonth but leaves both dates
 * null.
 */
using System;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class DateInterval
    {
        public DateInterval()
        {
            Selection = DateIntervalSelection.ThisMonth;
        }

        public DateInterval(DateIntervalSelection selection)
        {
            switch (selection)
            {
                case DateIntervalSelection.ThisMonth:
                    // Runs from the first of the current month to today, so on the 17th it spans
                    // the 1st to the 17th.
                    StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    EndDate = new DateTime(StartDate.Value.Year, StartDate.Value.Month, DateTime.Today.Day);
                    break;

                case DateIntervalSelection.LastMonth:
                    // Start is the first of the previous month, and the end is one month after
                    // that minus a day, which is that month's last day; in January AddMonths
                    // reaches back to December of the prior year.
                    StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    var newDate = new DateTime(StartDate.Value.Year, StartDate.Value.Month, 1);
                    EndDate = newDate.AddMonths(1).AddDays(-1);
                    break;

                case DateIntervalSelection.Today:
                    StartDate = DateTime.Today;
                    EndDate = DateTime.Today;
                    break;

                case DateIntervalSelection.Other:
                    // Other is rejected with ArgumentOutOfRangeException; any enum value not
                    // listed falls through, keeps both dates null and is still stored as
                    // Selection.
                    throw new ArgumentOutOfRangeException(nameof(selection), "Value 'Other' is not supported as initial object value");
            }
            Selection = selection;
        }

        public DateIntervalSelection Selection { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public string IntervalTitle { get; set; }


    }
}
