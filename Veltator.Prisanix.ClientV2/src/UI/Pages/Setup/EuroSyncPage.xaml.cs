/*
 * Xamarin.Forms page whose content is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EuroSyncPage : ContentPage
    {
        public EuroSyncPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
