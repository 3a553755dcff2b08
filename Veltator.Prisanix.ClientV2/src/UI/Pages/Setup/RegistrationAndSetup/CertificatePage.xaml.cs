/*
 * Xamarin.Forms page loaded from its XAML, whose click handler shows or hides the
 * stacklayoutHelperText element.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class CertificatePage : ContentPage
    {
        public CertificatePage()
        {
            InitializeComponent();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Each click flips the current visibility, so repeated clicks alternate between shown
            // and hidden.
            stacklayoutHelperText.IsVisible = !stacklayoutHelperText.IsVisible;
        }
    }
}
