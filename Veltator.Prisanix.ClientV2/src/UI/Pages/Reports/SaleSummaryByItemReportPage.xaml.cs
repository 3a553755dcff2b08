/*
 * Loads the page's compiled XAML, then gives its report list an item template built in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaleSummaryByItemReportPage : ContentPage
    {
        public SaleSummaryByItemReportPage()
        {
            InitializeComponent();
            // ReportList is assigned by InitializeComponent, so this line must come after it.
            ReportList.ItemTemplate = CreateItemTemplate();
        }
    }
}
