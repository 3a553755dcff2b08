/*
 * Wraps an invoice for printing in one of two formats: for POS, the base class gets an InvoicePos
 * receipt, and for PDF it gets none, and CreatePdf builds a PdfInvoice from the logo, the footer
 * setting and the printer's margins.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// An invoice as the printer prints it: the POS receipt (InvoicePos) or the A4 PDF
    /// (PdfInvoice, with the company's logo).
    /// </summary>
    public class InvoicePrintable : PosPrintable, IPrintableInvoice
    {
        private readonly byte[] _companyLogo;
        private readonly bool _anchorFooterAtBottom;

        public InvoicePrintable(Invoice invoice, PrintFormat printFormat, PrintPreviewOperation allowedOperations, byte[] companyLogo = null, bool anchorFooterAtBottom = false)
            : base(printFormat == PrintFormat.pdf ? null : new InvoicePos(invoice), allowedOperations, "Račun " + invoice.InvoiceNumberFormated, "Priprema računa...")
        {
            Invoice = invoice;
            // Any format other than pdf is stored as pos, so the stored format always matches
            // whether a receipt was passed to the base.
            PrintFormat = printFormat == PrintFormat.pdf ? PrintFormat.pdf : PrintFormat.pos;
            _companyLogo = companyLogo;
            _anchorFooterAtBottom = anchorFooterAtBottom;
        }

        public Invoice Invoice { get; set; }

        /// <summary>
        /// Copies every setting into a new PDF printable, so the same invoice can be rendered as A4
        /// while this one is left unchanged.
        /// </summary>
        public override IPrintable AsPdf() => new InvoicePrintable(Invoice, PrintFormat.pdf, AllowedOperations, _companyLogo, _anchorFooterAtBottom);

        protected override byte[] CreatePdf(PrinterSetting printerSettings)
        {
            return new PdfInvoice(Invoice, _companyLogo, _anchorFooterAtBottom, Margins(printerSettings)).GeneratePDF();
        }
    }
}
