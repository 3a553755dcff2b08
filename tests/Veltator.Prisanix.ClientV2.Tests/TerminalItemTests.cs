/*
 * Tests the terminal's cart line, TerminalItem. They check how quantity, price and a discount
 * (given as a percent or as an amount) produce the other half of the discount and the line amount
 * rounded to cents. They check that a new quantity or price recomputes everything the line shows
 * and raises change notifications for it. They also check that a receipt printed from invoice
 * lines copied from cart lines prints the cart's own amounts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class TerminalItemTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs with hr-HR. That culture
        /// gives the comma decimals and the U+2212 minus that the expected strings contain.
        /// </summary>
        public TerminalItemTests()
        {
            // The program runs in Croatian, as its host sets it.
            CultureInfo.CurrentCulture = new CultureInfo("hr-HR");
        }

        /// <summary>
        /// discount: "10%" sets the percent, "1" the amount.
        /// </summary>
        private static TerminalItem Line(decimal quantity, decimal price, string discount = null)
        {
            // The name is fixed, so only the numbers vary between cases.
            var item = new TerminalItem { Name = "Espresso", Quantity = quantity, Price = price };
            // Quantity and Price are already set when the discount is assigned, so the item can
            // derive the missing amount or percent from them. The invariant culture parses the
            // test's "1.35"-style text independently of hr-HR.
            if (discount?.EndsWith("%") == true)
                item.DiscountPercent = decimal.Parse(discount.TrimEnd('%'), CultureInfo.InvariantCulture);
            else if (discount != null)
                item.DiscountAmount = decimal.Parse(discount, CultureInfo.InvariantCulture);
            return item;
        }

        /// <summary>
        /// Worked rows: 3 x 4.50 = 13.50, and 10 % of it is 1.35, leaving 12.15. An amount of 1 on
        /// 3 x 1 is 1/3, shown as 33.33 %, leaving 2. The amount 12 exceeds 2 x 5 = 10, so it is
        /// capped to 10 and 100 %.
        /// </summary>
        [Theory]
        // quantity, price, discount given → discount amount, percent, line amount
        [InlineData(3, 4.50, null, 0, 0, 13.50)]
        [InlineData(3, 4.50, "10%", 1.35, 10, 12.15)]
        [InlineData(3, 1, "1", 1, 33.33, 2)]
        [InlineData(0.5, 0.25, null, 0, 0, 0.13)] // 0.125: a half rounds away from zero
        [InlineData(1, 0.50, "5%", 0.03, 5, 0.47)] // 0.025 off
        [InlineData(-2, 5, "10%", -1, 10, -9)] // a return line takes a negative discount
        [InlineData(-2, 5, "1", 0, 0, -10)] // a positive discount on a return line is none
        [InlineData(2, 5, "150%", 10, 100, 0)] // at most 100 %
        [InlineData(2, 5, "12", 10, 100, 0)] // at most quantity times price
        public void The_line_amount_is_quantity_times_price_less_the_discount_in_cents(decimal quantity, decimal price, string discount, decimal discountAmount, decimal discountPercent, decimal lineAmount)
        {
            var item = Line(quantity, price, discount);

            Assert.Equal(discountAmount, item.DiscountAmount);
            Assert.Equal(discountPercent, item.DiscountPercent);
            Assert.Equal(lineAmount, item.Amount);
            // The undiscounted amount must ignore the discount entirely and equal the product
            // rounded to cents, e.g. 0.5 x 0.25 = 0.125 gives 0.13.
            Assert.Equal((quantity * price).Round(2), item.UndiscountedAmount);
        }

        [Fact]
        public void A_new_quantity_or_price_keeps_the_percent_and_everything_shown_follows()
        {
            // Starts from 1 x 4.50 at 10 %, a discount of 0.45, so the change of quantity must
            // scale the amount while the percent stays fixed.
            var item = Line(1, 4.50m, "10%");
            var changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // 3 x 4.50 = 13.50, so 10 % is 1.35 and the line is 12.15. The unit price after
            // discount is 4.50 - 0.45 = 4.05.
            item.Quantity = 3;

            Assert.Equal(1.35m, item.DiscountAmount);
            Assert.Equal(12.15m, item.Amount);
            Assert.Equal(4.05m, item.DiscountedPrice);
            Assert.Equal(4.05m, item.SingleItemPrice);
            Assert.Equal("3 x 4,50 -10%", item.Details);
            // The first set holds every name raised. Each listed name must be among them, and
            // other names may also have been raised.
            Assert.Subset(changed.ToHashSet(), new HashSet<string> { "Quantity", "DiscountAmount", "Amount", "UndiscountedAmount", "DiscountedPrice", "SingleItemPrice", "Details", "HasDiscount" });

            // 3 x 2 = 6.00, so 10 % is 0.60 and the line is 5.40.
            item.Price = 2;
            Assert.Equal(0.60m, item.DiscountAmount);
            Assert.Equal(5.40m, item.Amount);
        }

        /// <summary>
        /// The invoice lines take the cart lines' members (DiscountPercentRounded as Discount,
        /// Amount as TotalAmount); the receipt's line amounts, discounts and total are the cart's.
        /// </summary>
        [Fact]
        public void The_receipt_prints_the_cart_line_amounts()
        {
            // The line amounts are 12.15, 0.375 rounded to 0.38, and 3 - 1 = 2.00, so the invoice
            // total is 14.53.
            var items = new[] { Line(3, 4.50m, "10%"), Line(1.5m, 0.25m), Line(3, 1, "1") };
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(2024, 3, 5, 10, 15, 0, TimeSpan.FromHours(1)));
            invoice.Details = items.Select(x => new InvoiceDetail
            {
                ItemName = x.Name,
                UnitOfMeasureName = "kom",
                Quantity = x.Quantity,
                Price = x.Price,
                Discount = x.DiscountPercentRounded,
                DiscountAmount = x.DiscountAmount,
                TotalAmount = x.Amount,
            }).ToList();
            invoice.TotalAmount = items.Sum(x => x.Amount);

            // Renders the receipt as text, without printing.
            var preview = new InvoicePos(invoice, 42, PrinterCodePage.CP852).GetPrintPreview();

            // hr-HR writes the minus as U+2212.
            Assert.Contains("kom                  3      4,50     13,50\n" + new string(' ', 28) + "\u221210%     \u22121,35\n", preview);
            Assert.Contains("kom                1,5      0,25      0,38\n", preview);
            // The percent comes from DiscountPercentRounded, so 1/3 prints as 33,33 %.
            Assert.Contains("kom                  3      1,00      3,00\n" + new string(' ', 25) + "\u221233,33%     \u22121,00\n", preview);
            // The total row pads its label to 33 characters, followed by the sum from the cart,
            // 14,53.
            Assert.Contains("UKUPNO".PadRight(33) + "14,53 EUR", preview);
        }
    }
}
