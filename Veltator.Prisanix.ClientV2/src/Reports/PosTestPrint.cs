/*
 * Builds a printer setup test page from a PrinterSetting and an optional company and location. It
 * prints a title, the header, the logo, and samples of bold and double-height text. It then prints
 * the code page, Croatian and euro characters, and digit rulers. Partial cut, drawer and QR
 * printing are exercised last, and the whole sequence runs at construction.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

#nullable enable

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class PosTestPrint : PosReport
    {
        private readonly PrinterSetting printerSettings;
        private readonly Company? company;
        private readonly Location? location;

        public PosTestPrint(PrinterSetting printerSettings, Company? company, Location? location)
        {
            // This sets the inherited width directly instead of passing it to a base constructor.
            // It must be set before generate runs.
            this.lineWidth = printerSettings.LineWidth.Value;
            this.printerSettings = printerSettings;
            this.company = company;
            this.location = location;

            generate();
        }

        protected override void generate()
        {
            this.writeLine("PODEŠAVANJE PRINTERA");

            this.writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(this.company, this.location),
                InvoiceDataLinker.CompileHeader(this.company, this.location));

            this.seqLogo();

            this.writeSeparator();

            this.seqBold(true);
            this.writeLine("BOLD");
            this.seqBold(false);

            this.seqDoubleHigh(true);
            this.writeLine("DOUBLE HEIGHT");
            this.seqDoubleHigh(false);

            this.writeLine("Kodna stranica: " + this.printerSettings.CodePage.ToString());
            this.writeLine("Hrvatski znakovi: čćđšž (ccdsz)");
            this.writeLine("Euro znak: € (EUR)");
            // Rulers of 32, 40 and 48 digits show which of these widths prints on a single line of
            // the paper in use.
            this.writeLine("32 znaka:");
            this.writeLine("12345678901234567890123456789012");
            this.writeLine("40 znakova:");
            this.writeLine("1234567890123456789012345678901234567890");
            this.writeLine("48 znakova:");
            this.writeLine("123456789012345678901234567890123456789012345678");

            // The cut and drawer steps run only when their setting strings are non-empty. A
            // printer configured without them is never sent those sequences.
            if (!string.IsNullOrEmpty(this.printerSettings.PartialCut))
            {
                this.writeLine("Parcijalno rezanje");
                this.seqPartialCut();
            }

            if (!string.IsNullOrEmpty(this.printerSettings.Drawer))
            {
                this.writeLine("Ladica");
                this.seqOpenDrawer();
            }

            // The QR label shows the configured print method's name, followed by a fixed sample
            // payload.
            this.writeLine($"QR kod ({this.printerSettings.QrCodePrintMethod.ToEnumKeyValue().Name})");
            this.writeQrCode("https://porezna.gov.hr/rn?zki=12345678123412341234123456789012&datv=20210205_0801&izn=510");

            this.writeFooter(InvoiceDataLinker.CompileFooter(location));
        }
    }
}
