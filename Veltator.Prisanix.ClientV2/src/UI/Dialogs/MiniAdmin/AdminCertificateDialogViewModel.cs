/*
 * Lets an admin pick a certificate file, checks it with AdminCertificateDialogViewModelValidator
 * and registers it with the server. The picked file is kept as Base64 with its name on Parameter,
 * and the password is edited on Parameter as well. The submit command passes Parameter to the base
 * class's ExecuteSaveItem, and SaveItemInternal does the save: it validates again, calls the
 * server, then fetches the certificate info and stores it in the local SQLite certificate table.
 * Opening the dialog fills DatabaseCertificates from that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Services.Dialogs;
using SQLite;
using Xamarin.Forms;
using CertificateRegistrationData = Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup.CertificateRegistrationData;
using DatabaseCertificate = Veltator.Prisanix.ClientV2.Models.Database.Certificate;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    /// <summary>
    /// Dialog for loading certificates
    /// </summary>
    public class AdminCertificateDialogViewModel : AdminDialogViewModelBase<CertificateRegistrationData, AdminCertificateDialogViewModelValidator>
    {
        public List<DatabaseCertificate> DatabaseCertificates { get => _databaseCertificates;
            set
            {
                // object.Equals on two lists compares references, so the new list built by
                // PopulateData always raises the change, even when its rows match.
                if (object.Equals(DatabaseCertificates, value)) return;
                _databaseCertificates = value;
                OnPropertyChanged(nameof(DatabaseCertificates));
            }
        }

        /// <summary>
        /// Filled only after a successful save, from the private key in the server's certificate
        /// info.
        /// </summary>
        private string _certificateApiPrivateKey;
        /// <summary>
        /// Private key of the certificate returned by the API
        /// </summary>
        public string CertificateApiPrivateKey
        {
            get => _certificateApiPrivateKey;
            set
            {
                if (string.Equals(_certificateApiPrivateKey, value, StringComparison.Ordinal)) return;
                _certificateApiPrivateKey = value;
                OnPropertyChanged(nameof(CertificateApiPrivateKey));
            }
        }

        DelegateCommand _loadCertificateCommand;
        /// <summary>
        /// Created on first use. The can-execute check reads IsActive, so the button stays disabled
        /// while a pick is running, as long as RaiseCanExecuteChanged is called after each change.
        /// </summary>
        public DelegateCommand LoadCertificateCommand => _loadCertificateCommand ?? (_loadCertificateCommand = new DelegateCommand(ExecuteLoadCertificate, () => !LoadCertificateCommand.IsActive));

        /// <summary>
        /// Starts as an empty list, so bindings see an empty list until PopulateData runs.
        /// </summary>
        List<DatabaseCertificate> _databaseCertificates = new List<DatabaseCertificate>();

        public AdminCertificateDialogViewModel()
        {
            SubmitOnEnterKey = true;
            // Uses whatever Parameter holds at the moment of submit, including the file set by
            // ExecuteLoadCertificate.
            SubmitDelegateCommand = new DelegateCommand(async () => await ExecuteSaveItem(Parameter));
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            PopulateData();
        }

        private void PopulateData()
        {
            // Reads every certificate row synchronously through the locked connection.
            DatabaseCertificates = _databaseConfig.ConnectionWithLock.Table<DatabaseCertificate>().ToList();
        }

        private async void ExecuteLoadCertificate()
        {
            // Stops a second tap from opening another picker while one is still open.
            if (LoadCertificateCommand.IsActive) return;
            LoadCertificateCommand.IsActive = true;
            LoadCertificateCommand.RaiseCanExecuteChanged();

            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    string[] allowedFileTypes;
                    // Android filters the picker by MIME type, and other platforms filter by the
                    // .p12 extension.
                    if (Device.RuntimePlatform == Device.Android)
                        allowedFileTypes = new string[] { "application/pkix-cert", "application/keychain_access", "application/x-pkcs12" };
                    else
                        allowedFileTypes = new string[] { ".p12" };

                    // Max size 2^16 (65 536 bytes)
                    var fileData = await CrossFilePicker.Current.PickFile(allowedFileTypes);
                    if (fileData != null)
                    {
                        // A file over 65536 bytes, for example 70 000 bytes, leaves Base64File
                        // null, and the validator then reports an invalid certificate file. If the
                        // user cancels, Parameter is left unchanged.
                        if (fileData.DataArray.Length > 65536)
                            Parameter.Base64File = null;
                        else
                            Parameter.Base64File = Convert.ToBase64String(fileData.DataArray);

                        Parameter.FileName = fileData.FileName;
                    }
                });

                // Parameter's members changed but the reference did not, so the change is raised
                // by hand to refresh the bindings.
                RaisePropertyChanged(nameof(Parameter));

                // This will validate the certificate file AND certificate password
                await Validate();

                if (Device.RuntimePlatform == Device.UWP)
                    _eventAggregator.GetEvent<PerformFocusEvent>().Publish(0);
            }
            finally
            {
                // Runs even if picking or validation throws, so the command is never left
                // disabled.
                LoadCertificateCommand.IsActive = false;
                LoadCertificateCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Deleting, populating and the alternate save do nothing for this dialog.
        /// </summary>
        protected override Task DeleteItemInternal(CertificateRegistrationData item)
        {
            return Task.CompletedTask;
        }

        protected override Task PopulateItem(CertificateRegistrationData item)
        {
            return Task.CompletedTask;
        }

        protected override Task SaveItemAlternateInternal(CertificateRegistrationData item)
        {
            return Task.CompletedTask;
        }

        protected override async Task SaveItemInternal(CertificateRegistrationData item)
        {
            try
            {
                // A demo company only gets an alert, and the server is never called.
                if (_settings.Company.IsDemo)
                {
                    await UserDialogs.Instance.AlertAsync("Certifikat nije moguće učitati u demo tvrtku!", "Demo tvrtka", "U redu");
                    return;
                }

                // Validates again because the password may have been edited after the file was
                // loaded.
                if (await Validate() == false)
                    return;

                var apiCertificate = _mapper.Map<Api.CertificateRegistrationData>(item);

                // First() throws when there is no Company row. The catch below then shows this as
                // the connection error alert.
                var company = _databaseConfig.ConnectionWithLock.Table<Company>().First();
                // The question is asked only for a non-fiscal company. Answering "Ne" leaves
                // EnableFiscalization as it was mapped from the item.
                if (company.IsFiscal == false)
                {
                    if (await UserDialogs.Instance.ConfirmAsync("Ako fiskalizaciju ne uključite odmah, molimo da obavezno kontaktirate kasa-podrska.example korisničku podršku prije nego što počnete izdavati račune.", "Želite li uključiti fiskalizaciju?", "Da, uključi", "Ne"))
                        apiCertificate.EnableFiscalization = true;
                }

                ServerResponseData serverResponseData;
                // The loading dialog appears only if saving takes more than 500 ms, and it is
                // removed when the block ends.
                using (UserDialogsHelper.DelayedLoadingDialog("Spremanje certifikata...", 500, true))
                {
                    await Task.Delay(1000); // this is for more simulation
                    serverResponseData = await _posClient.Admin_InsertCertificateAsync(apiCertificate);
                }

                // On a server error the message is shown and the dialog stays open, so the user
                // can correct the input and retry.
                if (serverResponseData.Error.Value)
                {
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                }
                else
                {
                    var certificateInfo = await _posClient.GetCertificateInfoAsync();
                    CertificateApiPrivateKey = certificateInfo.PrivateKey;
                    var dbCertificate = _mapper.Map<DatabaseCertificate>(certificateInfo);
                    // The local row takes the ID returned by the insert, so InsertOrReplaceAsync
                    // overwrites a row that already has the same ID.
                    dbCertificate.ID = serverResponseData.ID.Value;

                    await _databaseConfig.AsyncConnection.InsertOrReplaceAsync(dbCertificate);

                    CloseDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the save, including one in the local database, is wrapped in this
                // message about the internet connection, shown to the user and logged.
                var smex = new SimpleMessageException("Greška prilikom spremanja certifikata. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex);
                LogHelpers.LogException(smex);
            }
        }
    }
}
