using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// A POS text (a report or the test print) as the printer takes it: the text in the printer's
    /// code page, each escape tag replaced by the printer's own sequence from its settings.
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

        public PrintFormat PrintFormat => PrintFormat.pos;

        public string DocumentTitle { get; set; }

        public string LoadingDialogDocumentTitle { get; set; }

        public string CancelButtonText { get; set; }

        public PrintPreviewOperation AllowedOperations { get; set; }

        public byte[] GetPrintPreviewData(PrinterSetting printerSettings) => Encoding.UTF8.GetBytes(_report.GetPrintPreview());

        public byte[] GetPrintData(PrinterSetting printerSettings)
        {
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
                .SelectMany(part => sequences.TryGetValue(part, out var sequence) ? Sequence(sequence, encoding) : encoding.GetBytes(part))
                .ToArray();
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
