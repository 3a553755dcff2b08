using System;

namespace Veltator.Prisanix.ClientV2.Printing
{
    /// <summary>
    /// Bit flags so several operations can be combined, e.g. Print | Share = 0b101.
    /// </summary>
    [Flags]
    public enum PrintPreviewOperation
    {
        None = 0b0,
        Print = 0b1,
        Storno = 0b10,
        Share = 0b100,
        InvoiceFromQuotation = 0b1000,
        Save = 0b10000,
        /// <summary>
        /// Printing on an A4 printer.
        /// </summary>
        PrintA4 = 0b100000
    }
}
