/*
 * Declares the constructor of the partial category page, which loads the page's build-time
 * compiled XAML layout.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPage : ContentPage
    {
        public CategoryPage()
        {
            // Creates the controls declared in XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
