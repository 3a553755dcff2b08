/*
 * Lays out one invoice, with Croatian labels, as a PDF on top of RadPdfReport's drawing helpers.
 * The constructor stores the invoice, copies the optional logo bytes and then runs create(), so
 * the whole document is drawn before the object is returned. Each draw method writes one section
 * and moves the shared drawing position on. The info and totals sections save the position, draw
 * one column, restore the position, draw a second column and then call MoveToEnd before adding
 * spacing. PdfMargins carries the page margins to the base class, and each margin defaults to 20.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using Veltator.Prisanix.ClientV2.Models.Database;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
    /// <summary>
    /// Every value the draw methods print is read from Invoice. The logo fields are set once, by
    /// loadLogo, before drawing starts.
    /// </summary>
    public class PdfInvoice : RadPdfReport
    {
        private byte[] companyLogoData;
        /// <summary>
        /// Only loadLogo sets this, and it is true only when companyLogoData holds a non-empty copy
        /// of the image.
        /// </summary>
        private bool hasLogo;

        /// <summary>
        /// Only drawFooter reads this. The constructor must assign it before calling create(), or
        /// the footer would see the default false.
        /// </summary>
        private readonly bool _anchorFooterAtBottom;

        public Invoice Invoice { get; protected set; }
        public string InvoiceNumber
        {
            // When Invoice is null this returns an empty string instead of throwing.
            get { return Invoice?.InvoiceNumber.ToString() ?? ""; }
        }


        /// <summary>
        /// This is the width and height passed to DrawJpgImage. Because the field is public and
        /// static, changing it affects every invoice built afterwards.
        /// </summary>
        public static int LogoSize = 160;
        public static int LogoJpgQuality = 100;

        /// <summary>
        /// The margins argument may be null and is handed to the base unchanged. Drawing happens
        /// inside the constructor, so the invoice, the logo and the footer flag must be in place
        /// before create() runs.
        /// </summary>
        public PdfInvoice(Invoice invoice, byte[] companyLogoImage, bool anchorFooterAtBottom = false, PdfMargins margins = null)
            : base(addHeaderFooterMarginSpace: true, margins: margins)
        {
            Invoice = invoice;

            loadLogo(companyLogoImage);

            _anchorFooterAtBottom = anchorFooterAtBottom;

            create();
        }

        private void loadLogo(byte[] companyLogoImage)
        {
            // A null or zero-length array means no logo. The header then passes a proportion of 0
            // instead of 0.26.
            if(companyLogoImage == null || companyLogoImage.Length == 0)
            {
                hasLogo = false;
                return;
            }

            // The bytes are copied into a new array, so later changes to the caller's array do not
            // alter the image that is drawn.
            companyLogoData = new byte[companyLogoImage.Length];
            Array.Copy(companyLogoImage, companyLogoData, companyLogoData.Length);
            hasLogo = true;
        }

        /// <summary>
        /// The call order is the page order, because each section continues from the position the
        /// previous one left. Swapping two calls swaps their places on the page.
        /// </summary>
        private void create()
        {
            drawHeader();
            drawInfo();
            drawDetailsTable();
            drawTableFooter();
            drawComment();
            drawDemo();
            drawFooter();
        }

        #region Draw functions
        private void drawHeader()
        {
            // When a logo was drawn, both header lines get 0.26 as their last DrawText argument.
            // Without a logo they get 0.
            double logoWidthProp = 0;
            if (drawCompanyLogo())
                logoWidthProp = 0.26;

            DrawText(Invoice.CompanyName, true, DefaultHeavyFontSize, HorizontalAlignment.Left, true, logoWidthProp);
            DrawText(Invoice.InvoiceHeader, false, DefaultFontSize, HorizontalAlignment.Left, true, logoWidthProp);

            AddOffset(20);
        }

        private bool drawCompanyLogo()
        {
            if (!hasLogo)
                return false;

            DrawJpgImage(companyLogoData, LogoSize, LogoSize);
            return true;
        }

        private void drawInfo()
        {
            // This plain title is kept when InvoiceType is empty or does not resolve to R1 or R2.
            string invoiceType = "Račun broj: ";
            if (!string.IsNullOrEmpty(Invoice.InvoiceType))
            {
                // Only "R1" and "R2" change the title, or the type names whose descriptions they
                // are (InvoiceType, as InvoicePos reads it); any other type falls back to the plain
                // label.
                var typeName = Enum.TryParse<InvoiceType>(Invoice.InvoiceType.Trim(), out var type) ? type.GetDescription() : Invoice.InvoiceType.Trim();
                switch(typeName)
                {
                    case "R1":
                    case "R2":
                        invoiceType = $"{typeName} račun broj: ";
                        break;

                    default:
                        break;
                }
            }
            // The position is saved before the title so that the buyer block can be drawn starting
            // from the same point.
            SavePosition();
            DrawText(invoiceType + Invoice.InvoiceNumberFormated, true, DefaultFontSize);

            var values = new StringBuilder();
            values.AppendLine("Vrijeme računa: " + Invoice.InsertTime.ToString("dd.MM.yyyy. HH:mm"));
            // A blank JIR or protection code is printed as "-" rather than an empty value.
            values.AppendLine("JIR: " + (string.IsNullOrWhiteSpace(Invoice.JIR) ? "-" : Invoice.JIR));
            values.AppendLine("ZKI: " + (string.IsNullOrWhiteSpace(Invoice.ProtectionCode)? "-" : Invoice.ProtectionCode));
            values.AppendLine("Oznaka blagajnika: " + Invoice.UserCode);

            // The insert time is the fallback. With no DeliveryDate, or one equal to InsertTime,
            // the insert date is printed. A different DeliveryDate replaces it.
            DateTimeOffset deliveryDate = Invoice.InsertTime;
            if (Invoice.DeliveryDate != null && Invoice.DeliveryDate != Invoice.InsertTime)
                deliveryDate = Invoice.DeliveryDate.Value;

            values.AppendLine("Datum isporuke: " + deliveryDate.ToString("dd.MM.yyyy."));
            DrawText(values.ToString(), false, DefaultFontSize);

            // The buyer block appears only when CustomerName is non-empty. Its text gets 0.6 as
            // the last DrawText argument, while the left column uses the defaults.
            if (!string.IsNullOrEmpty(Invoice.CustomerName))
            {
                RestorePosition();
                DrawText(Invoice.UserDefinedBuyersName + ": ", true, DefaultFontSize, HorizontalAlignment.Left, true, 0.6);

                values = new StringBuilder();
                values.AppendLine(Invoice.CustomerName);
                values.AppendLine("OIB: " + Invoice.CustomerOIB);
                values.AppendLine("Adresa: " + Invoice.CustomerAddress);
                // The place line is added only when a zip code or a city is present. With zip
                // "10000" and no city it reads "Mjesto: 10000 ", and because it is the last line,
                // TrimEnd removes the trailing space.
                if (!string.IsNullOrEmpty(Invoice.CustomerZipCode) || !string.IsNullOrEmpty(Invoice.CustomerCity))
                {
                    string city = "Mjesto: ";
                    if (!string.IsNullOrEmpty(Invoice.CustomerZipCode)) city += Invoice.CustomerZipCode + " ";
                    if (!string.IsNullOrEmpty(Invoice.CustomerCity)) city += Invoice.CustomerCity;
                    values.AppendLine(city);
                }

                DrawText(values.ToString().TrimEnd(), false, DefaultFontSize, HorizontalAlignment.Left, true, 0.6);
            }

            // After two columns, MoveToEnd continues below the lower of the two, judging by its
            // use after RestorePosition.
            MoveToEnd();
            AddOffset(15);
        }

        private void drawDetailsTable()
        {
            // The seven column proportions add up to 1. Passing null here, unlike the half
            // ClientWidth used for the tax table, leaves the width to the base class.
            StartTable(null,
                new TableHeader("Oznaka", 0.14421053, HorizontalAlignment.Left),
                new TableHeader("Naziv", 0.316842105, HorizontalAlignment.Left),
                new TableHeader("Količina", 0.083684211, HorizontalAlignment.Center),
                new TableHeader("Jed. mj.", 0.095263158, HorizontalAlignment.Center),
                new TableHeader("Cijena", 0.133157895, HorizontalAlignment.Right),
                new TableHeader("Popust", 0.092631579, HorizontalAlignment.Right),
                new TableHeader("Iznos", 0.134210526, HorizontalAlignment.Right));


            foreach (var item in Invoice.Details)
            {
                // Items taxed under the margin scheme or exempt from VAT get a borderless row
                // followed by a small row. That small row carries the explanatory note in the name
                // column. All other items get one ordinary row.
                if (item.Tax1Type != null && item.Tax1Type == "PPOM")
                {
                    AddTableRowNoBorder(
                        item.ItemCode,
                        item.ItemName,
                        item.Quantity.ToQuantity(),
                        item.UnitOfMeasureName,
                        item.Price.ToCurrency(withSufix: true),
                        item.Discount.ToPercent(),
                        item.TotalAmount.ToCurrency(withSufix: true)
                        );
                    AddTableRowSmall("", "posebni postupak oporezivanja marže", "", "", "", "", "");
                }
                else if (item.Tax1Type != null && item.Tax1Type == "OSLPDV")
                {
                    AddTableRowNoBorder(
                        item.ItemCode,
                        item.ItemName,
                        item.Quantity.ToQuantity(),
                        item.UnitOfMeasureName,
                        item.Price.ToCurrency(withSufix: true),
                        item.Discount.ToPercent(),
                        item.TotalAmount.ToCurrency(withSufix: true)
                        );
                    AddTableRowSmall("", "oslobođeno PDV-a", "", "", "", "", "");
                }
                else
                {
                    AddTableRow(
                        item.ItemCode,
                        item.ItemName,
                        item.Quantity.ToQuantity(),
                        item.UnitOfMeasureName,
                        item.Price.ToCurrency(withSufix: true),
                        item.Discount.ToPercent(),
                        item.TotalAmount.ToCurrency(withSufix: true)
                        );
                }
            }

            EndTableAndWrite();
            AddOffset(15);
        }

        private void drawTableFooter()
        {
            SavePosition();

            // This is true only when there are no tax entries and the company is not a tax payer.
            // In that case the right-hand tax summary and the tax table are both skipped.
            bool noTaxDataExists = Invoice.TaxDetails.Count() == 0 && !Invoice.CompanyIsTaxPayer;
            // The three filters split tax entries by type. The special types have their own
            // summary lines and are left out of the rate table.
            var taxDetails = Invoice.TaxDetails.Where(x => x.TaxType != "PPOM" && x.TaxType != "OSLPDV");
            var ppomTaxentries = Invoice.TaxDetails.Where(x => x.TaxType == "PPOM");
            var oslpdvTaxentries = Invoice.TaxDetails.Where(x => x.TaxType == "OSLPDV");

            bool hasNormalTaxEntries = taxDetails.Count() > 0;
            bool hasPpomTaxEntries = ppomTaxentries.Count() > 0;
            bool hasOslpdvTaxEntries = oslpdvTaxentries.Count() > 0;

            #region Draw tax rows if needed
            if (!noTaxDataExists)
            {
                var taxResult = new StringBuilder();
                if (hasPpomTaxEntries)
                {
                    taxResult.AppendLine("Posebni postupak oporezivanja marže: " + ppomTaxentries.Sum(x => x.BaseAmount).ToCurrency(withSufix: true));

                }
                if (hasOslpdvTaxEntries)
                {
                    taxResult.AppendLine("Oslobođeno PDV-a: " + oslpdvTaxentries.Sum(x => x.BaseAmount).ToCurrency(withSufix: true));
                }
                if (hasNormalTaxEntries)
                {
                    // The base subtracts the special-type bases from NetAmount. For example, net
                    // 100 with a PPOM base of 30 and no OSLPDV gives 70. The tax amount is
                    // TotalAmount minus NetAmount.
                    taxResult.AppendLine("Osnovica: " + (Invoice.NetAmount - ppomTaxentries.Sum(x => x.BaseAmount) - oslpdvTaxentries.Sum(x => x.BaseAmount)).ToCurrency(withSufix: true));
                    taxResult.AppendLine("Iznos poreza: " + (Invoice.TotalAmount - Invoice.NetAmount).ToCurrency(withSufix: true));
                }

                DrawText(taxResult.ToString().Trim(), true, DefaultFontSize, HorizontalAlignment.Right, alignTop: true);
            }

            // The discount is summed from the line items, not taken from the invoice. It is
            // printed for any non-zero sum, including a negative one.
            decimal discountAmount = Invoice.Details.Sum(d => d.DiscountAmount);
            if (discountAmount != 0)
            {
                DrawText("Popust: " + discountAmount.ToCurrency(withSufix: true), true, DefaultFontSize, HorizontalAlignment.Right, alignTop: true);
            }

            DrawText("Ukupan iznos: " + Invoice.TotalAmount.ToCurrency(withSufix: true), true, DefaultHeavyFontSize, HorizontalAlignment.Right, alignTop: true);

            if (EuroHelpers.IsEuroTransitionPhase(Invoice.InsertTime))
            {
                AddOffset(-5);

                DrawText(
                    "Ukupan iznos: " + Invoice.TotalAmount.ToSecondaryCurrency(withSufix: true, withSymbol: true, refDateTime: Invoice.InsertTime),
                    true,
                    DefaultFontSize,
                    HorizontalAlignment.Right,
                    alignTop: true
                    );
                DrawText(
                    string.Format("Fiksni tečaj konverzije: 1 € = {0:N5} kn", EuroHelpers.EuroConversionRate),
                    false,
                    DefaultFontSize,
                    HorizontalAlignment.Right,
                    alignTop: true
                    );
            }
            #endregion

            // The position is restored to where the totals column started, so payment details and
            // the tax table are drawn beside it.
            RestorePosition();

            DrawText("Način plaćanja: " + Invoice.PaymentMethodString, true, DefaultFontSize, alignTop: true);

            // A due date is shown only when it is set and differs from InsertTime.
            if (Invoice.PaymentDueDate != null && Invoice.PaymentDueDate.Value != Invoice.InsertTime)
            {
                DrawText("Datum dospijeća: " + Invoice.PaymentDueDate.Value.ToString("dd.MM.yyyy."), false, DefaultFontSize, alignTop: true);
            }

            #region Tax table
            if (!noTaxDataExists && hasNormalTaxEntries)
            {
                AddOffset(5);
                // The tax table is half the client width, and its four proportions add up to 1.
                StartTable(ClientWidth / 2.0,
                    new TableHeader("Porez", 0.250649351, HorizontalAlignment.Left),
                    new TableHeader("Stopa", 0.206493506, HorizontalAlignment.Right),
                    new TableHeader("Osnovica", 0.296103896, HorizontalAlignment.Right),
                    new TableHeader("Iznos", 0.246753247, HorizontalAlignment.Right));

                // Entries with the same type and percent are merged and their bases and taxes
                // summed. For example, two 25% entries with bases 10 and 20 become one row with
                // base 30. Rows are ordered by rising percent.
                var groupedTaxes = taxDetails
                    .GroupBy(g => new { g.TaxType, g.TaxPercent })
                    .Select(g => new { g.Key.TaxType, g.Key.TaxPercent, Base = g.Sum(s => s.BaseAmount), Tax = g.Sum(s => s.TaxAmount) })
                    .OrderBy(o => o.TaxPercent);

                foreach (var item in groupedTaxes)
                {
                    AddTableRow(
                        item.TaxType,
                        item.TaxPercent.ToPercent(),
                        item.Base.ToCurrency(withSufix: true),
                        item.Tax.ToCurrency(withSufix: true)
                        );
                }

                EndTableAndWrite();
            }
            #endregion

            MoveToEnd();
            AddOffset(15);
        }

        private void drawComment()
        {
            var sb = new StringBuilder();
            // The heading and the comment are on separate lines.
            if (!string.IsNullOrWhiteSpace(Invoice.Comment)) sb.AppendLine("Napomena\r\n" + Invoice.Comment);

            var ppomTaxentries = Invoice.TaxDetails.Where(x => x.TaxType == "PPOM");
            bool commentForPpomAppendUsed = ppomTaxentries.Count() > 0;
            if (commentForPpomAppendUsed)
            {
                sb.AppendLine("Račun je izdan prema posebnom postupku oporezivanja marže, sukladno čl. 95 Zakona o PDV-u");
            }

            // This electronic-record notice is added only when UserOIB equals this one specific
            // value.
            if (!string.IsNullOrWhiteSpace(Invoice.UserOIB) && Invoice.UserOIB == "73294314024")
                sb.AppendLine("Ovo je ispis računa koji je sastavljen kao elektronički zapis.");

            // The offset and text are added only when at least one note was collected.
            if (sb.Length > 0)
            {
                AddOffset(15);
                DrawText(sb.ToString().Trim(), false, DefaultFontSize, alignTop: true);
            }

            // A QR code is drawn only for fiscal invoices whose payment method is not Voucher.
            if (Invoice.IsFiscal && Invoice.PaymentMethodID != PaymentMethod.Voucher)
            {
                // Without a protection code, the QR code holds a plain text label. Otherwise it
                // holds a query string with the protection code, InsertTime as yyyyMMdd_HHmm and
                // the total in hundredths. The int cast truncates, so 12.345 becomes 1234.
                var qrLink = string.IsNullOrWhiteSpace(Invoice.ProtectionCode) ?
                    "Provjera računa preko QR koda" :
                    string.Format("https://porezna.gov.hr/rn?zki={0}&datv={1:yyyyMMdd_HHmm}&izn=", Invoice.ProtectionCode, Invoice.InsertTime) +
                    ((int)(Invoice.TotalAmount * 100)).ToString();

                AddOffset(30);
                DrawQrCode(qrLink, 100, Common.InvoiceBuilders.Shared.PosQrEc.Q25, HorizontalAlignment.Center);
            }

            AddOffset(15);
        }

        private void drawDemo()
        {
            // Only demo companies get this warning block.
            if (!Invoice.CompanyIsDemo) return;

            AddOffset(15);
            DrawText("Demo tvrtka - isključivo za testiranje" + Environment.NewLine + "Ovaj račun nije prijavljen u Poreznu upravu, niti je zakonski valjan.", true, DefaultHeavyFontSize, HorizontalAlignment.Center);
            AddOffset(15);
        }

        private void drawFooter()
        {
            // A null footer is drawn as an empty string. _anchorFooterAtBottom is passed through
            // to DrawText.
            DrawText(
                (Invoice.InvoiceFooter ?? "").Trim(),
                false,
                DefaultFontSize,
                HorizontalAlignment.Center,
                true,
                0,
                _anchorFooterAtBottom, true
                );
        }
        #endregion
    }


    /// <summary>
    /// Each margin defaults to 20 when not set.
    /// </summary>
    public class PdfMargins
    {
        public int Top { get; set; } = 20;

        public int Right { get; set; } = 20;

        public int Bottom { get; set; } = 20;

        public int Left { get; set; } = 20;
    }
}
