/*
 * Declares printing services: listing printers for a print format, printing an IPrintable on a
 * printer with its settings, sharing or downloading a printable, and Bluetooth state.
 */
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Printing
{
    public interface IPrintService
    {
        Task<List<Printer>> GetPrinters(PrintFormat printFormat);

        Task<bool> Print(IPrintable printable, Printer printer, PrinterSetting printerSetting);

        Task<string> OpenBluetoothSettings();

        bool HasBluetooth { get; }

        string NoPrintersReason { get; }

        Task<bool> SharePdfPrintable(IPrintable printable, PrinterSetting printerSettings);

        Task<bool> DownloadPdfPrintable(IPrintable printable, PrinterSetting printerSettings);

        /// <summary>
        /// Follows the try pattern: returns a bool and hands back the printer and its settings
        /// through out parameters.
        /// </summary>
        bool GetDefaultPrinterAndSettings(out Printer printer, out PrinterSetting printerSetting);
    }
}
