/*
 * Builds invoice and quotation PDFs with PdfInvoice and PdfQuotation, then checks their text by
 * piping the bytes through the external pdftotext tool, which must be on the PATH. ReadPages is
 * also what PayCekAndStornoTests reads its QR code print with. ImageCount counts image objects in
 * the raw bytes, and Logo makes a one-colour JPEG of the size PdfInvoice takes. The constructor
 * switches to Croatian culture, so amounts come out as "5,00" and times as "05.03.2024. 10:20",
 * which the expected strings rely on. Every document shares the one fixed insert time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class PdfTests
    {
        /// <summary>
        /// A fixed time with a one-hour offset, so the storno time five minutes later prints as
        /// 10:20.
        /// </summary>
        private static readonly DateTimeOffset InsertTime = new DateTimeOffset(2024, 3, 5, 10, 15, 0, TimeSpan.FromHours(1));

        public PdfTests()
        {
            // xUnit makes a new instance for each test, so every test starts in hr-HR; the setting
            // applies to the thread running the test.
            CultureInfo.CurrentCulture = new CultureInfo("hr-HR");
        }

        /// <summary>
        /// The text of each page as pdftotext lays it out.
        /// </summary>
        internal static string[] ReadPages(byte[] pdf)
        {
            // "-" as input and output makes pdftotext read the PDF from stdin and write the text
            // to stdout. -layout keeps each table row on one line, so one regex with " +" gaps can
            // match a whole row.
            var info = new ProcessStartInfo("pdftotext", "-layout -enc UTF-8 - -") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            using (var process = Process.Start(info))
            {
                // Stdin is closed before the output is read, so pdftotext sees the end of the PDF.
                // The output is read to the end before WaitForExit, so a full pipe cannot hold the
                // process.
                process.StandardInput.BaseStream.Write(pdf);
                process.StandardInput.Close();
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // pdftotext ends every page with a form feed. Trimming the last ones before
                // splitting keeps an empty last element out, so "a\fb\f" gives ["a", "b"] and a
                // one-page PDF gives one string.
                return text.TrimEnd('\f').Split('\f');
            }
        }

        private static int ImageCount(byte[] pdf)
        {
            // Latin-1 maps each byte to one char, so the marker is matched in the raw bytes. n
            // matches split the text into n + 1 parts, hence the minus one. It finds only
            // dictionaries whose text is written exactly this way.
            return Encoding.Latin1.GetString(pdf).Split("/Subtype /Image").Length - 1;
        }

        private static byte[] Logo()
        {
            // Sized from PdfInvoice.LogoSize and filled with a single colour, so only the image's
            // presence is tested, not its look.
            using (var image = new Image<Rgb24>(PdfInvoice.LogoSize, PdfInvoice.LogoSize, Color.Navy))
            using (var jpeg = new MemoryStream())
            {
                image.SaveAsJpeg(jpeg);
                return jpeg.ToArray();
            }
        }

        [Fact]
        public void An_invoice_holds_the_header_lines_tax_recapitulation_fiscal_codes_logo_and_QR_code()
        {
            var invoice = TestInvoices.NewInvoice(InsertTime);
            invoice.IsFiscal = true;

            byte[] pdf = new PdfInvoice(invoice, Logo()).GeneratePDF();

            string text = Assert.Single(ReadPages(pdf));
            Assert.Contains("Kavana Jadran d.o.o.", text);
            Assert.Contains("OIB: 12345678903", text);
            Assert.Contains("Račun broj: 15/POS1/1", text);
            // \S+ matches the column between the price and the total whatever it holds; the
            // quantity 1,5 shows decimal quantities kept in the hr-HR format.
            Assert.Matches(@"Espresso +2 +kom +5,00 EUR +\S+ +10,00 EUR", text);
            Assert.Matches(@"Sok od naranče +1,5 +kom +10,00 EUR +\S+ +15,00 EUR", text);
            Assert.Contains("Osnovica: 20,00 EUR", text);
            Assert.Contains("Iznos poreza: 5,00 EUR", text);
            Assert.Matches(@"PDV +25% +20,00 EUR +5,00 EUR", text);
            Assert.Contains("Ukupan iznos: 25,00 EUR", text);
            Assert.Contains("ZKI: " + invoice.ProtectionCode, text);
            Assert.Contains("JIR: " + invoice.JIR, text);
            Assert.Contains("Hvala na posjeti!", text);
            Assert.DoesNotContain("Demo tvrtka", text);
            // Two images: the logo passed in and the QR code of the fiscal invoice.
            Assert.Equal(2, ImageCount(pdf));
        }

        [Fact]
        public void A_demo_company_invoice_carries_the_demo_text_and_long_tables_go_on_numbered_pages()
        {
            var invoice = TestInvoices.NewInvoice(InsertTime, demoCompany: true);
            // Forty more rows overflow the table onto a second page; each row's price and total
            // equal its index, so every row can be checked by number.
            for (int i = 1; i <= 40; i++)
                invoice.Details.Add(new InvoiceDetail { ItemCode = "K" + i, ItemName = "Kolač " + i, UnitOfMeasureName = "kom", Quantity = 1, Price = i, TotalAmount = i, Tax1Type = "PDV" });

            string[] pages = ReadPages(new PdfInvoice(invoice, null).GeneratePDF());

            Assert.Equal(2, pages.Length);
            // pdftotext leaves out the narrow spaces of "1 / 2".
            Assert.Matches(@"1 ?/ ?2", pages[0]);
            Assert.Matches(@"2 ?/ ?2", pages[1]);
            string text = string.Join("", pages);
            for (int i = 1; i <= 40; i++)
                Assert.Matches($@"K{i} +Kolač {i} +1 +kom +{i},00 EUR +\S+ +{i},00 EUR", text);
            // The demo text is checked on the second page, so it follows the table to the last
            // page rather than staying on the first.
            Assert.Contains("Demo tvrtka - isključivo za testiranje", pages[1]);
            Assert.Contains("Ovaj račun nije prijavljen u Poreznu upravu, niti je zakonski valjan.", pages[1]);
        }

        [Fact]
        public void A_cancelled_quotation_holds_the_header_lines_tax_recapitulation_and_storno_note()
        {
            var quotation = new Quotation
            {
                QuotationNumberFormatted = "7/POS1/1",
                InsertTime = InsertTime,
                UserCode = "Ana",
                PaymentMethod = PaymentMethod.Cash,
                NetAmount = 80m,
                TotalAmount = 100m,
                Storno = 1,
                StornoTime = InsertTime.AddMinutes(5),
                Details = new List<QuotationDetail>
                {
                    new QuotationDetail { ItemCode = "T1", ItemName = "Torta", UnitOfMeasureName = "kom", Quantity = 2, Price = 30m, TotalAmount = 60m, Tax1Type = "PDV" },
                    new QuotationDetail { ItemCode = "K1", ItemName = "Catering", UnitOfMeasureName = "h", Quantity = 4, Price = 10m, TotalAmount = 40m, Tax1Type = "PDV" },
                },
                Taxes = new List<QuotationTax> { new QuotationTax { TaxType = "PDV", TaxPercent = 25m, BaseAmount = 80m, TaxAmount = 20m } },
            };
            // LinkQuotation attaches the company and location to the quotation. That is where the
            // company header and the location's footer text checked below come from.
            new InvoiceDataLinker(TestInvoices.NewCompany(), null, new Location { QuotationFooterText1 = "Ponuda vrijedi 15 dana." }, null).LinkQuotation(quotation);

            string text = Assert.Single(ReadPages(new PdfQuotation(quotation, null).GeneratePDF()));

            Assert.Contains("Kavana Jadran d.o.o.", text);
            Assert.Contains("OIB: 12345678903", text);
            Assert.Contains("Ponuda broj: 7/POS1/1", text);
            Assert.Matches(@"T1 +Torta +2 +kom +30,00 EUR +\S+ +60,00", text);
            Assert.Matches(@"K1 +Catering +4 +h +10,00 EUR +\S+ +40,00", text);
            Assert.Contains("Osnovica: 80,00 EUR", text);
            Assert.Contains("Iznos poreza: 20,00 EUR", text);
            Assert.Matches(@"PDV +25% +80,00 +20,00", text);
            Assert.Contains("Ukupan iznos: 100,00 EUR", text);
            // The storno time is the insert time plus five minutes, 10:15 + 5 = 10:20, in the
            // local time of the offset.
            Assert.Contains("Ponuda je stornirana 05.03.2024. 10:20", text);
            Assert.Contains("OVO NIJE FISKALIZIRANI RAČUN", text);
            Assert.Contains("Ponuda vrijedi 15 dana.", text);
        }
    }
}
