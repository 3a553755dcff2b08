/*
 * Totals for a terminal closure: invoice count and number range, amounts per payment kind and
 * overall, and lists of per-user, per-item and per-tax summaries. The constructor creates all
 * three lists empty, so callers can add to them straight away.
 */
using System;
using System.Collections.Generic;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosureSummary
    {
        public DateTimeOffset ClosureTime { get; set; }
        public int InvoiceCount { get; set; }
        public int FirstInvoiceNumber { get; set; }
        public int LastInvoiceNumber { get; set; }
        public decimal CashAmount { get; set; }
        public decimal CardAmount { get; set; }
        public decimal CheckAmount { get; set; }
        public decimal TransactionAmount { get; set; }
        public decimal OtherAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public List<TerminalClosureUserSummary> UserSummaries { get; set; }
        public List<TerminalClosureItemSummary> ItemSummaries { get; set; }
        public List<TerminalClosureTaxSummary> TaxSummaries { get; set; }

        public string InvoiceNumbersString
        {
            get
            {
                // E.g. first 101 and last 140 gives "101 - 140".
                return $"{FirstInvoiceNumber} - {LastInvoiceNumber}";
            }
        }

        public TerminalClosureSummary()
        {
            UserSummaries = new List<TerminalClosureUserSummary>();
            ItemSummaries = new List<TerminalClosureItemSummary>();
            TaxSummaries = new List<TerminalClosureTaxSummary>();
        }
    }
}
