using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    // What InitializeComponent (Layout) uses and no shipped part declares: the x:Name fields and
    // the loaders of the list header (HeaderTemplate) and row (ItemTemplate).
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
