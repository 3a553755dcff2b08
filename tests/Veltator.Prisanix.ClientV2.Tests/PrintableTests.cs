/*
 * Checks that InvoicePrintable renders the receipt's QR code as PrinterSetting.QrCodePrintMethod
 * says. The print data is read as Latin-1, so each byte becomes one char and the expected control
 * bytes can be searched ordinally. Each case also says whether the verification address appears as
 * text in the output. No case may leave the "{QR|" marker in the output.
 */
using System;
using System.Text;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class PrintableTests
    {
        /// <summary>
        /// The printer's QR command with the address, a raster image (GS v 0) without it, or the
        /// address as a line of text.
        /// </summary>
        [Theory]
        [InlineData(QrCodePrintMethod.BytesWithModelSet, "\x1d(k\x04\u00001A2\u0000", true)]
        [InlineData(QrCodePrintMethod.Image, "\x1dv0\x00", false)]
        [InlineData(QrCodePrintMethod.Text, "&izn=2500\n", true)]
        public void The_receipt_s_QR_code_prints_as_the_printer_settings_say(QrCodePrintMethod method, string sequence, bool hasAddress)
        {
            // The fixed time of 08:01 on 5 March 2026 with a one-hour offset is what appears as
            // datv=20260305_0801 in the address.
            var invoice = TestInvoices.NewInvoice(new DateTimeOffset(2026, 3, 5, 8, 1, 0, TimeSpan.FromHours(1)));
            var data = new InvoicePrintable(invoice, PrintFormat.pos, PrintPreviewOperation.Print).GetPrintData(new PrinterSetting { QrCodePrintMethod = method });
            var text = Encoding.Latin1.GetString(data);
            Assert.Contains(sequence, text, StringComparison.Ordinal);
            Assert.Equal(hasAddress, text.Contains("https://porezna.gov.hr/rn?zki=0f1e2d3c4b5a69788796a5b4c3d2e1f0&datv=20260305_0801&izn=2500", StringComparison.Ordinal));
            Assert.DoesNotContain("{QR|", text);
        }
    }
}
