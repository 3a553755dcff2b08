using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    // What InitializeComponent (.2) uses and no shipped part declares: the x:Name fields and the
    // loaders of the list header (.4) and row (.6).
    public partial class CategoryPage : ContentPage
    {
        private CategoryPage page;
        private CustomEntry sbSearch;
        private ImageButton clearSearchButton;

        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal CategoryPage root;
        }

        private sealed class HeaderTemplateLoader
        {
            internal object[] parentValues;
            internal CategoryPage root;

            internal object LoadDataTemplate()
            {
                return root.LoadHeaderTemplate();
            }
        }
    }
}
