/*
 * Terminal tabs numbered 0 to 2: Categories, Items, Invoice.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    public enum TerminalTab
    {
        Categories = 0,
        Items = 1,
        Invoice = 2
    }
}
