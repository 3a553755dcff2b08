/*
 * Maps one line of a quotation in the QuotationDetails table. A line holds the item, up to two
 * taxes, price, quantity, discount and amounts, and its unit of measure. It points to its
 * quotation both by QuotationID and by ClientQuotationID.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("QuotationDetails")]
    public class QuotationDetail
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int QuotationID { get; set; }
        public int ItemID { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Each tax slot's ID, type and percent are nullable, so a line may carry zero, one or two
        /// taxes. The matching Tax1Amount and Tax2Amount are not nullable and default to 0.
        /// </summary>
        public int? Tax1ID { get; set; }
        public string Tax1Type { get; set; }
        public decimal? Tax1Percent { get; set; }
        public int? Tax2ID { get; set; }
        public string Tax2Type { get; set; }
        public decimal? Tax2Percent { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal NetAmount { get; set; }
        public decimal Tax1Amount { get; set; }
        public decimal Tax2Amount { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public int UnitOfMeasureID { get; set; }
        public string UnitOfMeasureName { get; set; }

        public string ClientQuotationID { get; set; }

    }
}
