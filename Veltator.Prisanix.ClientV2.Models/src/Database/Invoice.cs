/*
 * Maps an invoice header row with a local auto-increment ID and a unique ClientID string. It
 * carries company, customer, user, location, terminal, storno, print and send-status fields on the
 * row itself. Details, TaxDetails and Tags are marked Ignore, so sqlite-net does not persist them
 * with the invoice, and they must be saved to and loaded from their own tables separately.
 */
using Veltator.Prisanix.ClientV2.Common;
using SQLite;
using System;
using System.Collections.Generic;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Invoices")]
    public class Invoice
    {
        /// <summary>
        /// With AutoIncrement, sqlite-net leaves this column out of the insert and writes the new
        /// rowid back, so the value stays 0 until the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int64 ID { get; set; } = 0;
        /// <summary>
        /// Unique creates a unique index, so inserting a second invoice with the same ClientID
        /// fails, while SQLite still allows several rows where it is null.
        /// </summary>
        [Unique]
        public string ClientID { get; set; } = null;
        public int? QuotationID { get; set; } = null;
        public string Comment { get; set; }
        public int CompanyID { get; set; }
        public string CompanyOIB { get; set; }
        public int? CreditCardID { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerZipCode { get; set; }
        public int? CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string CustomerOIB { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public DateTimeOffset InsertTime { get; set; }
        public int InvoiceNumber { get; set; }
        public string InvoiceNumberFormated { get; set; }
        public int InvoiceNumberingType { get; set; }
        public string InvoiceType { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsSentLater { get; set; } = false;
        public bool IsTaxPayer { get; set; }
        public bool IsReverseCharge { get; set; } = false;
        public string JIR { get; set; }
        public string LocationCode { get; set; }
        public int LocationID { get; set; } = 0;
        public decimal NetAmount { get; set; } = 0;
        public string ParagonInvoiceNumber { get; set; }
        public PaymentMethod PaymentMethodID { get; set; }
        public string ProtectionCode { get; set; }
        public int? Storno { get; set; }
        public Int64? StornoReferenceID { get; set; }
        public DateTimeOffset? StornoTime { get; set; }
        public int? StornoUserID { get; set; }
        public decimal TaxFreeAmount { get; set; }
        public decimal TaxNotApplicableAmount { get; set; }
        public Int64 TerminalCode { get; set; } = 0;
        public int TerminalID { get; set; } = 0;
        public decimal TotalAmount { get; set; }
        public string UserCode { get; set; }
        public int UserID { get; set; }
        public string UserOIB { get; set; }
        [Ignore]
        public List<InvoiceDetail> Details { get; set; }
        [Ignore]
        public List<InvoiceTax> TaxDetails { get; set; }
        public string StornoReferenceClientID { get; set; } = null;

        /// <summary>
        /// These enum defaults are the zero value of PrintFormat and PosInvoiceType, and sqlite-net
        /// stores the enums as integers.
        /// </summary>
        public PrintFormat PrintFormatID { get; set; } = 0;
        public int? PrintLineWidth { get; set; } = null;
        public PosInvoiceType PosInvoiceType { get; set; } = 0;

        public string CompanyName { get; set; }
        public bool CompanyIsDemo { get; set; }
        public bool CompanyIsTaxPayer { get; set; }
        public string PaymentMethodString { get; set; } = null;
        public string UserDefinedBuyersName { get; set; } = null;
        public string InvoiceFooter { get; set; } = null;
        public string InvoiceHeader { get; set; } = null;
        public string PrintableRawBase64 { get; set; } = null;
        public DateTimeOffset? PaymentDueDate { get; set; } = null;
        public DateTimeOffset? DeliveryDate { get; set; } = null;
        public bool IsSentToServer { get; set; } = false;

        /// <summary>
        /// Null parts become empty strings but keep their separators. Example: only CustomerName
        /// "Ana" set gives " Ana   ", with one leading space and three trailing.
        /// </summary>
        [Ignore]
        public string CustomerString => string.Join(" ", new string[] { CustomerOIB, CustomerName, CustomerAddress, CustomerZipCode, CustomerCity });

        [Ignore]
        public List<InvoiceTag> Tags { get; set; } = null;

        public string QuotationClientID { get; set; } = null;

        /// <summary>
        /// Sets the same values as the initializers again, so a new invoice starts with every
        /// amount and discount at zero and both send flags false.
        /// </summary>
        public Invoice()
        {
            NetAmount = 0;
            TotalAmount = 0;
            TaxFreeAmount = 0;
            TaxNotApplicableAmount = 0;
            IsSentLater = false;
            IsSentToServer = false;
            Discount = decimal.Zero;
            DiscountAmount = decimal.Zero;
        }

    }
}
