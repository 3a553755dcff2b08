using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A POS text (PosReport) to preview and print: the preview is the text without its tags, the
    /// print the text in the printer's code page with its tags turned into the printer's escape
    /// codes (PrinterSetting: bold, double height, drawer, cut, logo; the QR code as the printer's
    /// QR command or as text). Documents that print as a PDF (PrintFormat.pdf) make it in CreatePdf.
    /// </summary>
    public class PosPrintable : IPrintable
    {
        private static readonly Regex TagRegex = new Regex(@"\{(B\+|B-|D\+|D-|OD|PC|LP|QR\|[^}]*)\}");

        private readonly PosReport _report;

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

        public byte[] GetPrintPreviewData(PrinterSetting printerSettings)
        {
            return PrintFormat == PrintFormat.pdf ? CreatePdf(printerSettings) : Encoding.UTF8.GetBytes(_report.GetPrintPreview());
        }

        public byte[] GetPrintData(PrinterSetting printerSettings)
        {
            return PrintFormat == PrintFormat.pdf ? CreatePdf(printerSettings) : ToPrinterData(_report.Compile(), printerSettings);
        }

        /// <summary>
        /// The same document as a PDF, for sharing and saving; a POS text has none but itself.
        /// </summary>
        public virtual IPrintable AsPdf() => this;

        protected virtual byte[] CreatePdf(PrinterSetting printerSettings) => throw new NotSupportedException();

        protected static PdfMargins Margins(PrinterSetting printerSettings)
        {
            return new PdfMargins { Top = printerSettings?.TopMargin ?? 20, Right = printerSettings?.RightMargin ?? 20, Bottom = printerSettings?.BottomMargin ?? 20, Left = printerSettings?.LeftMargin ?? 20 };
        }

        public static byte[] ToPrinterData(string text, PrinterSetting printerSettings)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var encoding = Encoding.GetEncoding((int)printerSettings.CodePage);
            var data = new List<byte>();
            var position = 0;
            foreach (Match tag in TagRegex.Matches(text))
            {
                data.AddRange(encoding.GetBytes(text.Substring(position, tag.Index - position)));
                data.AddRange(TagData(tag.Groups[1].Value, printerSettings, encoding));
                position = tag.Index + tag.Length;
            }
            data.AddRange(encoding.GetBytes(text.Substring(position)));
            return data.ToArray();
        }

        private static IEnumerable<byte> TagData(string tag, PrinterSetting printerSettings, Encoding encoding)
        {
            switch (tag)
            {
                case "B+": return Codes(printerSettings.BoldOn);
                case "B-": return Codes(printerSettings.BoldOff);
                case "D+": return Codes(printerSettings.DoubleHeightOn);
                case "D-": return Codes(printerSettings.DoubleHeightOff);
                case "OD": return Codes(printerSettings.Drawer);
                case "PC": return Codes(printerSettings.PartialCut);
                case "LP": return Codes(printerSettings.LogoPrint);
            }
            var content = encoding.GetBytes(tag.Substring(3));
            if (printerSettings.QrCodePrintMethod == QrCodePrintMethod.Text)
                return content.Concat(encoding.GetBytes(Environment.NewLine));
            // ESC/POS model 2: the model, the module size, error correction L, the data, print.
            var length = content.Length + 3;
            return new byte[] { 29, 40, 107, 4, 0, 49, 65, 50, 0, 29, 40, 107, 3, 0, 49, 67, (byte)(4 + 2 * (int)printerSettings.QrCodeSize), 29, 40, 107, 3, 0, 49, 69, 48,
                29, 40, 107, (byte)(length % 256), (byte)(length / 256), 49, 80, 48 }.Concat(content).Concat(new byte[] { 29, 40, 107, 3, 0, 49, 81, 48 });
        }

        /// <summary>
        /// "27,G,1": numbers are bytes, a letter its character code.
        /// </summary>
        private static IEnumerable<byte> Codes(string codes)
        {
            return (codes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => byte.TryParse(x.Trim(), out var code) ? code : (byte)x.Trim()[0]);
        }
    }
}
