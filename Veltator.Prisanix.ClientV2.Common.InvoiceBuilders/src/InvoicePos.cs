/*
 * Lays out a fiscal receipt for a point-of-sale printer from an Invoice and round-trips it through
 * a byte form. The constructors store the invoice, its JIR and the code page, then call generate,
 * which writes the finished layout into the inherited report buffer. The receipt carries a "{JIR}"
 * placeholder rather than the value itself. Compile substitutes the current JIR each time it runs,
 * so a JIR assigned after the layout is built still appears in the output. GetRawData and FromRaw
 * save and restore the width, the JIR and the laid-out text without needing the Invoice.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Runtime.CompilerServices;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
    public class InvoicePos : PosReport
    {
        public Invoice Invoice { get; protected set; }

        /// <summary>
        /// Backing value for JIR. It is filled from the invoice by the public constructor or from
        /// saved data by FromRaw, and it is read when Compile injects the JIR.
        /// </summary>
        private string jir;

        /// <summary>
        /// Setting this also writes through to the invoice when one is attached. A receipt rebuilt
        /// by FromRaw has no invoice, so only the field changes.
        /// </summary>
        public string JIR
        {
            get
            {
                return jir;
            }
            set
            {
                if (Invoice != null) Invoice.JIR = value;
                jir = value;
            }
        }

        /// <summary>
        /// Formatirani broj računa
        /// </summary>
        public string InvoiceNumberFormatted => Invoice?.InvoiceNumberFormated ?? "";

        /// <summary>
        /// Sirovi broj računa
        /// </summary>
        public string InvoiceNumber => Invoice?.InvoiceNumber.ToString() ?? "";

        /// <summary>
        /// Only FromRaw uses this constructor. It leaves Invoice null and fills the width, JIR and
        /// report itself.
        /// </summary>
        private InvoicePos() : base()
        {
        }

        private readonly PrinterCodePage _printerCodePage;

        /// <summary>
        /// Uses the invoice's own print width, falling back to 32 columns, and the CP852 code page.
        /// </summary>
        public InvoicePos(Invoice data)
            : this(data, data.PrintLineWidth ?? 32, PrinterCodePage.CP852)
        {
        }

        public InvoicePos(Invoice data, int overridePosLineWidth, PrinterCodePage printerCodePage) : base(overridePosLineWidth)
        {


            Invoice = data;
            this.jir = data.JIR;

            // This must be set before generate runs, because generate reads it to decide on
            // currency symbols and alignment.
            this._printerCodePage = printerCodePage;

            generate();
        }

        /// <summary>
        /// Reads the layout written by GetRawData, which is UTF-8 text. The first line holds the
        /// line width, the second the JIR, and the rest is the report. A JIR saved as null comes
        /// back as an empty string, which Compile prints as "-".
        /// </summary>
        public static InvoicePos FromRaw(byte[] rawData)
        {
            InvoicePos pos = new InvoicePos();
            using (StringReader stream = new StringReader(Encoding.UTF8.GetString(rawData, 0, rawData.Length)))
            {
                pos.lineWidth = Convert.ToInt32(stream.ReadLine());
                pos.jir = stream.ReadLine();
                pos.report = new StringBuilder(stream.ReadToEnd());
            }
            return pos;
        }

        protected override void generate()
        {
            seqLogo();

            writeHeader(Invoice.CompanyName, Invoice.InvoiceHeader);

            // Enum.TryParse matches the trimmed text against enum names. Proforma and Advance each
            // get their own number label, and every other parsed value gets the plain label.
            InvoiceType type = Veltator.Prisanix.ClientV2.InvoiceType.Standard;
            Enum.TryParse<InvoiceType>((Invoice.InvoiceType ?? "").Trim(), out type);
            switch (type)
            {
                case InvoiceType.Proforma:
                    writeLine("R1 račun br: " + Invoice.InvoiceNumberFormated);
                    break;

                case InvoiceType.Advance:
                    writeLine("R2 račun br: " + Invoice.InvoiceNumberFormated);
                    break;

                default:
                    writeLine("Račun br: " + Invoice.InvoiceNumberFormated);
                    break;
            }
            // The label is 15 characters and the timestamp 17, which fills a 32-column line
            // exactly. The separating space is therefore added only on other widths.
            writeLine("Vrijeme računa:" + (lineWidth == 32 ? "" : " ") + Invoice.InsertTime.ToString("dd.MM.yyyy. HH:mm"));

            // The full DateTime is compared, so a delivery date on the same day but at a different
            // time is still printed.
            if (Invoice.DeliveryDate != null && Invoice.DeliveryDate != Invoice.InsertTime)
                writeLine("Datum isporuke: " + Invoice.DeliveryDate.Value.ToString("dd.MM.yyyy."));

            if (Invoice.PaymentDueDate != null && Invoice.PaymentDueDate != Invoice.InsertTime)
                writeLine("Datum dospijeća: " + Invoice.PaymentDueDate.Value.ToString("dd.MM.yyyy."));

            writeLine("Oznaka blagajnika: " + Invoice.UserCode);

            writeEmptyLine();

            // The buyer block appears only when a customer name exists. Postcode and city are
            // joined and trimmed so that a missing part leaves no stray space.
            if (!string.IsNullOrEmpty(Invoice.CustomerName))
            {
                writeLine(Invoice.UserDefinedBuyersName);
                if (!string.IsNullOrEmpty(Invoice.CustomerName))
                    writeLine(Invoice.CustomerName);
                if (!string.IsNullOrEmpty(Invoice.CustomerAddress))
                    writeLine(Invoice.CustomerAddress);
                if (!string.IsNullOrEmpty(Invoice.CustomerZipCode) || !string.IsNullOrEmpty(Invoice.CustomerCity))
                    writeLine((Invoice.CustomerZipCode + " " + Invoice.CustomerCity).Trim());
                if (!string.IsNullOrEmpty(Invoice.CustomerOIB))
                    writeLine("OIB: " + Invoice.CustomerOIB);

                writeEmptyLine();
            }

            AddColumn("Artikl", int.MinValue, PosAlignment.Left);
            AddColumn("Kol.", 4, PosAlignment.Right);
            AddColumn("Cijena", 10, PosAlignment.Right);
            AddColumn("Iznos", 10, PosAlignment.Right);
            writeColumnHeaders();
            writeSeparator();

            bool hasPpomItems = false;
            bool hasOslpdvItems = false;
            foreach (var item in Invoice.Details)
            {
                // The row amount is computed here as price times quantity, for example 2.50 × 3 =
                // 7.50. The PPOM and OSLPDV totals further down use the detail's TotalAmount
                // instead.
                decimal totalDetailRowAmount = (item.Price * item.Quantity);
                // In the Columns layout the item name takes the first column. Otherwise the name
                // gets its own line, and the unit of measure fills the first column of the numbers
                // row.
                if (Invoice.PosInvoiceType == PosInvoiceType.Columns)
                {
                    writeColumns(
                        item.ItemName,
                        item.Quantity.ToQuantity(),
                        item.Price.ToCurrency(),
                        totalDetailRowAmount.ToCurrency());

                    if (item.Tax1Type != null && item.Tax1Type == "PPOM")
                    {
                        writeLine("posebni postupak oporez. marže");
                        hasPpomItems = true;
                    }
                    if (item.Tax1Type != null && item.Tax1Type == "OSLPDV")
                    {
                        writeLine("oslobođeno PDV-a");
                        hasOslpdvItems = true;
                    }
                }
                else
                {
                    writeLine(item.ItemName);
                    if (item.Tax1Type != null && item.Tax1Type == "PPOM")
                    {
                        writeLine("posebni postupak oporez. marže");
                        hasPpomItems = true;
                    }
                    if (item.Tax1Type != null && item.Tax1Type == "OSLPDV")
                    {
                        writeLine("oslobođeno PDV-a");
                        hasOslpdvItems = true;
                    }
                    writeColumns(
                        item.UnitOfMeasureName,
                        item.Quantity.ToQuantity(),
                        item.Price.ToCurrency(),
                        totalDetailRowAmount.ToCurrency());
                }

                // The discount row follows its item in both layouts.
                writeDiscount(item);
            }

            writeSeparator();

            // Currency symbols and the alignment correction are switched on only for the CP437
            // code page.
            bool euroTransition = _printerCodePage == PrinterCodePage.CP437;

            if (Invoice.DiscountAmount > 0)
            {
                writeLine("POPUST", Invoice.DiscountAmount.ToCurrency(withSufix: true, withSymbol: euroTransition, refDateTime: Invoice.InsertTime), posAlignmentCorrection: euroTransition);
                writeSeparator();
            }

            // The flags set in the item loop decide whether the PPOM and OSLPDV subtotal lines
            // appear.
            if (hasPpomItems)
            {
                var ppomItems = Invoice.Details.Where(x => x.Tax1Type == "PPOM");
                writeLine("Pos.post.opor.marže ", ppomItems.Sum(x => x.TotalAmount).ToCurrency(withSufix: true, withSymbol: euroTransition, refDateTime: Invoice.InsertTime), posAlignmentCorrection: euroTransition);
            }

            if (hasOslpdvItems)
            {
                var oslpdvItems = Invoice.Details.Where(x => x.Tax1Type == "OSLPDV");
                writeLine("Oslobođeno PDV-a ", oslpdvItems.Sum(x => x.TotalAmount).ToCurrency(withSufix: true, withSymbol: euroTransition, refDateTime: Invoice.InsertTime), posAlignmentCorrection: euroTransition);
            }

            seqDoubleHigh();
            writeLine("UKUPNO ", Invoice.TotalAmount.ToCurrency(withSufix: true, withSymbol: euroTransition, refDateTime: Invoice.InsertTime), posAlignmentCorrection: euroTransition);
            seqDoubleHigh(false);


            // During the transition phase the total is repeated in the secondary currency,
            // followed by the fixed conversion rate.
            if (EuroHelpers.IsEuroTransitionPhase(Invoice.InsertTime))
            {
                writeLine("", Invoice.TotalAmount.ToSecondaryCurrency(withSufix: true, withSymbol: euroTransition, refDateTime: Invoice.InsertTime), posAlignmentCorrection: euroTransition);
                writeLine("Fiksni tečaj konverzije:");
                writeLine($"1 € = {EuroHelpers.EuroConversionRate:N5} kn");
            }

            writeSeparator();

            if (Invoice.PaymentMethodString != null)
                writeLine("Način plaćanja: " + Invoice.PaymentMethodString);

            if (hasPpomItems)
            {
                writeEmptyLine();
                writeLine("Račun je izdan prema posebnom postupku oporezivanja marže, sukladno čl. 95 Zakona o PDV-u");
            }

            writeSeparator();
            // The item columns are dropped here so the tax table can define its own.
            ClearColumns();
            // PPOM and OSLPDV lines are left out of the tax table. The rest are grouped by tax
            // type and percent and sorted by ascending percent. For example, two 25% lines with
            // bases 10 and 20 become a single row with base 30.
            var taxByPercent = Invoice.TaxDetails.Where(x => x.TaxType != "PPOM" && x.TaxType != "OSLPDV")
                .GroupBy(g => new { g.TaxType, g.TaxPercent })
                .Select(g => new { g.Key.TaxType, g.Key.TaxPercent, Amount = g.Sum(s => s.BaseAmount), Tax = g.Sum(s => s.TaxAmount) })
                .OrderBy(o => o.TaxPercent).ToArray();
            if (taxByPercent.Count() > 0)
            {
                AddColumn("Porez", int.MinValue, PosAlignment.Left);
                AddColumn("%", 3, PosAlignment.Right);
                AddColumn("Osnovica", 10, PosAlignment.Right);
                AddColumn("Iznos", 10, PosAlignment.Right);
                writeColumnHeaders();
                writeSeparator();
                foreach (var taxGroup in taxByPercent)
                    writeColumns(
                        taxGroup.TaxType,
                        taxGroup.TaxPercent.ToString("0.##"),
                        taxGroup.Amount.ToCurrency(),
                        taxGroup.Tax.ToCurrency());
                writeSeparator();
            }

            writeDemoCustom(Invoice);

            // Advance payments get no JIR, ZKI or QR code. For other payments the JIR line keeps a
            // placeholder until Compile replaces it.
            if (Invoice.PaymentMethodID != Veltator.Prisanix.ClientV2.PaymentMethod.Advance)
            {
                writeEmptyLine();
                writeLine("JIR: {JIR}");

                writeLine("ZKI: " + (string.IsNullOrEmpty(Invoice.ProtectionCode) ? "-" : Invoice.ProtectionCode));

                if (!string.IsNullOrEmpty(Invoice.ProtectionCode)) // ne prikazuj ako ZKI ne postoji
                {
                    writeEmptyLine();
                    // The amount in the QR text is the total in hundredths, truncated to an
                    // integer, so 12.345 becomes 1234.
                    writeQrCode("https://porezna.gov.hr/rn?zki=" + Invoice.ProtectionCode + $"&datv={Invoice.InsertTime:yyyyMMdd_HHmm}&izn=" + ((int)(Invoice.TotalAmount * 100m)));
                }
            }
            if (!string.IsNullOrWhiteSpace(Invoice.Comment))
            {
                writeEmptyLine();
                writeLine(Invoice.Comment);
            }
            writeFooter(Invoice.InvoiceFooter);

            // Opening the cash drawer is the last sequence in the receipt.
            seqOpenDrawer();
        }

        /// <summary>
        /// Adds a bold, double-high notice for demo companies and then switches both styles off
        /// again.
        /// </summary>
        private void writeDemoCustom(Invoice data)
        {
            if (data.CompanyIsDemo)
            {
                writeEmptyLine();
                seqDoubleHigh();
                seqBold();
                writeLine($"Demo tvrtka - isključivo za");
                writeLine($"testiranje. Ovaj račun nije");
                writeLine($"prijavljen u Poreznu upravu,");
                writeLine($"niti je zakonski valjan.");
                seqDoubleHigh(false);
                seqBold(false);
            }
        }


        /// <summary>
        /// Skips items with no discount. Otherwise it prints the discount percent and amount
        /// negated, under blank first and second columns.
        /// </summary>
        private void writeDiscount(InvoiceDetail item)
        {
            if (item.DiscountAmount != 0)
            {
                writeColumns(" ", " ",
                    (-item.Discount).ToPercent(),
                    (-item.DiscountAmount).ToCurrency());
            }
        }

        /// <summary>
        /// The report buffer keeps its placeholder, and only the returned copy gets the JIR.
        /// Repeated calls therefore reflect whatever JIR is current.
        /// </summary>
        public override string Compile()
        {
            string retval = report.ToString();

            retval = injectJir(retval);

            return retval;
        }

        private const string JIRConst = "{JIR}";

        /// <summary>
        /// Replaces the first "{JIR}" with the JIR, or "-" when the JIR is empty. It then measures
        /// the line that held the placeholder: end is the line break after it, and the loop steps
        /// backwards until IndexOf finds the previous line break, whose end marks the line's start.
        /// If the new line exceeds the width, one break is inserted at the width. For example, at
        /// width 32 "JIR: {JIR}" with a 36-character JIR gives 10 - 5 + 36 = 41, so a break goes in
        /// after 32 characters.
        /// </summary>
        private string injectJir(string receipt)
        {
            int jirIndex = receipt.IndexOf(JIRConst);
            if (jirIndex == -1) return receipt;

            StringBuilder builder = new StringBuilder(receipt);

            string jirText = string.IsNullOrEmpty(JIR) ? "-" : this.jir;
            int end = receipt.IndexOf(Environment.NewLine, jirIndex);
            int start = -1;
            int search = end - 1;
            while ((start = receipt.IndexOf(Environment.NewLine, search--)) == end)
            { }
            if (start == -1) start = 0;
            else start += Environment.NewLine.Length;
            int jirLineLength = (end - start - JIRConst.Length + jirText.Length);
            builder.Remove(jirIndex, JIRConst.Length);
            builder.Insert(jirIndex, jirText);
            // start lies before the placeholder, so replacing the placeholder does not move that
            // offset.
            if (jirLineLength > lineWidth) builder.Insert(start + lineWidth, Environment.NewLine);
            return builder.ToString();
        }

        /// <summary>
        /// Writes the same three parts that FromRaw reads: the width, the JIR and the report, each
        /// followed by a line break, encoded as UTF-8. The report still contains the placeholder
        /// rather than the JIR.
        /// </summary>
        public byte[] GetRawData()
        {
            StringBuilder stream = new StringBuilder();
            using (StringWriter writer = new StringWriter(stream))
            {
                writer.WriteLine(lineWidth);
                writer.WriteLine(this.jir);
                writer.WriteLine(report.ToString());

                return Encoding.UTF8.GetBytes(stream.ToString());
            }
        }

    }
}
