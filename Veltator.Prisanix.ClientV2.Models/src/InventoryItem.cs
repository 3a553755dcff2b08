/*
 * Flat inventory row for one item: its IDs with resolved names for type, category, unit and
 * location, the quantities moved in and out, a barcode and three prices. Every value is nullable,
 * so any field may be absent.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class InventoryItem
    {
        public int? ID { get; set; }
        public int? ItemID { get; set; }
        public int? CompanyID { get; set; }
        public int? InventoryID { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public int? ItemTypeID { get; set; }
        public string ItemTypeName { get; set; }
        public int? CategoryID { get; set; }
        public string CategoryName { get; set; }
        public int? UnitOfMeasureID { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// Quantities are decimals, which allows fractional amounts; no stock balance is computed
        /// here.
        /// </summary>
        public decimal? QuantityIn { get; set; }
        public decimal? QuantityOut { get; set; }
        public string ItemBarcode { get; set; }
        public decimal? ItemNetPrice { get; set; }
        public decimal? ItemRetailPrice { get; set; }
        public decimal? ItemSupplyPrice { get; set; }
        public string LocationName { get; set; }
    }
}
