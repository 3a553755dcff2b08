/*
 * A Xamarin.Forms page with no code-side logic; its content comes from its XAML markup.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login
{
    public partial class LocationAndTerminalSelectionPage : ContentPage
    {
        public LocationAndTerminalSelectionPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
