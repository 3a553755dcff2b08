using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    /// <summary>
    /// The constructor, the x:Name fields and the template loader fields that the code-built
    /// InitializeComponent assigns.
    /// </summary>
    public partial class ItemsTab : TabViewItem
    {
        private ItemsTab itemsTab;
        private CollectionView cvItems;

        public ItemsTab()
        {
            InitializeComponent();
        }

        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal ItemsTab root;
        }
    }
}
