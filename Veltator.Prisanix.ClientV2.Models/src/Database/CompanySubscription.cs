/*
 * Maps one subscription period of a company, keyed by SubscriptionID, with its price, status,
 * validity window, payment and invoice numbers and included terminal count.
 */
using SQLite;
using System;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("CompanySubscriptions")]
    public class CompanySubscription
    {
        [PrimaryKey]
        public int SubscriptionID { get; set; }
        public int CompanyID { get; set; }
        public Decimal? SubscriptionTotalPrice { get; set; }
        public string SubscriptionStatus { get; set; }
        public DateTimeOffset ValidFrom { get; set; }
        /// <summary>
        /// This is nullable, so a period can be stored with no end.
        /// </summary>
        public DateTimeOffset? ValidTo { get; set; }
        public DateTimeOffset InsertTime { get; set; }
        public string PaymentNumber { get; set; }
        public string InvoiceNumber { get; set; }
        public int IncludedTerminals { get; set; }

    }
}
