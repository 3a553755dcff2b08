/*
 * Tablet Xamarin.Forms page whose only behavior is loading its layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Setup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeScreenPage : ContentPage
    {
        public WelcomeScreenPage()
        {
            // Builds the XAML-defined elements; named elements are unavailable before this call.
            InitializeComponent();
        }
    }
}
