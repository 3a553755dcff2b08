// Stand-in for 006's Uwp.Services.PrintService (Windows printers, Bluetooth printers and the
// full-trust print helper): a printer for each format (a POS printer and a page printer) that
// writes each job to the prints folder under the data folder, POS text as .txt and PDF documents
// as .pdf.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Events;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;

namespace UwpHost
{
    public class PrintService : IPrintService
    {
        public static readonly Printer FilePrinter = new Printer
        {
            DeviceID = "prints",
            DeviceName = "Ispis u mapu prints",
            DeviceType = PrinterDeviceType.Integrated
        };

        public static readonly Printer PageFilePrinter = new Printer
        {
            DeviceID = "prints-pdf",
            DeviceName = "Ispis u PDF u mapu prints",
            DeviceType = PrinterDeviceType.Integrated
        };

        private readonly IDatabaseConfig _databaseConfig;
        private readonly IEventAggregator _eventAggregator;

        public PrintService(IDatabaseConfig databaseConfig, IEventAggregator eventAggregator)
        {
            _databaseConfig = databaseConfig;
            _eventAggregator = eventAggregator;
        }

        public static string Folder => Path.Combine(Environment.GetEnvironmentVariable(Host.DataDirVariable), "prints");

        public bool HasBluetooth => false;

        public string NoPrintersReason => throw new NotSupportedException();

        /// <summary>
        /// The printer and the printer settings saved in the local database (the POS file printer
        /// until a printer is saved).
        /// </summary>
        public bool GetDefaultPrinterAndSettings(out Printer printer, out PrinterSetting printerSetting)
        {
            printer = _databaseConfig.ConnectionWithLock.Table<Printer>().FirstOrDefault() ?? FilePrinter;
            printerSetting = _databaseConfig.ConnectionWithLock.Table<PrinterSetting>().FirstOrDefault();
            return printerSetting != null;
        }

        public Task<List<Printer>> GetPrinters(PrintFormat printFormat)
        {
            return Task.FromResult(new List<Printer> { printFormat == PrintFormat.pos ? FilePrinter : PageFilePrinter });
        }

        public Task<bool> Print(IPrintable printable, Printer printer, PrinterSetting printerSetting)
        {
            Write(printable, printerSetting, printable.PrintFormat == PrintFormat.pdf ? ".pdf" : ".txt");
            _eventAggregator.GetEvent<PrinterStatusAvailableChanged>().Publish(true);
            return Task.FromResult(true);
        }

        public Task<string> OpenBluetoothSettings()
        {
            return Task.FromResult<string>(null);
        }

        public Task<bool> SharePdfPrintable(IPrintable printable, PrinterSetting printerSettings)
        {
            Write(printable, printerSettings, ".pdf");
            return Task.FromResult(true);
        }

        public async Task<bool> DownloadPdfPrintable(IPrintable printable, PrinterSetting printerSettings)
        {
            var path = Write(printable, printerSettings, ".pdf");
            await UserDialogs.Instance.AlertAsync($"Dokument '{path}' je snimljen.");
            return true;
        }

        /// <summary>
        /// The file is named after the time and the document title, e.g.
        /// "20261214-153000-123 Račun 1-1-1.txt" for "Račun 1/1/1".
        /// </summary>
        private static string Write(IPrintable printable, PrinterSetting printerSetting, string extension)
        {
            Directory.CreateDirectory(Folder);
            var title = string.Join("-", (printable.DocumentTitle ?? "").Split(Path.GetInvalidFileNameChars()));
            var path = Path.Combine(Folder, $"{DateTime.Now:yyyyMMdd-HHmmss-fff} {title}".Trim() + extension);
            File.WriteAllBytes(path, printable.GetPrintData(printerSetting));
            return path;
        }
    }
}
