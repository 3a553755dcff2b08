/*
 * Maps a row of the Quotations table through sqlite-net attributes, and also carries [Ignore]
 * properties that are never stored: header, footer and company data, the Details and Taxes lists,
 * and display helpers. The computed properties read only other properties of the same instance.
 * CustomerString joins OIB and name. IsInvoiceCreated tests InvoiceClientID. Both button flags
 * hide their button on phones, or once an invoice exists or Storno is set. Details and Taxes are
 * not read from this table, so they stay null until something fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Quotations")]
    public class Quotation
    {
        /// <summary>
        /// Auto-incremented by SQLite on insert, so it stays 0 on a new object until the row is
        /// first saved.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int InvoiceID { get; set; }

        public int CompanyID { get; set; }
        public int UserID { get; set; }
        public int TerminalID { get; set; }
        public int LocationID { get; set; }

        /// <summary>
        /// [Unique] makes SQLite reject a second row with the same ClientID, so inserting a
        /// duplicate raises a constraint error instead of adding a row. Several rows may still hold
        /// null, because SQLite unique indexes allow repeated nulls.
        /// </summary>
        [Unique]
        public string ClientID { get; set; }

        public DateTimeOffset InsertTime { get; set; }

        public long QuotationNumber { get; set; }
        public string QuotationNumberFormatted { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public int? CreditCardID { get; set; }
        public int? CustomerID { get; set; }
        public string CustomerOIB { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerZipCode { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxFreeAmount { get; set; }
        public decimal TaxNotApplicableAmount { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public string CompanyOIB { get; set; }
        /// <summary>
        /// Nullable, and any non-null value counts, including 0, so Storno = 0 already makes both
        /// button flags return false.
        /// </summary>
        public int? Storno { get; set; }
        public DateTimeOffset? StornoTime { get; set; }
        public string QuotationType { get; set; }
        public string Comment { get; set; }
        public string LocationCode { get; set; }
        public long? TerminalCode { get; set; }
        public string UserCode { get; set; }
        public bool IsTaxPayer { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsSentLater { get; set; }
		public bool IsSentToServer { get; set; }
        public int InvoiceAssignmentSeqNo { get; set; }
        public string UserOIB { get; set; }

        public string ProtectionCode { get; set; }
        public string JIR { get; set; }
        public int FiscalizeQuotationsType { get; set; }

        public string StornoReferenceClientID { get; set; }

        public DateTimeOffset? RequestTime { get; set; }
        public DateTimeOffset? ResponseTime { get; set; }

        /// <summary>
        /// IsInvoiceCreated treats an empty string the same as null, so only a non-empty value
        /// marks the quotation as invoiced.
        /// </summary>
        public string InvoiceClientID { get; set; }

        // not in Quotations table
        [Ignore]
        public string UserDefinedBuyersName { get; set; }
        [Ignore]
        public string CompanyName { get; set; }
        [Ignore]
        public string QuotationHeader { get; set; }
        [Ignore]
        public string QuotationFooter { get; set; }
        [Ignore]
        public bool CompanyIsDemo { get; set; }
        [Ignore]
        public bool CompanyIsTaxPayer { get; set; }


        [Ignore]
        public List<QuotationDetail> Details { get; set; }
        [Ignore]
        public List<QuotationTax> Taxes { get; set; }

        // not in the quotations table
        [Ignore]
        public string PaymentMethodString { get; set; }
        [Ignore]
        public int? PrintLineWidth { get; set; }

        [Ignore]
        public string CustomerString
        {
            get
            {
                // string.Join treats a null part as empty but still adds the separator, so a null
                // CustomerOIB with CustomerName "Shop" gives " Shop".
                return string.Join(" ",CustomerOIB, CustomerName);
            }
        }

        [Ignore]
        public bool IsInvoiceCreated
        {
            get { return !string.IsNullOrEmpty(InvoiceClientID); }
        }

        [Ignore]
        public bool CanShowInvoiceButton
        {
            get
            {
                // The idiom is checked first, so on phones the button is hidden whatever the
                // quotation's state.
                if (Device.Idiom == TargetIdiom.Phone)
                    return false;
                if ((IsInvoiceCreated || Storno != null))
                    return false;
                return true;
            }
        }

        [Ignore]
        public bool CanShowStornoButton
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    return false;
                if ((IsInvoiceCreated || Storno != null))
                    return false;
                return true;
            }
        }
        
    }
}
