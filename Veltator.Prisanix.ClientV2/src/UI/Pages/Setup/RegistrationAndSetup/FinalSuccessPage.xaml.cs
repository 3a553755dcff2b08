/*
 * Xamarin.Forms page whose constructor only builds the view declared in its XAML.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class FinalSuccessPage : ContentPage
    {
        public FinalSuccessPage()
        {
            // Without this call, none of the page's XAML content is loaded.
            InitializeComponent();
        }
    }
}
