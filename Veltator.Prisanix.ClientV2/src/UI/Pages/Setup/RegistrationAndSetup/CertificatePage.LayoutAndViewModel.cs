/*
 * Builds the certificate step of a registration and setup flow: a page laid out in code whose
 * controls bind to a view model, the view model that picks a certificate file and moves on to the
 * terms page, and a validator that tries to open that file with the entered password. Picking a
 * file stores its bytes as Base64 on the shared Parameter data and then runs validation. The
 * validator's Validate override opens the bytes as an X509 certificate and sets two flags, which
 * its Must rules then read. Each command sets IsActive while it runs, so a second tap is ignored.
 */
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
using FluentValidation;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class CertificatePage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the password error label's container can be reached outside
        /// InitializeComponent.
        /// </summary>
        private Xamarin.Forms.StackLayout stacklayoutHelperText;

        /// <summary>
        /// Builds the whole layout in code, with binding paths resolved against the page's binding
        /// context. The password entry is disabled while Parameter.Certificate.FileName is null.
        /// The Next button only dims to 0.5 opacity when CanContinue is false; whether it can be
        /// tapped comes from its command's CanExecute.
        /// </summary>
        private void InitializeComponent()
        {
            var loadButton = new Button { Text = "Učitaj certifikat" };
            loadButton.SetBinding(Button.CommandProperty, nameof(CertificatePageViewModel.LoadCertificateCommand));

            var fileNameEntry = new Entry { IsReadOnly = true, Placeholder = "Datoteka certifikata" };
            fileNameEntry.SetBinding(Entry.TextProperty, "Parameter.Certificate.FileName");
            var fileNameTap = new TapGestureRecognizer();
            fileNameTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CertificatePageViewModel.LoadCertificateCommand));
            fileNameEntry.GestureRecognizers.Add(fileNameTap);

            var passwordEntry = new Entry { IsPassword = true, Placeholder = "Lozinka" };
            passwordEntry.SetBinding(Entry.TextProperty, "Parameter.Certificate.Password", BindingMode.TwoWay);
            var noFileTrigger = new DataTrigger(typeof(Entry))
            {
                Binding = new Binding("Parameter.Certificate.FileName"),
                Value = null
            };
            noFileTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            passwordEntry.Triggers.Add(noFileTrigger);

            var passwordErrorLabel = new Label { TextColor = Color.Red, FontSize = 12 };
            passwordErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Certificate_Password]");

            stacklayoutHelperText = new StackLayout
            {
                Children = { passwordErrorLabel }
            };

            var fiscalSwitch = new Switch { VerticalOptions = LayoutOptions.Center };
            fiscalSwitch.SetBinding(Switch.IsToggledProperty, "Parameter.Company.IsFiscal", BindingMode.TwoWay);
            var fiscalLabel = new Label { Text = "Fiskalna prisanix", VerticalOptions = LayoutOptions.Center };
            var fiscalTap = new TapGestureRecognizer();
            fiscalTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CertificatePageViewModel.ToggleIsFiscalCommand));
            fiscalLabel.GestureRecognizers.Add(fiscalTap);

            var skipButton = new Button { Text = "Preskoči" };
            skipButton.SetBinding(Button.CommandProperty, nameof(CertificatePageViewModel.NavigateSkipCommand));

            var nextButton = new Button { Text = "Dalje" };
            nextButton.SetBinding(Button.CommandProperty, nameof(CertificatePageViewModel.NavigateNextCommand));
            var cannotContinueTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding(nameof(CertificatePageViewModel.CanContinue)),
                Value = false
            };
            cannotContinueTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            nextButton.Triggers.Add(cannotContinueTrigger);

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Spacing = 10,
                    Children =
                    {
                        loadButton,
                        fileNameEntry,
                        passwordEntry,
                        stacklayoutHelperText,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { fiscalSwitch, fiscalLabel }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.End,
                            Children = { skipButton, nextButton }
                        }
                    }
                }
            };
        }
    }

    public class CertificatePageViewModel : ViewModelBase<RegistrationAndSetupData, CertificatePageViewModelValidator>
    {
        /// <summary>
        /// Commands are created lazily on first access and cached in these fields.
        /// </summary>
        private Prism.Commands.DelegateCommand? _navigateSkipCommand;
        private Prism.Commands.DelegateCommand? _navigateNextCommand;
        private Prism.Commands.DelegateCommand? _loadCertificateCommand;
        private Prism.Commands.DelegateCommand? _toggleIsFiscalCommand;

        /// <summary>
        /// The CanExecute lambda reads the command property itself; this works because the lambda
        /// only runs after the field has been assigned.
        /// </summary>
        public DelegateCommand NavigateSkipCommand => _navigateSkipCommand ??= new DelegateCommand(ExecuteNavigateSkip, () => !NavigateSkipCommand.IsActive);
        /// <summary>
        /// Next is allowed only once a file name is set. ObservesProperty re-checks this whenever a
        /// change to Parameter is raised, which is why the handlers call
        /// RaisePropertyChanged(nameof(Parameter)) after editing nested data.
        /// </summary>
        public DelegateCommand NavigateNextCommand => _navigateNextCommand ??= new DelegateCommand(ExecuteNavigateNext, () => !NavigateNextCommand.IsActive && Parameter?.Certificate?.FileName != null)
            .ObservesProperty(() => Parameter);
        public DelegateCommand LoadCertificateCommand => _loadCertificateCommand ??= new DelegateCommand(ExecuteLoadCertificate, () => !LoadCertificateCommand.IsActive);
        public DelegateCommand ToggleIsFiscalCommand => _toggleIsFiscalCommand ??= new DelegateCommand(ExecuteToggleIsFiscal, () => !ToggleIsFiscalCommand.IsActive);

        private bool _canContinue;
        public bool CanContinue
        {
            get => _canContinue;
            set
            {
                // Skips the notification when the value has not changed.
                if (_canContinue == value) return;
                _canContinue = value;
                OnPropertyChanged();
            }
        }

        public CertificatePageViewModel(Prism.Navigation.INavigationService navigationService) : base(navigationService)
        {
            GoBackOnEscKey = true;
            SubmitOnEnterKey = true;
            SubmitOnEndKey = false;
            // Registers Next as the submit command, so its CanExecute and validation apply to that
            // path too.
            SubmitDelegateCommand = NavigateNextCommand;
        }

        public override void Initialize(Prism.Navigation.INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Guarantees a Certificate object exists so bindings and the handlers can dereference
            // it without null checks.
            if (Parameter.Certificate == null)
                Parameter.Certificate = new CertificateRegistrationData();

            // Evaluated only here, from the data present when the page is initialized.
            CanContinue = Parameter?.Certificate?.FileName != null;

            // Refreshes bindings and Next's CanExecute after Certificate may have been replaced.
            RaisePropertyChanged(nameof(Parameter));
        }

        private async void ExecuteLoadCertificate()
        {
            // Re-entrancy guard: the command stays unavailable until the finally block clears
            // IsActive.
            if (LoadCertificateCommand.IsActive)
                return;
            LoadCertificateCommand.IsActive = true;
            LoadCertificateCommand.RaiseCanExecuteChanged();

            try
            {
                // Runs the file picker on the main thread.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    string[] allowedFileTypes;

                    // Android filters files by MIME type; other platforms filter by the .p12
                    // extension.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        allowedFileTypes = new string[] { "application/pkix-cert", "application/keychain_access", "application/x-pkcs12" };
                    else allowedFileTypes = new string[] { ".p12" };

                    FileData fileData = await CrossFilePicker.Current
                        .PickFile(allowedFileTypes);

                    // A null result leaves any earlier certificate data unchanged.
                    if (fileData != null)
                    {
                        // Files larger than 65,536 bytes keep their name but get no content. For
                        // example, with a 70,000-byte file Base64File becomes null, the validator
                        // marks the file invalid, and Next reports an invalid certificate file.
                        if (fileData.DataArray.Length > 64 * 1024)
                            Parameter.Certificate.Base64File = null;
                        else Parameter.Certificate.Base64File = System.Convert.ToBase64String(fileData.DataArray);
                        Parameter.Certificate.FileName = fileData.FileName;
                    }
                });

                RaisePropertyChanged(nameof(Parameter));
                // Clears the old messages and re-validates so errors match the newly chosen file.
                ClearErrors();
                Validate();
            }
            finally
            {
                // Runs even if the picker throws, so the command never stays locked.
                LoadCertificateCommand.IsActive = false;
                LoadCertificateCommand.RaiseCanExecuteChanged();
            }
        }
        private async void ExecuteNavigateSkip()
        {
            if (NavigateSkipCommand.IsActive)
                return;
            NavigateSkipCommand.IsActive = true;
            NavigateSkipCommand.RaiseCanExecuteChanged();
            try
            {
                // Replaces the certificate with empty data so nothing partly entered is carried to
                // the next page.
                Parameter.Certificate = new CertificateRegistrationData();
                RaisePropertyChanged(nameof(Parameter));
                await _navigationService.NavigateAsync<TermsAndConditionsPage, RegistrationAndSetupData>(Parameter);
            }
            finally
            {
                NavigateSkipCommand.IsActive = false;
                NavigateSkipCommand.RaiseCanExecuteChanged();
            }
        }
        private async void ExecuteNavigateNext()
        {
            if (NavigateNextCommand.IsActive)
                return;
            NavigateNextCommand.IsActive = true;
            NavigateNextCommand.RaiseCanExecuteChanged();
            try
            {
                // When validation fails, the method returns before navigating; finally still
                // releases the command.
                if (!Validate())
                    return;
                await _navigationService.NavigateAsync<TermsAndConditionsPage, RegistrationAndSetupData>(Parameter);
            }
            finally
            {
                NavigateNextCommand.IsActive = false;
                NavigateNextCommand.RaiseCanExecuteChanged();
            }
        }
        private void ExecuteToggleIsFiscal()
        {
            if (ToggleIsFiscalCommand.IsActive)
                return;
            ToggleIsFiscalCommand.IsActive = true;
            ToggleIsFiscalCommand.RaiseCanExecuteChanged();
            try
            {
                // Used when the label is tapped; the switch changes the same value directly
                // through its two-way binding.
                Parameter.Company.IsFiscal = !Parameter.Company.IsFiscal;
                RaisePropertyChanged(nameof(Parameter));
            }
            finally
            {
                ToggleIsFiscalCommand.IsActive = false;
                ToggleIsFiscalCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public class CertificatePageViewModelValidator : AbstractValidator<CertificatePageViewModel>
    {
        /// <summary>
        /// Set on each Validate call. The two flags are instance state, so they keep the result of
        /// the most recent run.
        /// </summary>
        private CertificatePageViewModel viewModel;

        bool isValidCertificateFile = true;
        bool isValidCertificatePassword = true;

        public CertificatePageViewModelValidator()
        {
            RuleFor(x => x.Parameter.Certificate.Password).NotEmpty().WithMessage("Obavezan unos lozinke!")
                .Must(ValidCertificateFile).WithMessage("Neispravna datoteka certifikata!")
                .Must(ValidCertificatePassword).WithMessage("Neispravna lozinka!");
        }

        public override FluentValidation.Results.ValidationResult Validate(ValidationContext<CertificatePageViewModel> context)
        {
            viewModel = context.InstanceToValidate;

            // Without content the file is invalid; the password flag keeps whatever value the
            // previous run left.
            if (viewModel.Parameter.Certificate.Base64File == null)
            {
                isValidCertificateFile = false;
                return base.Validate(context);
            }
            try
            {
                var byteData = System.Convert.FromBase64String(viewModel.Parameter.Certificate.Base64File);
                var password = viewModel.Parameter.Certificate.Password;

                if (byteData.Length == 0)
                {
                    isValidCertificateFile = false;
                }
                else
                {
                    // Opening the certificate with the password is the actual check; the object is
                    // disposed right away.
                    var x509 = new System.Security.Cryptography.X509Certificates.X509Certificate2(byteData, password, System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
                    isValidCertificatePassword = true;
                    isValidCertificateFile = true;
                    x509.Dispose();
                }
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                // An exception whose message mentions "password" counts as a readable file with a
                // wrong password; any other cryptographic failure marks the file invalid.
                if (ex.Message.Contains("password"))
                {
                    isValidCertificateFile = true;
                    isValidCertificatePassword = false;
                }
                else isValidCertificateFile = false;
            }

            return base.Validate(context);
        }

        /// <summary>
        /// Ignores its argument and returns the flag computed in the Validate override.
        /// </summary>
        private bool ValidCertificateFile(string s)
        {
            return isValidCertificateFile;
        }

        private bool ValidCertificatePassword(string s)
        {
            return isValidCertificatePassword;
        }
    }
}
