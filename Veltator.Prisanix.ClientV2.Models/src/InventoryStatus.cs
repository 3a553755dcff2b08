/*
 * Aggregated stock row per item: in, out and remaining totals, the item's share of all outgoing
 * quantity, and total value, all nullable and filled by whatever produces the row.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class InventoryStatus
    {
        public string ItemName { get; set; }
        public string ItemCode { get; set; }
        public string CategoryName { get; set; }
        public int? CategoryID { get; set; }
        public decimal? ItemsIn { get; set; }
        public decimal? ItemsOut { get; set; }
        public decimal? ItemsTotal { get; set; }
        public decimal? PercentOfTotalOut { get; set; }
        public int? ItemID { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? TotalValue { get; set; }
    }
}
