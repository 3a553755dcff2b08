using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    // The names that InitializeComponent (.Layout) uses and no shipped part declares, mapped onto
    // the template builders of the other parts: the phone header (.PhoneHeader), the wide header
    // (.WideHeader) and the row (.RowTemplate).
    public partial class InventoryStatusReportPage
    {
        private InventoryStatusReportPage page;

        private object LoadMobileHeaderTemplate()
        {
            return CreateReportHeaderTemplate().CreateContent();
        }

        private object LoadInventoryStatusHeaderTemplate()
        {
            return CreateHeaderTemplate().CreateContent();
        }

        private object LoadItemTemplate()
        {
            return new ItemTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;
        }
    }
}
