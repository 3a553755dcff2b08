/*
 * Nothing is wired until MonitorEvents runs: it subscribes one handler per event and forwards
 * energy saver changes, and a second call would add a second set of handlers. A sync result can
 * publish NetworkConnectivityEvent, which lands in OnNetworkConnectivityEvent, so every network
 * status change goes through that one setter. An available update is either confirmed or marked
 * delayed, and on completion an alert comes before AppRestartEvent. Side menu and sort order
 * changes set the in-memory LocalAppSettings first and then its first database row, while the
 * table count changes memory only.
 */
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Sync;
using Veltator.Prisanix.ClientV2.Tables;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.Events
{
    /// <summary>
    /// Maps shared events onto application state. It keeps the network status in step with sync
    /// results, passes the admin login to the client, publishes the energy saver's changes and
    /// saves interface preferences.
    /// </summary>
    public class EventManager : IEventManager
    {
        private IEventAggregator _eventAggregator;
        private ITableManager _tableManager;
        private IApplicationManager _applicationManager;
        private ISynchronization _synchronization;
        private IDialogService _dialogService;
        private ILogService _logService;
        private IDatabaseConfig _databaseConfig;
        private IPosClient _posClient;
        private ISettings _settings;

        /// <summary>
        /// Only stores the dependencies; no event is handled until MonitorEvents is called.
        /// </summary>
        public EventManager(IEventAggregator eventAggregator,
                            ITableManager tableManager,
                            IApplicationManager applicationManager,
                            ISynchronization synchronization,
                            IDialogService dialogService,
                            ILogService logService,
                            IDatabaseConfig databaseConfig,
                            IPosClient posClient,
                            ISettings settings)
        {
            _eventAggregator = eventAggregator;
            _tableManager = tableManager;
            _applicationManager = applicationManager;
            _synchronization = synchronization;
            _dialogService = dialogService;
            _logService = logService;
            _databaseConfig = databaseConfig;
            _posClient = posClient;
            _settings = settings;
        }

        public void MonitorEvents()
        {
            _eventAggregator.GetEvent<ApplicationReadyEvent>().Subscribe(OnApplicationReadyEvent);
            _eventAggregator.GetEvent<NetworkConnectivityEvent>().Subscribe(OnNetworkConnectivityEvent);
            _eventAggregator.GetEvent<PrinterSettingsChangedEvent>().Subscribe(OnPrinterSettingsChangedEvent);
            _eventAggregator.GetEvent<RegistrationCompleteEvent>().Subscribe(OnRegistrationCompleteEvent);
            _eventAggregator.GetEvent<SetupCompleteEvent>().Subscribe(OnSetupCompleteEvent);
            _eventAggregator.GetEvent<SyncEvent>().Subscribe(OnSyncEvent);
            _eventAggregator.GetEvent<SyncTableStartedEvent>().Subscribe(OnSyncTableStartedEvent);
            _eventAggregator.GetEvent<SyncTableFinishedEvent>().Subscribe(OnSyncTableFinishedEvent);
            _eventAggregator.GetEvent<TerminalSettingsChangedEvent>().Subscribe(OnTerminalSettingsChangedEvent);
            _eventAggregator.GetEvent<UserLoginChangedEvent>().Subscribe(OnUserLoginChangedEvent);
            _eventAggregator.GetEvent<WindowsKeyDownEvent>().Subscribe(OnKeyDownEvent);
            _eventAggregator.GetEvent<SideMenuOpenChangeEvent>().Subscribe(OnSideMenuOpenChangeEvent);
            _eventAggregator.GetEvent<ItemSortOrderChangeEvent>().Subscribe(OnItemSortOrderChangeEvent);
            _eventAggregator.GetEvent<TerminalEnabledEvent>().Subscribe(OnTerminalEnabledEvent);
            _eventAggregator.GetEvent<TableSettingsChangedEvent>().Subscribe(OnTableSettingsChangedEvent);
            _eventAggregator.GetEvent<ShowAdvancedOptionsEvent>().Subscribe(OnShowAdvancedOptionsEvent);
            _eventAggregator.GetEvent<ApplicationUpdateAvailableEvent>().Subscribe(OnApplicationUpdateAvailableEvent);
            _eventAggregator.GetEvent<ApplicationUpdateCompletedEvent>().Subscribe(OnApplicationUpdateCompletedEvent);
            // The handler is never removed here, so every later energy saver change is republished
            // with its new status as the payload.
            Battery.EnergySaverStatusChanged += (sender, e) => _eventAggregator.GetEvent<EnergySaverStatusChangedEvent>().Publish(e.EnergySaverStatus);
        }

        /// <summary>
        /// Only the in-memory setting changes; unlike the side menu and sort order handlers,
        /// nothing is written to the database.
        /// </summary>
        private void OnTableSettingsChangedEvent(int tableNumber)
        {
            _applicationManager.LocalAppSettings.NumberOfTables = tableNumber;
        }

        private void OnApplicationReadyEvent()
        {
        }

        /// <summary>
        /// Ctrl+F12 (the platform's key handler): the advanced options dialog.
        /// </summary>
        private void OnShowAdvancedOptionsEvent()
        {
            _dialogService.ShowDialog("AdvancedOptionsDialog", new DialogParameters(), null);
        }

        /// <summary>
        /// The platform found an update in the Store: the user installs it now (the platform
        /// installs on ApplicationUpdateConfirmedEvent) or later; a mandatory one put off is marked
        /// delayed.
        /// </summary>
        private async void OnApplicationUpdateAvailableEvent()
        {
            // Read once before the dialog, so the message text and the delayed flag both use the
            // same value.
            var mandatory = _applicationManager.ApplicationMandatoryUpdateAvailable;
            // ConfirmAsync is true for "Da". Declining writes the flag's own value, so turning
            // down an optional update stores false and a mandatory one stores true.
            if (await UserDialogs.Instance.ConfirmAsync((mandatory ? "Dostupna je obavezna nadogradnja aplikacije." : "Dostupna je nova verzija aplikacije.") + " Želite li ju sada instalirati?", "Nadogradnja aplikacije", "Da", "Ne"))
                _eventAggregator.GetEvent<ApplicationUpdateConfirmedEvent>().Publish();
            else
                _applicationManager.ApplicationMandatoryUpdateDelayed = mandatory;
        }

        /// <summary>
        /// An installed mandatory update needs a restart (ApplicationRestartRequired, set by the
        /// platform); the user is told first.
        /// </summary>
        private async void OnApplicationUpdateCompletedEvent()
        {
            // Without a required restart the completion passes silently, with no alert and no
            // restart.
            if (!_applicationManager.ApplicationRestartRequired)
                return;
            await UserDialogs.Instance.AlertAsync("Nadogradnja aplikacije je instalirana. Aplikacija će se ponovno pokrenuti.", "Nadogradnja aplikacije", "U redu");
            // Published only after the alert is dismissed, because AlertAsync is awaited first.
            _eventAggregator.GetEvent<AppRestartEvent>().Publish();
        }

        private void OnNetworkConnectivityEvent(Helpers.NetworkStatus networkStatus)
        {
            // Storing and logging happen only on a real change: Online published while already
            // Online does nothing, so repeated sync results do not repeat the log line.
            if (_applicationManager.NetworkStatus != networkStatus)
            {
                _applicationManager.NetworkStatus = networkStatus;
                _logService.LogInfo($"Status veze: {networkStatus}");
            }
        }

        private void OnPrinterSettingsChangedEvent()
        {
        }

        private void OnRegistrationCompleteEvent()
        {
        }

        private void OnSetupCompleteEvent()
        {
        }

        private void OnSyncEvent(SyncResult syncStatus)
        {
            switch (syncStatus)
            {
                // Each failure result here reports Offline, except while the status is still
                // Unknown, which then stays Unknown. The publish comes straight back to
                // OnNetworkConnectivityEvent, which stores and logs it.
                case SyncResult.DataOutOdDate:
                case SyncResult.DataCorrupted:
                case SyncResult.DataAlreadyExists:
                case SyncResult.DuplicateDataTable:
                case SyncResult.MissingTable:
                    {
                        // sinkronizacija nije uspjela, veza je nedostupna
                        if (_applicationManager.NetworkStatus != NetworkStatus.Unknown) _eventAggregator.GetEvent<NetworkConnectivityEvent>().Publish(NetworkStatus.Offline);
                        break;
                    }
                // Both success results report Online unless the status is already Online; a
                // SyncResult not listed in this switch leaves the status as it is.
                case SyncResult.Success:
                case SyncResult.SuccessWithExceptions:
                    {
                        // sinkronizacija uspješna, veza je dostupna
                        if (_applicationManager.NetworkStatus != NetworkStatus.Online) _eventAggregator.GetEvent<NetworkConnectivityEvent>().Publish(NetworkStatus.Online);
                        break;
                    }
            }
        }

        private void OnSyncTableStartedEvent(string tableName)
        {
        }

        private void OnSyncTableFinishedEvent(string tableName)
        {
        }

        private void OnTerminalSettingsChangedEvent()
        {
        }

        private void OnUserLoginChangedEvent()
        {
            // An admin login passes that user's ID, while no user or a non-admin user passes null,
            // so each login change either sets or clears the admin ID.
            if (_settings.User != null && _settings.User.IsAdmin) _posClient.SetAdminUserID(_settings.User.ID);
            else _posClient.SetAdminUserID(null);
        }

        private void OnKeyDownEvent(VirtualKey key)
        {
        }

        private async void OnSideMenuOpenChangeEvent(bool state)
        {
            // Memory is set first, so readers of LocalAppSettings see the new state before the
            // database write. The write updates only the first LocalAppSetting row, and with an
            // empty table FirstAsync throws after memory has already changed.
            _applicationManager.LocalAppSettings.IsSideMenuOpen = state;

            var localAppSettings = await _databaseConfig.AsyncConnection.Table<Models.Database.LocalAppSetting>().FirstAsync();
            localAppSettings.IsSideMenuOpen = state;
            await _databaseConfig.AsyncConnection.UpdateAsync(localAppSettings);
        }

        private async void OnItemSortOrderChangeEvent(string sortOrder)
        {
            // Same two steps as the side menu handler: memory first, then the first
            // LocalAppSetting row.
            _applicationManager.LocalAppSettings.ItemSortOrder = sortOrder;

            var localAppSettings = await _databaseConfig.AsyncConnection.Table<Models.Database.LocalAppSetting>().FirstAsync();
            localAppSettings.ItemSortOrder = sortOrder;
            await _databaseConfig.AsyncConnection.UpdateAsync(localAppSettings);
        }

        private void OnTerminalEnabledEvent(bool isValid)
        {
        }
    }
}
