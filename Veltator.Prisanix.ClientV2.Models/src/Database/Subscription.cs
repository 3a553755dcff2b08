/*
 * Maps a Subscriptions row describing a company's subscription: length, validity period, included
 * terminals and used slots, status and payment number. Every field except ID is nullable, and the
 * validity dates are stored both as values and as strings.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Subscriptions")]
    public class Subscription
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int? CompanyID { get; set; }
        public int? SubscriptionLength { get; set; }
        public DateTimeOffset? ValidFrom { get; set; }
        public DateTimeOffset? ValidTo { get; set; }
        public int? IncludedTerminals { get; set; }
        public string SubscriptionStatus { get; set; }
        public string ValidFromDateString { get; set; }
        public string ValidToDateString { get; set; }
        public string PaymentNumber { get; set; }
        public int? UsedTerminalSlots { get; set; }
    }
}
