using Xamarin.CommunityToolkit.UI.Views;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    /// <summary>
    /// The x:Name field and the invoice row template loader that the code-built
    /// InitializeComponent uses.
    /// </summary>
    public partial class InvoiceTab : TabViewItem
    {
        private InvoiceTab invoiceTab;

        private sealed class InvoiceDataTemplateLoader
        {
            internal object[] parentValues;
            internal InvoiceTab root;

            internal object LoadDataTemplate() => root.CreateTerminalItemView();
        }
    }
}
