/*
 * Per-item line of a closure summary: item identity with summed quantity and total.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosureItemSummary
    {
        public int? ItemID { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Total { get; set; }
    }
}
