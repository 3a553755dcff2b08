/*
 * One row of a quotation list, holding summary amounts, customer fields and status fields. The
 * read-only properties decide which row actions appear. An invoice counts as created when
 * InvoiceID has a value. Both the invoice and storno buttons show only on non-phone devices, and
 * only when no invoice exists and Storno is null.
 */
using Veltator.Prisanix.ClientV2.Common;
using SQLite;
using System;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class QuotationListData
    {
        public long ID { get; set; }
        public int CompanyID { get; set; }
        public string QuotationNumberFormatted { get; set; }
        public string JIR { get; set; }
        public string ProtectionCode { get; set; }
        public string UserName { get; set; }
        public string TerminalName { get; set; }
        public decimal NetAmount { get; set; }
        public decimal Tax1Amount { get; set; }
        public decimal Tax2Amount { get; set; }
        public decimal TaxFreeAmount { get; set; }
        public decimal? TaxTotalAmount { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public DateTimeOffset? InsertTime { get; set; }
        public int LocationID { get; set; }
        public int TerminalID { get; set; }
        public int UserID { get; set; }
        public int? Storno { get; set; }
        public string QuotationType { get; set; }
        public long? InvoiceID { get; set; }
        public string CustomerOIB { get; set; }
        public string CustomerName { get; set; }
        public bool IsFiscal { get; set; }

        public bool IsInvoiceCreated { get { return InvoiceID.HasValue; } }

        public bool CanShowInvoiceButton
        {
            get
            {
                // Device.Idiom is read on every evaluation. Any Storno value, including 0, hides
                // the button, as does a linked invoice. CanShowStornoButton follows the same
                // rules, so changing one without the other makes them differ.
                if (Device.Idiom == TargetIdiom.Phone)//hide these buttons on mobilePhone
                    return false;
                else if (IsInvoiceCreated || Storno.HasValue)
                    return false;
                else
                    return true;
            }
        }

        public bool CanShowStornoButton
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Phone)//hide these buttons on mobilePhone
                    return false;
                else if (IsInvoiceCreated || Storno.HasValue)
                    return false;
                else
                    return true;
            }
        }

        public string CustomerString
        {
            get
            {
                // string.Join treats null items as empty, so a missing OIB gives a leading space:
                // null and "Kupac" give " Kupac".
                return string.Join(" ", CustomerOIB, CustomerName);
            }
        }
    }
}
