using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    // The lists of the layout (TerminalPage.xaml) take their rows from the template loaders of the
    // other parts: the side menu (QuickMenuItemTemplate, with the notification badge, and
    // .BottomMenuTemplate), the categories (.CategoryTemplate), the item tiles (ItemTemplateLoader)
    // and the bill (.BasketRowTemplate).
    public partial class TerminalPage : ContentPage
    {
        private void SetListTemplates()
        {
            var quickMenuTemplate = new QuickMenuItemTemplate();
            lvQuickMenu.ItemTemplate = new DataTemplate(quickMenuTemplate.LoadDataTemplate);
            quickMenuTemplate.parentValues = new object[] { lvQuickMenu.ItemTemplate, lvQuickMenu, this };
            lvQuickMenuBottom.ItemTemplate = CreateQuickMenuItemTemplate();
            lvItemCategories.ItemTemplate = CreateCategoryItemTemplate();
            cvItems.ItemTemplate = new DataTemplate(new ItemTemplateLoader().LoadDataTemplate);
            terminalList.ItemTemplate = new DataTemplate(LoadTerminalItemTemplate);
        }
    }
}
