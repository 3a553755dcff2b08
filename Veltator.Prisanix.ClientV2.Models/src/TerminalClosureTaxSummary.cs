/*
 * One tax rate's line in a closure summary: type, percent, base and total.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosureTaxSummary
    {
        public string TaxType { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxBase { get; set; }
        public decimal Total { get; set; }
    }
}
