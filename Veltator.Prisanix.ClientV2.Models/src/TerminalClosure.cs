/*
 * One terminal closure record: when and by whom the terminal was closed, its net, tax and total
 * amounts, and the names of the related user, location and company. Every member is nullable or a
 * reference, so any of them may be absent.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosure
    {
        public int? ID { get; set; }
        public int? TerminalID { get; set; }
        public string TerminalName { get; set; }
        public DateTimeOffset? ClosureTime { get; set; }
        public int? UserID { get; set; }
        public int? ClosureUserID { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? TotalAmount { get; set; }

        public string UserName { get; set; }
        public string UserOIB { get; set; }
        public string UserUserName { get; set; }
        public int? LocationID { get; set; }
        public string LocationName { get; set; }
        public int? CompanyID { get; set; }
        public string CompanyName { get; set; }
    }
}
