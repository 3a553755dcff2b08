/*
 * Maps one row of the PrinterSettings SQLite table to an object holding printer command sequences,
 * code page, layout, QR code and print format choices. Property initializers give a newly
 * constructed row its starting values, while rows read back take whatever their columns hold.
 */
using Veltator.Prisanix.ClientV2.Common;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("PrinterSettings")]
    public class PrinterSetting
    {
        /// <summary>
        /// With an auto-incrementing key, SQLite picks the ID on insert, so a new object carries 0
        /// until then.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        // Settings
        public string BoldOn { get; set; } = "27,G,1";
        /// <summary>
        /// Printer command sequences are stored as comma-separated text, and new rows get these
        /// defaults.
        /// </summary>
        public string BoldOff { get; set; } = "27,G,0";
        public string DoubleHeightOn { get; set; } = "27,!,16";
        public string DoubleHeightOff { get; set; } = "27,!,0";
        public string DoubleWidthOn { get; set; } = "27,!,32";
        public string DoubleWidthOff { get; set; } = "27,!,0";
        public string PartialCut { get; set; } = "27,m";
        public string Drawer { get; set; } = "27,112,0,60,240";

        public PrinterCodePage CodePage { get; set; } = PrinterCodePage.CP852;
        public bool CompactPrint { get; set; }
        /// <summary>
        /// LineWidth and the margins are nullable. New rows start at 32 and 20, but stored rows may
        /// hold null.
        /// </summary>
        public int? LineWidth { get; set; } = 32;
        /// <summary>
        /// There is no initializer here, so LogoPrint, like PrinterName, starts as null rather than
        /// as a command string.
        /// </summary>
        public string LogoPrint { get; set; }
        public int? TopMargin { get; set; } = 20;
        public int? LeftMargin { get; set; } = 20;
        public int? BottomMargin { get; set; } = 20;
        public int? RightMargin { get; set; } = 20;
        public PrintFormat PrintFormat { get; set; } = PrintFormat.InvoiceBlank;
        /// <summary>
        /// These two initializers equal the type defaults of 0 and false, so they only make the
        /// starting values explicit.
        /// </summary>
        public int PrintOption { get; set; } = 0;
        public bool PrintPreview { get; set; } = false;
        /// <summary>
        /// A literal 0 converts implicitly to any enum, so this starts at the PosInvoiceType value
        /// 0.
        /// </summary>
        public PosInvoiceType PosInvoiceType { get; set; } = 0;
        public QrCodeSize QrCodeSize { get; set; } = QrCodeSize.Medium;
        public QrCodePrintMethod QrCodePrintMethod { get; set; } = QrCodePrintMethod.BytesWithModelSet;
        public string PrinterName { get; set; }
    }
}
