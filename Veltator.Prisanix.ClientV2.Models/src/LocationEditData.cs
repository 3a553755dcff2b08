/*
 * Editable copy of a location's data: address parts, activation and state flags, the numbering
 * type, and separate header and footer text sets for invoices and quotations. Nearly every field
 * is nullable, so a null stands for a value that was not given.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class LocationEditData
    {
        public int? ID { get; set; }
        public int? CompanyID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Street name, number and number addition are kept apart; nothing here joins them into one
        /// address line.
        /// </summary>
        public string StreetName { get; set; }
        public string StreetNumber { get; set; }
        public string StreetNumberAdition { get; set; }
        public string ZIPCode { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string WorkingHours { get; set; }
        public DateTimeOffset? ActivationDate { get; set; }
        public int? NubmerOfTerminals { get; set; }
        public bool? Activation { get; set; }
        public bool? IsDefault { get; set; }
        public bool? IsDisabled { get; set; }
        public bool? Archived { get; set; }
        /// <summary>
        /// InvoiceNumberingType is a raw integer, and its allowed values are not defined here.
        /// </summary>
        public int? InvoiceNumberingType { get; set; }
        public bool? IsNew { get; set; }
        public bool? IsFiscal { get; set; }

        // Invoice Header
        public string InvoiceHeaderText1 { get; set; }
        public string InvoiceHeaderText2 { get; set; }
        public string InvoiceHeaderText3 { get; set; }
        public string InvoiceHeaderText4 { get; set; }
        public string InvoiceHeaderText5 { get; set; }
        public string InvoiceFooterText1 { get; set; }
        public string InvoiceFooterText2 { get; set; }
        public string InvoiceFooterText3 { get; set; }
        public string InvoiceFooterText4 { get; set; }

        // Quotation Header
        public string QuotationHeaderText1 { get; set; }
        public string QuotationHeaderText2 { get; set; }
        public string QuotationHeaderText3 { get; set; }
        public string QuotationHeaderText4 { get; set; }
        public string QuotationHeaderText5 { get; set; }
        public string QuotationFooterText1 { get; set; }
        public string QuotationFooterText2 { get; set; }
        public string QuotationFooterText3 { get; set; }
        public string QuotationFooterText4 { get; set; }

        /// <summary>
        /// SameAsInInvoices is stored alongside the quotation texts, but this class does not copy
        /// the invoice texts over when it is set.
        /// </summary>
        public bool? SameAsInInvoices { get; set; }

        public decimal? PnpTaxRate { get; set; }
    }
}
