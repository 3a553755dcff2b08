/*
 * Code-behind of the demo page; it only builds its content from XAML.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup
{
    public partial class DemoPage : ContentPage
    {
        public DemoPage()
        {
            // Prism's AutowireViewModel supplies the DemoPageViewModel.
            InitializeComponent();
        }
    }
}
