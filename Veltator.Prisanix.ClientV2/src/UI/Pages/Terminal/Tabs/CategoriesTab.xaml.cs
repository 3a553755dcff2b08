/*
 * A tab view item whose content is declared in XAML and compiled at build time.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesTab : TabViewItem
    {
        public CategoriesTab()
        {
            // Builds the markup's controls, and must run before any of its named elements are
            // used.
            InitializeComponent();
        }
    }
}
