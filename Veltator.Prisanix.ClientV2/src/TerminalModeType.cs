namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// What the terminal is issuing: invoices, or quotations.
    /// </summary>
    public enum TerminalModeType
    {
        Invoice = 0,
        Quote = 1
    }
}
