using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A PDF that is already made, such as a report the server made (GetPdfReportAsync).
    /// </summary>
    public class PdfPrintable : PosPrintable
    {
        private readonly byte[] _pdf;

        public PdfPrintable(byte[] pdf, PrintPreviewOperation allowedOperations, string documentTitle, string loadingDialogDocumentTitle)
            : base(null, allowedOperations, documentTitle, loadingDialogDocumentTitle)
        {
            _pdf = pdf;
            PrintFormat = PrintFormat.pdf;
        }

        protected override byte[] CreatePdf(PrinterSetting printerSettings) => _pdf;
    }
}
