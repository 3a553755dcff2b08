using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup
{
    /// <summary>
    /// The first page of a device with no registration: register a company, log in to an existing
    /// one, try a demo company, or take over the registration of a legacy client where one is
    /// installed.
    /// </summary>
    public class WelcomeScreenPageViewModel : ViewModelBase
    {
        private readonly IMigrationService _migrationService;
        private bool _upgradeAvailable;
        private DelegateCommand _navigateToCompanyDataPageCommand;
        private DelegateCommand _navigateToLoginPageCommand;
        private DelegateCommand _navigateToDemoPageCommand;
        private DelegateCommand _migrationCommand;

        public bool UpgradeAvailable
        {
            get => _upgradeAvailable;
            set { _upgradeAvailable = value; OnPropertyChanged(); }
        }

        public DelegateCommand NavigateToCompanyDataPageCommand => _navigateToCompanyDataPageCommand ?? (_navigateToCompanyDataPageCommand = new DelegateCommand(async () =>
            await _navigationService.NavigateAsync("CompanyPage", new Models.RegistrationAndSetup.RegistrationAndSetupData(), false)));

        public DelegateCommand NavigateToLoginPageCommand => _navigateToLoginPageCommand ?? (_navigateToLoginPageCommand = new DelegateCommand(async () =>
            await _navigationService.NavigateAsync("LoginPage")));

        /// <summary>
        /// The demo page lists the demo locations and registers a new demo company at the chosen one.
        /// </summary>
        public DelegateCommand NavigateToDemoPageCommand => _navigateToDemoPageCommand ?? (_navigateToDemoPageCommand = new DelegateCommand(async () =>
            await _navigationService.NavigateAsync("DemoPage")));

        /// <summary>
        /// A successful check leaves the old client's registration in ISettings.Registration, not
        /// stored; the next page opens its session and binds a terminal of its location.
        /// </summary>
        public DelegateCommand MigrationCommand => _migrationCommand ?? (_migrationCommand = new DelegateCommand(async () =>
        {
            var result = await _migrationService.MigrationCheck();
            if (result.Success)
                await _navigationService.NavigateAsync("LocationAndTerminalSelectionPage", new LocationAndTerminalSelection { IsMigration = true, Registration = _settings.Registration }, false);
            else
                await UserDialogs.Instance.AlertAsync(result.Message, "Nadogradnja", "U redu");
        }));

        public WelcomeScreenPageViewModel(INavigationService navigationService, IMigrationService migrationService) : base(navigationService)
        {
            _migrationService = migrationService;
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            UpgradeAvailable = await _migrationService.IsMigrationPossible();
        }
    }
}
