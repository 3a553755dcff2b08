/*
 * Code-behind for a compiled-XAML page where tapping an image button shows or hides helper text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminUserPage : ContentPage
    {
        public AdminUserPage()
        {
            // Builds the XAML elements, so stacklayoutHelperText exists before any click reaches
            // the handler.
            InitializeComponent();
        }

        private void ImageButton_Clicked(object sender, System.EventArgs e)
        {
            // Each tap flips the current state, so taps alternate between showing and hiding.
            stacklayoutHelperText.IsVisible = !stacklayoutHelperText.IsVisible;
        }
    }
}
