/*
 * Binds the company form's four entries to the Company values under the page's binding context,
 * and lets the zip code entry's return key move to the next step.
 */
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class CompanyPage : ContentPage
    {
        public CompanyPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the named entries these bindings use.
            ApplyBindings();
        }

        private void ApplyBindings()
        {
            companyName.SetBinding(Entry.TextProperty, "Parameter.Company.Name");
            companyAddress.SetBinding(Entry.TextProperty, "Parameter.Company.Address");
            companyCity.SetBinding(Entry.TextProperty, "Parameter.Company.City");
            companyZipCode.SetBinding(Entry.TextProperty, "Parameter.Company.ZipCode");
            // Return on the last field runs the binding context's NavigateNextCommand.
            companyZipCode.SetBinding(Entry.ReturnCommandProperty, "NavigateNextCommand");
        }
    }
}
