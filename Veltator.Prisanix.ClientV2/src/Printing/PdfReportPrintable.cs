using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A PDF made elsewhere (the server's PDF report), previewed and printed as it is.
    /// </summary>
    public class PdfReportPrintable : PosPrintable
    {
        private readonly byte[] _pdf;

        public PdfReportPrintable(byte[] pdf, string documentTitle, string loadingDialogDocumentTitle)
            : base(null, PrintPreviewOperation.Print | PrintPreviewOperation.Share | PrintPreviewOperation.Save, documentTitle, loadingDialogDocumentTitle)
        {
            _pdf = pdf;
            PrintFormat = PrintFormat.pdf;
        }

        protected override byte[] CreatePdf(PrinterSetting printerSettings) => _pdf;
    }
}
