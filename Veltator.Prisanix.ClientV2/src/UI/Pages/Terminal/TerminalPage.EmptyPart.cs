namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    using Veltator.Prisanix.ClientV2.Localization;
    using Veltator.Prisanix.ClientV2.Pages.Terminal;

    /// <summary>
    /// Partial class for <see cref="TerminalPage"/>.
    /// </summary>
    public partial class TerminalPage
    {
    }
}
