/*
 * Describes one invoice as shown in a list, including pending ones kept offline. A null ID marks
 * an invoice not yet on the server. Derived getters turn the payment method, customer fields and
 * tags into display values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class InvoiceListData
    {
        public long? ID { get; set; }                       // Online Invoice ID
        public bool IsSentToServer { get => ID.HasValue; }  //  True if Sent to online, false if pending offline sync
        public int? CompanyID { get; set; }
        public string InvoiceNumberFormatted { get; set; }
        public string JIR { get; set; }
        public string ProtectionCode { get; set; }
        public string UserName { get; set; }
        public string TerminalName { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? Tax1Amount { get; set; }
        public decimal? Tax2Amount { get; set; }
        public decimal? TaxFreeAmount { get; set; }
        public decimal? TaxTotalAmount { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountAmount { get; set; }
        public decimal? TotalAmount { get; set; }
        public DateTimeOffset? InsertTime { get; set; }
        public int? LocationID { get; set; }
        public int? TerminalID { get; set; }
        public int? UserID { get; set; }
        public int? Storno { get; set; }
        public string InvoiceType { get; set; }                                
        public string ClientId { get; set; }      
        
        public string CustomerOIB { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerZipCode { get; set; }
        public int PaymentMethodID { get; set; }


        public List<string> Tags { get; set; }
        /// <summary>
        /// A null Tags list counts as no tags, because the lifted comparison null &gt; 0 is false.
        /// </summary>
        public bool HasTags => Tags?.Count > 0;

        /// <summary>
        /// The int is cast directly to PaymentMethod, with no range check, before GetDescription is
        /// called.
        /// </summary>
        public string PaymentMethodString => ((PaymentMethod)PaymentMethodID).GetDescription();
        /// <summary>
        /// Parts are joined by spaces in the order OIB, name, address, zip code, city; null parts
        /// become empty strings and leave adjacent spaces.
        /// </summary>
        public string CustomerString => string.Join(" ", CustomerOIB, CustomerName, CustomerAddress, CustomerZipCode, CustomerCity);
    }
}
