/*
 * Creates the page and builds its layout from the XAML, which the attribute compiles ahead of
 * time.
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
            // Generated from the XAML; without this call the page has none of its controls.
            InitializeComponent();
        }
    }
}
