/*
 * Backs a debug dialog for a terminal. It exposes commands to run a sync, replace the stored
 * registration, recreate the local database and request an app restart. It also keeps a log of
 * timestamped lines, filled by two event subscriptions made in the constructor (one per synced
 * table, one per overall sync result) and by the registration reset. Commands are built lazily on
 * first access and then reused.
 */
using Acr.UserDialogs;
using DryIoc;
using Prism.Commands;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using System;
using System.Collections.ObjectModel;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class DebugDialogViewModel : DialogViewModelCommon
    {
        private readonly ISynchronization _synchronization;

        /// <summary>
        /// Log shown by the dialog; the code here only appends lines and never clears them.
        /// </summary>
        public ObservableCollection<string> Messages { get; }

        private DelegateCommand _syncCommand;

        public DelegateCommand SyncCommand
        {
            // Created on first read and cached, so every binding gets the same command instance.
            get => _syncCommand ?? (_syncCommand = new DelegateCommand(ExecuteSync));
        }

        DelegateCommand _resetRegistrationCommand;

        public DelegateCommand ResetRegistrationCommand
        {
            get => _resetRegistrationCommand ?? (_resetRegistrationCommand = new DelegateCommand(ExecuteResetRegistration));
        }

        DelegateCommand _clearDataCommand;

        public DelegateCommand ClearDataCommand
        {
            get => _clearDataCommand ?? (_clearDataCommand = new DelegateCommand(ExecuteClearData));
        }

        DelegateCommand _restartAppCommand;

        public DelegateCommand RestartAppCommand
        {
            get => _restartAppCommand ?? (_restartAppCommand = new DelegateCommand(ExecuteRestartApp));
        }


        public DebugDialogViewModel(ISynchronization synchronization)
        {
            Messages = new ObservableCollection<string>();
            _synchronization = synchronization;
            CancelOnEscKey = true;


            // Each table sync start adds a line with the current time as HH:mm:ss followed by the
            // table name.
            _eventAggregator.GetEvent<SyncTableStartedEvent>().Subscribe((string table) => Messages.Add(DateTime.Now.ToString("HH:mm:ss") + " Sinhronizacija tablice " + table));
            // The sync status is reduced to OK when its text contains "Success", and to an error
            // label otherwise.
            _eventAggregator.GetEvent<SyncEvent>().Subscribe((syncStatus) => Messages.Add(DateTime.Now.ToString("HH:mm:ss") + " SYNC: " + (syncStatus.ToString().Contains("Success") ? "OK" : "GREŠKA")));
        }

        public async void ExecuteResetRegistration()
        {
            Messages.Add("Resetting registration key to REGISTRATION_KEY_PLACEHOLDER");

            var newRegistration = new Registration()
            {
                CompanyID = 3517,
                LocationID = 4674,
                TerminalID = 7890,
                RegistrationKey = "REGISTRATION_KEY_PLACEHOLDER"
            };

            // Deleting all rows and inserting the new one in one transaction leaves exactly one
            // registration row.
            await _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
            {
                var currentRegistration = connection.Table<Registration>().FirstOrDefault();
                connection.DeleteAll<Registration>();
                connection.Insert(newRegistration);

                UserDialogs.Instance.AlertAsync("New registration key inserted", "Info");
            });
        }

        public void ExecuteSync()
        {
            // Always passes true to Sync, since the command takes no parameter.
            _synchronization.Sync(true);
        }

        private async void ExecuteClearData()
        {
            // The cancel flag is set before the database is recreated.
            _synchronization.CancelSync = true;

            DatabaseHelper dbHelper = new DatabaseHelper(_databaseConfig);
            dbHelper.RecreateDatabase();
            await UserDialogs.Instance.AlertAsync("Database cleared", "Info");
        }

        private void ExecuteRestartApp()
        {
            // Only publishes AppRestartEvent; the restart itself is left to its subscribers.
            App.AppContainer.Resolve<Prism.Events.IEventAggregator>().GetEvent<AppRestartEvent>().Publish();
        }
    }
}
