/*
 * Pairs one Printer with its PrinterSetting; the parameterless constructor leaves both at their
 * defaults for later assignment, and the other constructor sets both at once.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class PrinterConfiguration
    {
        public Printer Printer { get; set; }
        public PrinterSetting PrinterSetting { get; set; }
        public PrinterConfiguration()
        { }
        public PrinterConfiguration(Printer printer, PrinterSetting printerSetting)
        {
            Printer = printer;
            PrinterSetting = printerSetting;
        }
    }
}
