/*
 * Holds a terminal's invoice count and its amounts by payment kind, with IncludeInPrint defaulting
 * to true and two derived values for display.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalInfo
    {
        public string Title { get; set; }
        public int InvoiceCount { get; set; }
        public decimal Deposit { get; set; }
        public decimal CashAmount { get; set; }
        public decimal CardAmount { get; set; }
        public decimal CheckAmount { get; set; }
        public decimal TransactionAmount { get; set; }
        public decimal OtherAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IncludeInPrint { get; set; } = true;
        public string FirstInvoiceNumberFormatted { get; set; }
        public string LastInvoiceNumberFormatted { get; set; }

        public string InvoiceRange
        {
            get
            {
                // Trim removes the outer spaces when one side is null or empty: only a last number
                // "15" gives "- 15", and both missing give "-".
                return (FirstInvoiceNumberFormatted + " - " + LastInvoiceNumberFormatted).Trim();
            }
        }

        public bool HasInvoices
        {
            get
            {
                // True only for a positive count.
                return InvoiceCount > 0;
            }
        }
    }
}
