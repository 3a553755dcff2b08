using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A POS text (a report or the test print) as the printer takes it: the text in the printer's
    /// code page, each escape tag replaced by the printer's own sequence from its settings, the QR
    /// code by the printer's QR command (or its text). Documents that print as a PDF
    /// (PrintFormat.pdf) make it in CreatePdf.
    /// </summary>
    public class PosPrintable : IPrintable
    {
        private static readonly Regex Tag = new Regex("({.+?})");
        private readonly PosReport _report;

        static PosPrintable()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public PosPrintable(PosReport report, PrintPreviewOperation allowedOperations, string documentTitle, string loadingDialogDocumentTitle)
        {
            _report = report;
            AllowedOperations = allowedOperations;
            DocumentTitle = documentTitle;
            LoadingDialogDocumentTitle = loadingDialogDocumentTitle;
        }

        public PrintFormat PrintFormat { get; protected set; } = PrintFormat.pos;

        public string DocumentTitle { get; set; }

        public string LoadingDialogDocumentTitle { get; set; }

        public string CancelButtonText { get; set; } = "Zatvori";

        public PrintPreviewOperation AllowedOperations { get; set; }

        public byte[] GetPrintPreviewData(PrinterSetting printerSettings) => PrintFormat == PrintFormat.pdf ? CreatePdf(printerSettings) : Encoding.UTF8.GetBytes(_report.GetPrintPreview());

        public byte[] GetPrintData(PrinterSetting printerSettings)
        {
            if (PrintFormat == PrintFormat.pdf)
                return CreatePdf(printerSettings);
            var sequences = new Dictionary<string, string>
            {
                [PosEscapeTags.BoldOn] = printerSettings.BoldOn,
                [PosEscapeTags.BoldOff] = printerSettings.BoldOff,
                [PosEscapeTags.DoubleHeightOn] = printerSettings.DoubleHeightOn,
                [PosEscapeTags.DoubleHeightOff] = printerSettings.DoubleHeightOff,
                [PosEscapeTags.PartialCut] = printerSettings.PartialCut,
                [PosEscapeTags.Drawer] = printerSettings.Drawer,
                [PosEscapeTags.LogoPrint] = printerSettings.LogoPrint
            };
            var encoding = Encoding.GetEncoding((int)printerSettings.CodePage);
            return Tag.Split(_report.Compile())
                .SelectMany(part => sequences.TryGetValue(part, out var sequence) ? Sequence(sequence, encoding) : part.StartsWith("{QR|") ? QrCode(part.Substring(4, part.Length - 5), printerSettings, encoding) : encoding.GetBytes(part))
                .ToArray();
        }

        /// <summary>
        /// The same document as a PDF, for sharing and saving; a POS text has none but itself.
        /// </summary>
        public virtual IPrintable AsPdf() => this;

        protected virtual byte[] CreatePdf(PrinterSetting printerSettings) => throw new System.NotSupportedException();

        protected static PdfMargins Margins(PrinterSetting printerSettings)
        {
            return new PdfMargins { Top = printerSettings?.TopMargin ?? 20, Right = printerSettings?.RightMargin ?? 20, Bottom = printerSettings?.BottomMargin ?? 20, Left = printerSettings?.LeftMargin ?? 20 };
        }

        /// <summary>
        /// As the settings print QR codes: the printer's QR command (ESC/POS model 2: the model, the
        /// module size, error correction M, the data, print), a raster image of it, or its text.
        /// </summary>
        private static IEnumerable<byte> QrCode(string content, PrinterSetting printerSettings, Encoding encoding)
        {
            var data = encoding.GetBytes(content);
            if (printerSettings.QrCodePrintMethod == QrCodePrintMethod.Text)
                return data.Concat(encoding.GetBytes(System.Environment.NewLine));
            if (printerSettings.QrCodePrintMethod == QrCodePrintMethod.Image)
            {
                var image = QrCodeGenerator.GetQrCodeRawPixels(content, 150 + 50 * (int)printerSettings.QrCodeSize, format: PosQrPixelFormat.Mono1bpp);
                return new byte[] { 29, 118, 48, 0, (byte)(image.BytesWidth % 256), (byte)(image.BytesWidth / 256), (byte)(image.BytesHeight % 256), (byte)(image.BytesHeight / 256) }.Concat(image.Pixels);
            }
            var length = data.Length + 3;
            return new byte[] { 29, 40, 107, 4, 0, 49, 65, (byte)PosQrModel.Model2, 0, 29, 40, 107, 3, 0, 49, 67, (byte)((int)PosQrSize.Size4 + 2 * (int)printerSettings.QrCodeSize), 29, 40, 107, 3, 0, 49, 69, (byte)PosQrEc.M15,
                29, 40, 107, (byte)(length % 256), (byte)(length / 256), 49, 80, 48 }.Concat(data).Concat(new byte[] { 29, 40, 107, 3, 0, 49, 81, 48 });
        }

        /// <summary>
        /// "27,G,1": numbers are bytes, anything else its characters.
        /// </summary>
        private static IEnumerable<byte> Sequence(string sequence, Encoding encoding)
        {
            return (sequence ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries)
                .SelectMany(code => byte.TryParse(code.Trim(), out var value) ? new[] { value } : encoding.GetBytes(code.Trim()));
        }
    }
}
