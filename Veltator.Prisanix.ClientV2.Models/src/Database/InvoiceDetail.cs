/*
 * Maps one invoice line with item, unit, quantity, price, discount, up to two taxes and totals.
 */
using SQLite;
using System;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("InvoiceDetails")]
    public class InvoiceDetail
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Comment { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        /// <summary>
        /// This must equal Invoice.ID, which exists only after the invoice row is inserted, while
        /// ClientInvoiceID below links to Invoice.ClientID, which is known before insert.
        /// </summary>
        public Int64 InvoiceID { get; set; }
        public string ItemCode { get; set; }
        public int ItemID { get; set; }
        public string ItemName { get; set; }
        public string ItemNameCustom { get; set; }
        public decimal NetAmount { get; set; } = 0;
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Tax1Amount { get; set; } = 0;
        /// <summary>
        /// The ID, percent and type of Tax1 and Tax2 are nullable, so a line can carry zero, one or
        /// two taxes, and the tax amounts default to 0.
        /// </summary>
        public int? Tax1ID { get; set; }
        public decimal? Tax1Percent { get; set; }
        public string Tax1Type { get; set; }
        public decimal Tax2Amount { get; set; } = 0;
        public int? Tax2ID { get; set; }
        public decimal? Tax2Percent { get; set; }
        public string Tax2Type { get; set; }
        public decimal TotalAmount { get; set; } = 0;
        public int UnitOfMeasureID { get; set; }
        public string UnitOfMeasureName { get; set; }
        public int? SpecialOfferID { get; set; }
        public string ClientInvoiceID { get; set; }
    }
}
