/*
 * Holds one terminal's client configuration for editing: identity and insert time, print layout,
 * POS printer settings, item grid display and search behaviour. Nearly every setting is nullable,
 * so a null marks a value that was not given rather than a default.
 */
using System;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ClientConfigurationEditData
    {
        /// <summary>
        /// ID, TerminalID and ClientTypeID are non-nullable, so a record with these left unset
        /// reads as zero rather than null.
        /// </summary>
        public int ID { get; set; }
        public int TerminalID { get; set; }
        public int ClientTypeID { get; set; }
        public DateTimeOffset InsertTime { get; set; }

        public int PrintFormat { get; set; }

        public string PrinterName { get; set; }
        public bool? PrintPreview { get; set; }
        public bool? ShowCategories { get; set; }

        public string ItemSortField { get; set; }
        public bool? UseDesks { get; set; }
        public int? NumberOfDesks { get; set; }
        /// <summary>
        /// Margins are plain integers, and this class enforces no unit or range on them.
        /// </summary>
        public int? MarginTop { get; set; }
        public int? MarginLeft { get; set; }
        public int? MarginRight { get; set; }
        public int? MarginBottom { get; set; }
        public int? PosInvoiceType { get; set; }

        public int? PosLineWidth { get; set; }
        public int? PosCodePage { get; set; }
        /// <summary>
        /// The Pos*On/Off pairs, PosPartialCut and PosDrawer are stored as raw strings and are not
        /// interpreted or validated here.
        /// </summary>
        public string PosBoldOn { get; set; }
        public string PosBoldOff { get; set; }
        public string PosDoubleHeightOn { get; set; }
        public string PosDoubleHeightOff { get; set; }
        public string PosDoubleWidthOn { get; set; }
        public string PosDoubleWidthOff { get; set; }
        public string PosPartialCut { get; set; }
        public string PosDrawer { get; set; }

        // Test New Print Processing
        public string PosLogoPrint { get; set; }
        public bool? PosCompactPrint { get; set; }
        public int? PosQrCodeSize { get; set; }

        // GlobalItemSettings Google Docs
        public bool? ItemQuantityFocus { get; set; }
        public bool? ItemPriceFocus { get; set; }
        public bool? ItemMultipleAdd { get; set; }
        public int? PosQrCodePrintMethod { get; set; }

        /// <summary>
        /// The column count and selection mode are integers whose allowed values are not checked in
        /// this class.
        /// </summary>
        public bool? ShowItemImages { get; set; }
        public int? NumberOfItemColumns { get; set; }
        public bool? ShowItemCode { get; set; }
        public int? ItemSelectionMode { get; set; }

        public bool? UseBarcode { get; set; }
        public int? SearchDelay { get; set; }
        public int? ItemSearchType { get; set; }

        public bool? SearchRemoveDiacritics { get; set; }
        public bool? UseQuotations { get; set; }
    }
}
