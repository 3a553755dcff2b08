/*
 * Code-behind for the referral page; the constructor only builds its layout.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class ReferralPage : ContentPage
    {
        public ReferralPage()
        {
            InitializeComponent();
        }
    }
}
