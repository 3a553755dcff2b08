/*
 * Flat record of one quotation as shown or printed: identifiers, company, user, customer and
 * payment fields, amounts, header and footer texts, plus its detail lines and tax rows. The
 * settable properties only hold data. The read-only properties compose display values from them:
 * they join customer and company address parts, format the insert time, map the Storno code to a
 * label, derive tax as total minus net, and choose each header line from a custom text or the
 * matching company field.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;
using SQLite;
using System;
using System.Collections.Generic;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class QuotationInfoData
    {
        public long ID { get; set; }
        public int CompanyID { get; set; }
        public int UserID { get; set; }
        public int TerminalID { get; set; }
        public DateTime InsertTime { get; set; }
        public long QuotationNumber { get; set; }
        public string QuotationNumberFormatted { get; set; }
        public string JIR { get; set; }
        public int PaymentMethodID { get; set; }
        public int? CreditCardID { get; set; }
        public int? CustomerID { get; set; }
        public string CustomerOIB { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxFreeAmount { get; set; }
        public decimal TaxNotApplicableAmount { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public string CompanyOIB { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyPlace { get; set; }
        public string CompanyZipCode { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }
        public string UserName { get; set; }
        public string UserOIB { get; set; }
        public string PaymentMethodName { get; set; }
        public string ProtectionCode { get; set; }
        public string QuotationType { get; set; }
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public string TerminalName { get; set; }
        public int? Storno { get; set; }
        public string Comment { get; set; }
        public string UserTerminalCode { get; set; }
        public string LocationCode { get; set; }
        public long? TerminalCode { get; set; }
        public string UserCode { get; set; }
        public bool IsTaxPayer { get; set; }
        public bool IsFiscal { get; set; }
        public string QuotationFooterText1 { get; set; }
        public string QuotationFooterText2 { get; set; }
        public string QuotationHeaderText1 { get; set; }
        public string QuotationHeaderText2 { get; set; }
        public string QuotationHeaderText3 { get; set; }
        public string QuotationHeaderText4 { get; set; }
        public string CompanyLogoUri { get; set; }
        public string ClientId { get; set; }
        public string QuotationHeaderText5 { get; set; }
        public string QuotationFooterText3 { get; set; }
        public string QuotationFooterText4 { get; set; }
        public string CustomerZipCode { get; set; }
        public string CustomerCity { get; set; }
        /// <summary>
        /// Details and Taxes are plain sequences set by whoever builds the record; nothing here
        /// computes amounts from them, so the totals and the rows agree only if the builder keeps
        /// them consistent.
        /// </summary>
        public IEnumerable<QuotationDetail> Details { get; set; }
        public IEnumerable<QuotationTax> Taxes { get; set; }
        public string InvoiceFooterText1 { get; set; }
        public string InvoiceFooterText2 { get; set; }
        public string InvoiceHeaderText1 { get; set; }
        public string InvoiceHeaderText2 { get; set; }
        public string InvoiceHeaderText3 { get; set; }
        public string InvoiceHeaderText4 { get; set; }
        public string InvoiceHeaderText5 { get; set; }
        public string InvoiceFooterText3 { get; set; }
        public string InvoiceFooterText4 { get; set; }

        /// <summary>
        /// Joins name, OIB and address with ", ", adding the separator only once something precedes
        /// it. Example: name "A", OIB "123" and no address give "A, 123"; no name with OIB "123"
        /// gives "123". With every part empty, it returns CustomerName unchanged.
        /// </summary>
        public string CustomerString
        {
            get
            {
                var customerStr = CustomerName;
                if (!string.IsNullOrEmpty(CustomerOIB))
                    customerStr += (!string.IsNullOrEmpty(customerStr) ? ", " : string.Empty) + CustomerOIB;
                if (!string.IsNullOrEmpty(CustomerAddress))
                    customerStr += (!string.IsNullOrEmpty(customerStr) ? ", " : string.Empty) + CustomerAddress;

                return customerStr;
            }
        }

        /// <summary>
        /// Appends ", zip" and then " place". Example: "Street 1", "10000", "Town" gives "Street 1,
        /// 10000 Town"; without a zip code it gives "Street 1 Town".
        /// </summary>
        public string CompanyAddressString
        {
            get
            {
                var address = CompanyAddress;
                if (!string.IsNullOrEmpty(CompanyZipCode))
                    address = $"{address}, {CompanyZipCode}";
                if (!string.IsNullOrEmpty(CompanyPlace))
                    address = $"{address} {CompanyPlace}";
                return address;
            }
        }

        public string InsertTimeString
        {
            get
            {
                // Fixed pattern: day, month and four-digit year separated by dots, then 24-hour
                // time without seconds.
                return InsertTime.ToString("dd.MM.yyyy HH:mm");
            }
        }

        public string StornoString
        {
            get
            {
                // Only Storno values 0 and 1 map to a label; null or any other number yields an
                // empty string.
                if (Storno.HasValue && Storno.Value == 0)
                    return "StorniranRacun";
                else if (Storno.HasValue && Storno.Value == 1)
                    return "StornoRacun";
                else
                    return string.Empty;
            }
        }

        public decimal TaxAmount
        {
            get
            {
                // Derived rather than stored: a total of 125.00 and a net of 100.00 give 25.00,
                // with no separate adjustment for DiscountAmount.
                return (TotalAmount - NetAmount);
            }
        }

        public string QuotationLineString1
        {
            get
            {
                if (!string.IsNullOrEmpty(QuotationHeaderText1))
                    return QuotationHeaderText1;
                else
                    return CompanyName;
            }
        }

        public string QuotationLineString2
        {
            get
            {
                if (!string.IsNullOrEmpty(QuotationHeaderText2))
                    return QuotationHeaderText2;
                else
                    return CompanyAddressString;
            }
        }

        public string QuotationLineString4
        {
            get
            {
                if (!string.IsNullOrEmpty(QuotationHeaderText4))
                    return QuotationHeaderText4;
                else
                    return CompanyPhone;
            }
        }

        public string QuotationLineString5
        {
            get
            {
                if (!string.IsNullOrEmpty(QuotationHeaderText5))
                    return QuotationHeaderText5;
                else
                    return CompanyEmail;
            }
        }

    }
}
