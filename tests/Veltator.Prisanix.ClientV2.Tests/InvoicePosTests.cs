/*
 * Checks the printed text of a point-of-sale receipt built from one test invoice. Compile returns
 * the text with printer tags in braces, and GetPrintPreview returns the same receipt without them.
 * The constructor sets the current culture to hr-HR, which is why every amount has a decimal
 * comma. xUnit builds a new instance for each test, so the culture is set again before every test.
 * The Line helper builds the expected right-aligned rows of a receipt 42 characters wide.
 */
using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class InvoicePosTests
    {
        /// <summary>
        /// Sets the culture before any receipt is built, because amounts and dates are formatted
        /// with the current culture.
        /// </summary>
        public InvoicePosTests()
        {
            // The program runs in Croatian, as its host sets it.
            CultureInfo.CurrentCulture = new CultureInfo("hr-HR");
        }

        /// <summary>
        /// Pads "left " so that right ends at column 42. Each currency symbol takes two more
        /// characters off the padding. For example, "UKUPNO" with "25,00 EUR" pads to 33 and makes
        /// a 42-character row. With "25,00 €" and one symbol it pads to 33 and makes a 40-character
        /// row.
        /// </summary>
        private static string Line(string left, string right, int symbols = 0)
        {
            return (left + " ").PadRight(42 - right.Length - 2 * symbols) + right;
        }

        [Fact]
        public void A_receipt_holds_lines_taxes_payment_codes_and_printer_tags()
        {
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(2024, 3, 5, 10, 15, 0, TimeSpan.FromHours(1)));
            // The constructor takes the invoice, the line width of 42 that Line assumes, and the
            // printer's code page.
            var pos = new InvoicePos(invoice, 42, PrinterCodePage.CP852);

            var text = pos.Compile();
            var preview = pos.GetPrintPreview();

            Assert.StartsWith("{LP}{D+}{B+}Kavana Jadran d.o.o.", text);
            Assert.Contains("OIB: 12345678903", preview);
            Assert.Contains("Račun br: 15/POS1/1", preview);
            Assert.Contains("Vrijeme računa: 05.03.2024. 10:15", preview);
            // Without columns, the item name has its own line and the unit, quantity, price and
            // total go on the next one: 2 × 5,00 = 10,00, and below it 1,5 × 10,00 = 15,00.
            Assert.Contains("Espresso\nkom                  2      5,00     10,00", preview);
            Assert.Contains("Sok od naranče\nkom                1,5     10,00     15,00", preview);
            Assert.Contains(Line("UKUPNO", "25,00 EUR"), preview);
            Assert.Contains("Način plaćanja: Kartica (Visa)", preview);
            // The tax row shows rate, base and tax: a gross 25,00 at 25 % gives a base of 20,00
            // and a tax of 5,00.
            Assert.Contains("PDV                 25     20,00      5,00", preview);
            Assert.Contains("JIR: " + invoice.JIR, preview);
            Assert.Contains("ZKI: " + invoice.ProtectionCode, preview);
            // The QR tag's date is the invoice time as yyyyMMdd_HHmm, and its amount is the total
            // in cents: 25,00 becomes 2500.
            Assert.Contains("{QR|https://porezna.gov.hr/rn?zki=" + invoice.ProtectionCode + "&datv=20240305_1015&izn=2500}", text);
            Assert.Contains("Hvala na posjeti!", preview);
            Assert.EndsWith("{PC}{OD}", text);
            // The preview must hold no printer tags at all.
            Assert.DoesNotContain("{", preview);
        }

        [Fact]
        public void An_advance_receipt_has_no_fiscal_codes_and_a_late_JIR_is_printed()
        {
            // An advance payment gives a receipt with no JIR line.
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(2024, 3, 5, 10, 15, 0, TimeSpan.FromHours(1)), PaymentMethod.Advance);
            Assert.DoesNotContain("JIR", new InvoicePos(invoice, 42, PrinterCodePage.CP852).Compile());

            invoice = TestInvoices.NewInvoice(invoice.InsertTime);
            invoice.JIR = null;
            var pos = new InvoicePos(invoice, 42, PrinterCodePage.CP852);
            // A missing JIR is printed as a dash. Compile reads the JIR again on each call, so a
            // JIR set later shows up on the next compile.
            Assert.Contains("JIR: -", pos.Compile());
            pos.JIR = "11111111-2222-3333-4444-555555555555";
            Assert.Contains("JIR: 11111111-2222-3333-4444-555555555555", pos.Compile());
            // Setting JIR on the receipt writes it through to the invoice it was built from.
            Assert.Equal(pos.JIR, invoice.JIR);
        }

        /// <summary>
        /// Each row gives a date and the expected total. It also gives the secondary amount at the
        /// fixed rate, or null where none is printed. For example, 25,00 HRK / 7,53450 = 3,318,
        /// which prints as 3,32 EUR, and 25,00 EUR × 7,53450 = 188,3625, which prints as 188,36
        /// HRK.
        /// </summary>
        [Theory]
        [InlineData(2022, 6, 1, "25,00 HRK", null)]
        [InlineData(2022, 9, 1, "25,00 HRK", "3,32 EUR")]
        [InlineData(2023, 3, 1, "25,00 EUR", "188,36 HRK")]
        [InlineData(2024, 2, 1, "25,00 EUR", null)]
        public void The_total_follows_the_euro_transition_phase_of_the_invoice_date(int year, int month, int day, string total, string secondary)
        {
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(year, month, day, 12, 0, 0, TimeSpan.FromHours(1)));

            var preview = new InvoicePos(invoice, 42, PrinterCodePage.CP852).GetPrintPreview();

            Assert.Contains(Line("UKUPNO", total), preview);
            if (secondary == null)
                Assert.DoesNotContain("Fiksni tečaj konverzije", preview);
            else
            {
                // The secondary amount sits on its own row under the total, right-aligned with an
                // empty left part.
                Assert.Contains(Line("", secondary), preview);
                Assert.Contains("1 € = 7,53450 kn", preview);
            }
        }

        [Fact]
        public void A_columns_receipt_on_a_CP437_printer_gets_currency_symbols_with_room_for_their_wider_print()
        {
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(2024, 3, 5, 10, 15, 0, TimeSpan.FromHours(1)));
            // In the columns layout the name and the numbers share one line.
            invoice.PosInvoiceType = PosInvoiceType.Columns;

            var preview = new InvoicePos(invoice, 42, PrinterCodePage.CP437).GetPrintPreview();

            Assert.Contains("Espresso             2      5,00     10,00", preview);
            Assert.Contains("Sok od naranče     1,5     10,00     15,00", preview);
            // On CP437 the total carries the € sign, so the padding leaves room for it to print
            // wider.
            Assert.Contains(Line("UKUPNO", "25,00 €", symbols: 1), preview);
        }
    }
}
