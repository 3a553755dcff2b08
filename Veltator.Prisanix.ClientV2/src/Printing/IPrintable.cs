/*
 * Describes a printable document: a fixed print format, settable titles and cancel text, preview
 * and print bytes built from printer settings, and allowed preview operations.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    public interface IPrintable
    {
        PrintFormat PrintFormat { get; }

        string DocumentTitle { get; set; }

        string LoadingDialogDocumentTitle { get; set; }

        string CancelButtonText { get; set; }

        byte[] GetPrintPreviewData(PrinterSetting printerSettings);

        byte[] GetPrintData(PrinterSetting printerSettings);

        /// <summary>
        /// PrintPreviewOperation is a Flags enum, so several operations can be combined in one
        /// value.
        /// </summary>
        PrintPreviewOperation AllowedOperations { get; set; }
    }
}
