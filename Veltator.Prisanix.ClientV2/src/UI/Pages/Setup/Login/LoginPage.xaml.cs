/*
 * Code-behind of the login page; the constructor only builds the content from XAML.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Prism's AutowireViewModel supplies the LoginPageViewModel.
            InitializeComponent();
        }
    }
}
