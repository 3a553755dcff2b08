using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup
{
    /// <summary>
    /// Trying the program: the demo locations the server offers, and "Nastavi" registering this
    /// device in a new demo company copied from the chosen one. The registration is stored as after
    /// a login.
    /// </summary>
    public class DemoPageViewModel : LocationAndTerminalSelectionPageViewModel
    {
        public DemoPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override bool CanContinue => SelectedLocation != null;

        protected override Task<ICollection<LocationInfoData>> GetLocations() => _posClient.GetDemoLocationListAsync();

        protected override Task<RegisterClientData> Register() =>
            _posClient.RequestNewDemoCompanyRegistrationAsync(SelectedLocation.ID.Value, (int)_posClient.ClientType, PlatformInfoHelper.GetPlatformInfo());
    }
}
