using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    // The template loaders that InitializeComponent (Layout) names, over the nested templates of
    // HeaderAndBindings and ItemTemplate.
    public partial class AdminUsersPage : ContentPage
    {
        private object CreateHeaderTemplate()
        {
            return new UsersHeaderTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private object CreateItemTemplate()
        {
            return new UserItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        }
    }
}
