/*
 * Runs a forced data sync when the page is shown and, on success, publishes an AppRestartEvent; on
 * failure it shows error text through IsError and ErrorMessage. OnNavigatedTo waits briefly, shows
 * a loading dialog and runs ExecuteNavigate on the main thread. NavigateToMasterTerminalCommand
 * runs the same method, so retries follow the same path. The command's IsActive flag keeps runs
 * from overlapping.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Sync;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup
{
    public class EuroSyncPageViewModel : ViewModelBase
    {
        private bool _isError;
        public bool IsError { get => _isError; set { _isError = value; OnPropertyChanged(); } }
        private string _errorMessage;
        public string ErrorMessage { get => _errorMessage; set { _errorMessage = value; OnPropertyChanged(); } }
        protected readonly string _loadingMessage = "Sinkronizacija podataka zbog promjene na Euro...";

        private readonly ISynchronization _synchronization;
        private DelegateCommand _navigateCommand;
        /// <summary>
        /// Created lazily on first access; CanExecute reads IsActive, so the command is disabled
        /// while a sync is running.
        /// </summary>
        public DelegateCommand NavigateToMasterTerminalCommand => _navigateCommand ??
                                                                  (_navigateCommand = new DelegateCommand(ExecuteNavigate, () => !_navigateCommand.IsActive));

        public EuroSyncPageViewModel(INavigationService navigationService, ISynchronization synchronization)
            : base(navigationService)
        {
            _synchronization = synchronization;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            IsError = false;
            ErrorMessage = "";
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await Task.Delay(100);
            UserDialogs.Instance.ShowLoading(_loadingMessage);
            await Device.InvokeOnMainThreadAsync(() => ExecuteNavigate());
        }

        private async void ExecuteNavigate()
        {
            // Returns early while a run is in progress, so a retry tap during a sync does not
            // start a second one; the finally block clears the flag and re-evaluates CanExecute.
            if (NavigateToMasterTerminalCommand.IsActive) return;
            NavigateToMasterTerminalCommand.IsActive = true;
            NavigateToMasterTerminalCommand.RaiseCanExecuteChanged();
            try
            {
                IsError = false;
                UserDialogs.Instance.ShowLoading(_loadingMessage);
                // Settings are reloaded before every attempt, including retries through the
                // command.
                _synchronization.LoadSettings();
                var syncResult = await _synchronization.Sync(true);
                // Pending and NoAuthentication count as success here; any other result is turned
                // into an exception so it reaches the same error handling as a thrown failure.
                if (syncResult != SyncResult.Success && syncResult != SyncResult.Pending && syncResult != SyncResult.NoAuthentication)
                {
                    throw new Exception($"Greška sinkronizacije: {syncResult}");
                }
                UserDialogs.Instance.HideLoading();
                _eventAggregator.GetEvent<AppRestartEvent>().Publish();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // The exception message is appended after the fixed guidance text, so a rejected
                // result shows its SyncResult name.
                ErrorMessage =
                    $"Nakon ažuriranja na novu verziju potrebna je povezanost na internet kako bi se podaci uspješno sinkronizirali.\n\nAplikacija se ne može pokrenuti bez sinkronizacije podataka.\n\nMolimo provjerite vezu na internet i pokušajte ponovo.\n\n{ex.Message}";
                IsError = true;
            }
            finally
            {
                NavigateToMasterTerminalCommand.IsActive = false;
                NavigateToMasterTerminalCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
