/*
 * One row of a per-day sales summary with nullable totals and a formatted day label.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class SaleSummaryByDays
    {
        public DateTimeOffset? Day { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? DiscountAmount { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? PercentTotal { get; set; }
        public string DayFormatted
        {
            get
            {
                // A missing day shows as "-"; otherwise the format is dd.MM.yy. with a two-digit
                // year and a trailing dot.
                return Day.HasValue ? Day.Value.ToString("dd.MM.yy.") : "-";
            }
        }
    }
}
