using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    // The template loaders that InitializeComponent (.2) names, over the nested templates of .3
    // and .4.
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
