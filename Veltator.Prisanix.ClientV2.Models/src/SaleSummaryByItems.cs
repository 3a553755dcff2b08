/*
 * One row of a per-item sales summary: item code, name and unit with nullable quantity and amount
 * totals.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class SaleSummaryByItems
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? TotalQuantity { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? DiscountAmount { get; set; }
    }
}
