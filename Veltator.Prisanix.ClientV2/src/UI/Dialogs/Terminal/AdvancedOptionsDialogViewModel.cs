/*
 * Lets the user edit the current year's local invoice counter and wipe the local database from a
 * dialog. The constructor loads the current year's counter into InvoiceNumber. Saving compares
 * that value with the stored one and, if it changed, writes it, logs it and syncs before closing
 * the dialog. Deleting needs the network to be online and a successful forced sync before the
 * database is recreated and the process exits. Each command guards itself with its IsActive flag,
 * which its can-execute delegate also reads, so repeat taps are ignored while an operation runs.
 */
using System;
using Prism.Navigation;
using Prism.Ioc;
using Prism.Commands;
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Services;
using Xamarin.Essentials;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Sync;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class AdvancedOptionsDialogViewModel : DialogViewModelCommon
    {
        /// <summary>
        /// Nullable, so the dialog can hold no counter value; the setter raises change notification
        /// only when the value actually differs.
        /// </summary>
        private int? _invoiceNumber;
        public int? InvoiceNumber
        {
            get { return _invoiceNumber; }
            set
            {
                if (_invoiceNumber == value)
                    return;
                _invoiceNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created lazily; the can-execute lambda reads this command's own IsActive, so
        /// RaiseCanExecuteChanged disables the button while ExecuteDeleteLocalData runs.
        /// </summary>
        public DelegateCommand DeleteLocalDataCommand => _deleteLocalDataCommand ?? (_deleteLocalDataCommand = new DelegateCommand(ExecuteDeleteLocalData, () => !DeleteLocalDataCommand.IsActive));
        public DelegateCommand SaveAndCloseCommand => _saveAndCloseCommand ?? (_saveAndCloseCommand = new DelegateCommand(ExecuteSaveAndClose, () => !SaveAndCloseCommand.IsActive));

        private DelegateCommand _deleteLocalDataCommand;
        private DelegateCommand _saveAndCloseCommand;

        private ISynchronization _synchronization;


        public AdvancedOptionsDialogViewModel(ISynchronization synchronization) 
        {
            _synchronization = synchronization;

            // Reads the counter only for the current calendar year, taken from DateTime.Now.
            InvoiceCounterHelper invoiceCounterHelper = new InvoiceCounterHelper(_databaseConfig);
            InvoiceNumber = invoiceCounterHelper.GetInvoiceNumber(DateTime.Now.Year);

        }


        private async void ExecuteDeleteLocalData()
        {
            // Checked before the IsActive guard, so an offline tap shows the alert without locking
            // the command.
            if (_applicationManager.NetworkStatus != NetworkStatus.Online)
            {
                await UserDialogs.Instance.AlertAsync("Lokalne podatke nije moguće obrisati bez aktivne internet veze!");
                return;
            }

            if (DeleteLocalDataCommand.IsActive)
                return;

            DeleteLocalDataCommand.IsActive = true;
            DeleteLocalDataCommand.RaiseCanExecuteChanged();

            try
            {
                App.AppContainer.Resolve<ILogService>().LogWarning("Lokalni podaci su obrisani!");

                UserDialogs.Instance.ShowLoading("Sinhronizacija podataka ...");
                try
                {
                    // Sync(true) must succeed before the wipe; on any exception the method
                    // returns, leaving the database untouched, and the outer finally releases the
                    // command.
                    await _synchronization.Sync(true);
                }
                catch (Exception)
                {
                    await UserDialogs.Instance.AlertAsync("Greška pri sinhronizaciji podataka. Ne možemo obrisati lokalne podatke bez uspješne sinhronizacije.", "Greška");
                    return;
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }

                DatabaseHelper databaseHelper = new DatabaseHelper(_databaseConfig);
                // Recreating the database discards all local data, so the process is ended
                // afterwards rather than returning to the dialog.
                databaseHelper.RecreateDatabase();


                await UserDialogs.Instance.AlertAsync("Lokalni podaci su obrisani! Aplikacija će se ugasiti.", "Info");

                // Exit ends the process without returning here, so the finally below matters only
                // for the early return after a failed sync.
                System.Environment.Exit(0);

            }
            finally
            {
                DeleteLocalDataCommand.IsActive = false;
                DeleteLocalDataCommand.RaiseCanExecuteChanged();
            }
        }
        private async void ExecuteSaveAndClose()
        {
            if (SaveAndCloseCommand.IsActive)
                return;

            SaveAndCloseCommand.IsActive = true;
            SaveAndCloseCommand.RaiseCanExecuteChanged();

            try
            {
                InvoiceCounterHelper invoiceCounterHelper = new InvoiceCounterHelper(_databaseConfig);
                // Re-reads the stored value so that an unchanged counter skips the write, log and
                // sync; the nullable comparison treats null and null as equal.
                var oldInvoiceNumber = invoiceCounterHelper.GetInvoiceNumber(DateTime.Now.Year);


                if (InvoiceNumber != oldInvoiceNumber)
                {
                    invoiceCounterHelper.SetInvoiceNumber(DateTime.Now.Year, InvoiceNumber);


                    App.AppContainer.Resolve<ILogService>().LogWarning($"Lokalni brojač računa promijenjen je s vrijednosti {oldInvoiceNumber} na {InvoiceNumber}!");

                    UserDialogs.Instance.ShowLoading("Sinhronizacija podataka ...");
                    try
                    {
                        // Only SyncException is handled here; its message is shown only in
                        // recovery mode, otherwise the failure is silent and the dialog still
                        // closes.
                        await _synchronization.Sync(true);
                    }
                    catch (SyncException ex)
                    {

                        if(App.AppContainer.Resolve<IApplicationManager>().RecoveryMode)
                        {
                            await UserDialogs.Instance.AlertAsync(ex.Message);
                        }

                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }

                }

                // Reached whether or not the counter changed and whether or not a SyncException
                // was caught.
                CloseDialog();
            }
            finally
            {

                // Releases the guard so the command can run again, including after a handled sync
                // failure.
                SaveAndCloseCommand.IsActive = false;
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
