/*
 * Code-behind for a tab item whose layout is defined in XAML compiled at build time.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceTab : TabViewItem
    {
        public InvoiceTab()
        {
            // Creates the controls declared in XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }

}
