using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FluentValidation;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login
{
    /// <summary>
    /// After the login: the company's locations, the terminals of the chosen one, and "Nastavi"
    /// binding this device to the chosen terminal. The registration the server gives is stored and
    /// the app restarts on it (the settings are read at start); the company, location and terminal
    /// rows come with the first sync. Moving from the old client (Parameter.IsMigration), the page
    /// opens a session for the old client's registration, whose location stays chosen, and removes
    /// the old client once this device is bound.
    /// </summary>
    public class LocationAndTerminalSelectionPageViewModel : ViewModelBase<LocationAndTerminalSelection, InlineValidator<LocationAndTerminalSelectionPageViewModel>>
    {
        private ICollection<LocationInfoData> _locations;
        private LocationInfoData _selectedLocation;
        private ICollection<TerminalEditData> _terminals;
        private TerminalEditData _selectedTerminal;
        private DelegateCommand _getTerminalsCommand;
        private DelegateCommand _navigateToMasterTerminalCommand;

        private IMigrationService _migrationService => ContainerLocator.Container.Resolve<IMigrationService>();

        public ICollection<LocationInfoData> Locations
        {
            get => _locations;
            set { _locations = value; OnPropertyChanged(); }
        }

        public LocationInfoData SelectedLocation
        {
            get => _selectedLocation;
            set { _selectedLocation = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanContinue)); }
        }

        public ICollection<TerminalEditData> Terminals
        {
            get => _terminals;
            set { _terminals = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanSelectTerminal)); }
        }

        public TerminalEditData SelectedTerminal
        {
            get => _selectedTerminal;
            set { _selectedTerminal = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanContinue)); }
        }

        public bool CanSelectTerminal => Terminals?.Count > 0;

        public virtual bool CanContinue => SelectedLocation != null && SelectedTerminal != null;

        public DelegateCommand GetTerminalsCommand => _getTerminalsCommand ?? (_getTerminalsCommand = new DelegateCommand(async () => await Run(async () =>
        {
            SelectedTerminal = null;
            Terminals = await _posClient.GetTerminalsAsync(SelectedLocation.ID.Value);
        })));

        public DelegateCommand NavigateToMasterTerminalCommand => _navigateToMasterTerminalCommand ?? (_navigateToMasterTerminalCommand = new DelegateCommand(async () =>
        {
            if (NavigateToMasterTerminalCommand.IsActive) return;
            NavigateToMasterTerminalCommand.IsActive = true;
            await Run(RegisterDevice);
            NavigateToMasterTerminalCommand.IsActive = false;
        }));

        public LocationAndTerminalSelectionPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoBackOnEscKey = true;
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            await Run(async () =>
            {
                if (Parameter?.IsMigration == true)
                    await _posClient.FetchSessionID(Parameter.Registration);
                Locations = await GetLocations();
                if (Parameter?.IsMigration == true)
                    SelectedLocation = Locations.FirstOrDefault(x => x.ID == Parameter.Registration.LocationID);
            });
        }

        protected virtual Task<ICollection<LocationInfoData>> GetLocations() => _posClient.GetLocationsAsync();

        protected virtual Task<RegisterClientData> Register() =>
            _posClient.RegisterExistingTerminalAsync(SelectedLocation.ID.Value, SelectedTerminal.ID.Value, (int)_posClient.ClientType, PlatformInfoHelper.GetPlatformInfo());

        /// <summary>
        /// The registration the server gives is stored, confirmed (the server lets in no unconfirmed
        /// company), the old client is removed where it can be, and the app restarts on it.
        /// </summary>
        private async Task RegisterDevice()
        {
            var registered = await Register();
            if (registered.Error != null)
            {
                await UserDialogs.Instance.AlertAsync(registered.Error, "Greška", "U redu");
                return;
            }
            _databaseConfig.ConnectionWithLock.Insert(new Registration { CompanyID = registered.CompanyID.Value, LocationID = registered.LocationID.Value, TerminalID = registered.TerminalID.Value, RegistrationKey = registered.RegistrationKey, IsConfirmed = true });
            if (Parameter?.IsMigration == true && await _migrationService.IsUninstallPossible())
                await UserDialogs.Instance.AlertAsync((await _migrationService.MigrationUninstalOld()).Message, "Nadogradnja", "U redu");
            _eventAggregator.GetEvent<AppRestartEvent>().Publish();
        }

        /// <summary>
        /// A server call that fails is shown to the user.
        /// </summary>
        private async Task Run(Func<Task> call)
        {
            try
            {
                await call();
            }
            catch (Exception ex)
            {
                await UserDialogsHelper.NetworkExceptionAlert(new SimpleMessageException("Poslužitelj trenutno nije dostupan. Molimo provjerite vezu na internet i pokušajte ponovo.", ex));
            }
        }
    }
}
