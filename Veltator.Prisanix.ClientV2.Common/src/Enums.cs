using System.ComponentModel;

namespace Veltator.Prisanix.ClientV2
{
    // Stored as integers in the local database and sent as numbers to the server.

    public enum PaymentMethod
    {
        [Description("Gotovina")] Cash = 0,
        [Description("Kartica")] Card = 1,
        [Description("Ček")] Check = 2,
        [Description("Transakcijski račun")] Transaction = 3,
        [Description("Ostalo")] Other = 4,
        [Description("Bon")] Voucher = 5,
        [Description("Predujam")] Advance = 6
    }

    /// <summary>
    /// The receipt prints Proforma as an R1 and Advance as an R2 invoice (InvoicePos).
    /// </summary>
    public enum InvoiceType
    {
        [Description("Račun")] Standard = 0,
        [Description("R2")] Advance = 1,
        [Description("R1")] Proforma = 2
    }

    public enum PrintFormat
    {
        pos = 0,
        pdf = 1,
        InvoiceBlank = 2
    }

    /// <summary>
    /// The printer's character table, numbered as the code page.
    /// </summary>
    public enum PrinterCodePage
    {
        CP437 = 437,
        CP852 = 852
    }

    public enum PosInvoiceType
    {
        [Description("Uski")] Narrow = 0,
        [Description("U stupcima")] Columns = 1
    }

    public enum QrCodeSize
    {
        [Description("Mali")] Small = 0,
        [Description("Srednji")] Medium = 1,
        [Description("Veliki")] Large = 2
    }

    public enum QrCodePrintMethod
    {
        [Description("Naredba pisaču")] BytesWithModelSet = 0,
        [Description("Slika")] Image = 1,
        [Description("Tekst")] Text = 2
    }

    public enum PrinterDeviceType
    {
        Integrated = 0,
        BT = 1,
        USB = 2
    }

    public enum NotificationType
    {
        Information = 1,
        UrgentNotification = 2
    }

    public enum DateIntervalSelection
    {
        NotSelected = 0,
        Today = 1,
        ThisMonth = 2,
        LastMonth = 3,
        Other = 4
    }

    public enum ReportPrintSupport
    {
        None = 0,
        /// <summary>
        /// Printed as the app's own POS report.
        /// </summary>
        Pos = 1,
        /// <summary>
        /// The server's PDF report of the period (GetPdfReportAsync).
        /// </summary>
        Pdf = 2
    }

    /// <summary>
    /// What an entry of the terminal's side menu opens or does.
    /// </summary>
    public enum QuickMenuAction
    {
        Reports,
        TerminalInfo,
        TerminalClosure,
        Tables,
        ItemMultipleAdd,
        Notifications,
        MiniAdmin,
        Settings,
        PrintSettings,
        LogOff,
        Info
    }

    /// <summary>
    /// How an invoice is paid in crypto: not at all, or through PayCek (the buyer picks the coin
    /// there).
    /// </summary>
    public enum CryptoCurrency
    {
        None = 0,
        PayCek = 1
    }

    /// <summary>
    /// The same numbers as Api.RegistrationAndSetupDataClientType.
    /// </summary>
    public enum ClientType
    {
        WindowsSilverlightLegacy = 0,
        AndroidNativeXamarinLegacy = 1,
        WindowsXamarinClientV2 = 2,
        AndroidXamarinLegacy = 3,
        AndroidXamarinClientV2 = 4
    }

    public enum ItemType
    {
        [Description("Roba")] Goods = 1,
        [Description("Usluga")] Service = 2,
        [Description("Složeni artikl")] Composite = 3
    }

    public enum QuotationFiscalizationTypes
    {
        [Description("Ne")] None = 0,
        [Description("Da")] Fiscalize = 1
    }

    /// <summary>
    /// Which field the item dialog asks for when an item is picked.
    /// </summary>
    public enum ItemSelectionMode
    {
        [Description("Odmah na račun")] All = 0,
        [Description("Unos cijene")] Price = 1,
        [Description("Unos količine")] Quantity = 2
    }
}

namespace Veltator.Prisanix.ClientV2.Common.Enums
{
    public enum ItemSearchTypes
    {
        [System.ComponentModel.Description("Početak naziva ili šifre")] StartsWith = 0
    }
}
