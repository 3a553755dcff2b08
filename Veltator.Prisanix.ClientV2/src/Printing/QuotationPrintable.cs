/*
 * Wraps a quotation for printing as a PDF only. The base class gets no POS receipt and the format
 * is fixed, while CreatePdf renders a PdfQuotation from the stored logo, the footer setting and
 * margins taken from the printer settings.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A quotation as its A4 PDF (PdfQuotation, with the company's logo); quotations have no POS
    /// receipt.
    /// </summary>
    public class QuotationPrintable : PosPrintable, IPrintableQuotation
    {
        private readonly byte[] _companyLogo;
        private readonly bool _anchorFooterAtBottom;

        public QuotationPrintable(Quotation quotation, PrintPreviewOperation allowedOperations, byte[] companyLogo = null, bool anchorFooterAtBottom = false)
            : base(null, allowedOperations, "Ponuda " + quotation.QuotationNumberFormatted, "Priprema ponude...")
        {
            Quotation = quotation;
            // This is always pdf, because no receipt was given to the base constructor.
            PrintFormat = PrintFormat.pdf;
            _companyLogo = companyLogo;
            _anchorFooterAtBottom = anchorFooterAtBottom;
        }

        public Quotation Quotation { get; set; }

        protected override byte[] CreatePdf(PrinterSetting printerSettings)
        {
            return new PdfQuotation(Quotation, _companyLogo, _anchorFooterAtBottom, Margins(printerSettings)).GeneratePDF();
        }
    }
}
