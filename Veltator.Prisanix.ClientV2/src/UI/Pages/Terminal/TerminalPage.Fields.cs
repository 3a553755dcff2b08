using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    /// <summary>
    /// The fields of the template loaders (the objects above the template, nearest first), and
    /// the templates they and LoadItemTemplate give the lists of the layout.
    /// </summary>
    public partial class TerminalPage : ContentPage
    {
        private sealed partial class TerminalListItemTemplate
        {
            internal object[] parentValues;
        }

        private sealed partial class QuickMenuItemTemplate
        {
            internal object[] parentValues;
        }

        private void setTemplates()
        {
            cvItems.ItemTemplate = new DataTemplate(LoadItemTemplate);
            terminalList.ItemTemplate = new DataTemplate(new TerminalListItemTemplate { parentValues = new object[] { terminalList, this } }.LoadDataTemplate);
            lvQuickMenu.ItemTemplate = new DataTemplate(new QuickMenuItemTemplate { parentValues = new object[] { lvQuickMenu, this } }.LoadDataTemplate);
            lvQuickMenuBottom.ItemTemplate = new DataTemplate(new QuickMenuItemTemplate { parentValues = new object[] { lvQuickMenuBottom, this } }.LoadDataTemplate);
        }
    }
}
