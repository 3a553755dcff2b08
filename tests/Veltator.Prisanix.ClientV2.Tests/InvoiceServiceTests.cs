/*
 * Checks how the tax summary splits a document discount across lines with mixed tax rates. The
 * service is built with null for all five dependencies, and the test relies on the summary being
 * computed from the invoice it is given. Each line's gross amount is reduced by the discount
 * percent and then divided by one plus the sum of its tax rates. That base is then taxed once for
 * each rate.
 */
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class InvoiceServiceTests
    {
        [Fact]
        public void The_tax_summary_of_mixed_rates_takes_the_document_discount_off_each_line_and_both_of_its_taxes()
        {
            var invoice = new Invoice
            {
                Discount = 10m,
                Details = new List<InvoiceDetail>
                {
                    new InvoiceDetail { TotalAmount = 12.5m, Tax1ID = 25, Tax1Type = "PDV", Tax1Percent = 25m },
                    new InvoiceDetail { TotalAmount = 11.6m, Tax1ID = 13, Tax1Type = "PDV", Tax1Percent = 13m, Tax2ID = 100, Tax2Type = "PNP", Tax2Percent = 3m },
                    new InvoiceDetail { TotalAmount = 5m, Tax1ID = 25, Tax1Type = "PDV", Tax1Percent = 25m }
                }
            };
            // Worked numbers. For 25 %: (12,5 + 5) × 0,9 = 15,75, then 15,75 / 1,25 = 12,6 base
            // and 3,15 tax. For the line with two taxes: 11,6 × 0,9 = 10,44, then 10,44 / 1,16 = 9
            // base, which gives 1,17 for the 13 % rate and 0,27 for the 3 % rate.
            var taxes = new InvoiceService(null, null, null, null, null).GetTaxSummaryAsync(invoice).Result;
            Assert.Equal(new[] { ("PDV", 25m, 12.6m, 3.15m), ("PDV", 13m, 9m, 1.17m), ("PNP", 3m, 9m, 0.27m) },
                taxes.Select(x => (x.TaxType, x.TaxPercent, x.BaseAmount, x.TaxAmount)));
        }
    }
}
