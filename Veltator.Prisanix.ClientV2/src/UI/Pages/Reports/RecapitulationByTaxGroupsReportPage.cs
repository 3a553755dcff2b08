/*
 * Xamarin.Forms content page whose constructor builds its layout from the page's declared markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class RecapitulationByTaxGroupsReportPage : ContentPage
    {
        public RecapitulationByTaxGroupsReportPage()
        {
            // Must run first, so the named controls exist before anything touches them.
            InitializeComponent();
        }
    }
}
