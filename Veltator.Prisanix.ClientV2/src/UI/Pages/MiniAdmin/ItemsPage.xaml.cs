/*
 * Code-behind of the items page: it hides the navigation bar, builds the XAML content, then sets
 * the list's item template to cards made by CreateItemView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The item card is built in code (ItemsPage.xaml.designer.cs).
            itemsList.ItemTemplate = new DataTemplate(CreateItemView);
        }
    }
}
