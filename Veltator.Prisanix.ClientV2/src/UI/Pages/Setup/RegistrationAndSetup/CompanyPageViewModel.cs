/*
 * Backs the company-details step of registration and setup: the page's key settings send Enter to
 * a next command that checks the shared registration data, asks the server whether the company's
 * OIB is already registered, and only then moves on to the PDV warning page with the same data.
 * Text and flag properties raise change notifications for binding. The validator declared below
 * checks the fields of Parameter.Company, which is the object that travels between the setup
 * pages, rather than this page's own Company* properties.
 */
using System;
using Acr.UserDialogs;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Validation;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// The second type argument pairs this page with CompanyPageViewModelValidator, and
    /// RegistrationAndSetupData is the type of Parameter that is read and passed on in
    /// ExecuteNavigateNext.
    /// </summary>
    public class CompanyPageViewModel : ViewModelBase<RegistrationAndSetupData, CompanyPageViewModelValidator>
    {
        private string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set
            {
                // The comparison is ordinal, so changing "abc" to "ABC" raises a notification,
                // while assigning the same text again, or null over null, returns without one.
                if (string.Equals(_companyName, value, StringComparison.Ordinal)) return;

                _companyName = value;

                OnPropertyChanged();
            }
        }

        private string _companyOIB;
        public string CompanyOIB
        {
            get => _companyOIB;
            set
            {
                if (string.Equals(_companyOIB, value, StringComparison.Ordinal)) return;

                _companyOIB = value;

                OnPropertyChanged();
            }
        }

        private string _companyAddress;
        public string CompanyAddress
        {
            get => _companyAddress;
            set
            {
                if (string.Equals(_companyAddress, value, StringComparison.Ordinal)) return;

                _companyAddress = value;

                OnPropertyChanged();
            }
        }

        private string _companyCity;
        public string CompanyCity
        {
            get => _companyCity;
            set
            {
                if (string.Equals(_companyCity, value, StringComparison.Ordinal)) return;

                _companyCity = value;

                OnPropertyChanged();
            }
        }

        private string _companyZipCode;
        public string CompanyZipCode
        {
            get => _companyZipCode;
            set
            {
                if (string.Equals(_companyZipCode, value, StringComparison.Ordinal)) return;

                _companyZipCode = value;

                OnPropertyChanged();
            }
        }

        private bool _isRunning;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning == value) return;

                _isRunning = value;

                OnPropertyChanged();
            }
        }

        private string _sudskiRegistarTimerDuration;
        public string SudskiRegistarTimerDuration
        {
            get => _sudskiRegistarTimerDuration;
            set
            {
                if (string.Equals(_sudskiRegistarTimerDuration, value, StringComparison.Ordinal)) return;

                _sudskiRegistarTimerDuration = value;

                OnPropertyChanged();
            }
        }

        private bool _canShowSudskiRegistarTimerDuration;
        public bool CanShowSudskiRegistarTimerDuration
        {
            get => _canShowSudskiRegistarTimerDuration;
            set
            {
                if (_canShowSudskiRegistarTimerDuration == value) return;

                _canShowSudskiRegistarTimerDuration = value;

                OnPropertyChanged();
            }
        }

        private bool _isFromSudskiRegistar;
        public bool IsFromSudskiRegistar
        {
            get => _isFromSudskiRegistar;
            set
            {
                if (_isFromSudskiRegistar == value) return;

                _isFromSudskiRegistar = value;

                OnPropertyChanged();
            }
        }

        private DelegateCommand _navigateNextCommand;
        /// <summary>
        /// The command is created once, on first access. Its can-execute check reads IsActive, so a
        /// bound button greys out while a check is running; the lambda reads the property only
        /// after the field has been assigned.
        /// </summary>
        public DelegateCommand NavigateNextCommand =>
            _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(ExecuteNavigateNext, () => !NavigateNextCommand.IsActive));

        private DelegateCommand<string> _getCompanyDataCommand;
        public DelegateCommand<string> GetCompanyDataCommand =>
            _getCompanyDataCommand ?? (_getCompanyDataCommand = new DelegateCommand<string>(ExecuteGetCompanyData, s => !GetCompanyDataCommand.IsActive));


        public CompanyPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            // Esc goes back, Enter runs NavigateNextCommand through SubmitDelegateCommand, and End
            // does not submit.
            GoBackOnEscKey = true;

            SubmitOnEnterKey = true;
            SubmitOnEndKey = false;
            SubmitDelegateCommand = NavigateNextCommand;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        private async void ExecuteNavigateNext()
        {
            // Stops a second run while the first is still awaiting, for example after a double
            // Enter press.
            if (NavigateNextCommand.IsActive) return;

            NavigateNextCommand.IsActive = true;
            // Makes bound controls query can-execute again so they disable at once.
            NavigateNextCommand.RaiseCanExecuteChanged();

            try
            {
                // A failed validation returns here, and the finally block still clears IsActive.
                if (!Validate()) return;

                // The server check uses the same Parameter.Company.OIB that the validator has just
                // accepted.
                var isCompanyAlreadyRegistered = await _posClient.IsCompanyAlreadyRegisteredAsync(Parameter.Company.OIB);
                if (isCompanyAlreadyRegistered)
                {
                    await UserDialogs.Instance.AlertAsync("Tvrtka s unesenim OIB-om već je registrirana!");
                    return;
                }

                // Passes the same Parameter forward, so later pages add to the data collected
                // here.
                await _navigationService.NavigateAsync<PdvWarningPage, RegistrationAndSetupData>(Parameter);
            }
            catch (Exception ex)
            {
                // Any exception from the check or from navigation shows this one connection
                // message, and the user stays on this page.
                var smex = new SimpleMessageException("Trenutno nije moguće provjeriti OIB tvrtke. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
            }
            finally
            {
                // Runs on each exit path, whether it is an early return, a successful navigation
                // or an exception, so the command never stays locked.
                NavigateNextCommand.IsActive = false;
                NavigateNextCommand.RaiseCanExecuteChanged();
            }
        }

        private void ExecuteGetCompanyData(string propertyName = null)
        {
        }
    }

    public class CompanyPageViewModelValidator : AbstractValidator<CompanyPageViewModel>
    {
        public CompanyPageViewModelValidator()
        {
            // Stop cascade means an empty OIB reports only the required message. The Must test
            // also lets blank text through, so a blank value never adds the invalid-OIB message on
            // top.
            RuleFor(x => x.Parameter.Company.OIB).Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage("Obavezan unos OIB-a!")
                .Must(x => string.IsNullOrWhiteSpace(x) || OibValidator.IsValid(x)).WithMessage("OIB nije valjan!");

            // Without a Cascade call here, an empty name reports only the required message, and a
            // name of 201 characters fails only the length rule.
            RuleFor(x => x.Parameter.Company.Name)
                .NotEmpty().WithMessage("Obavezan unos naziva tvrtke!")
                .MaximumLength(200).WithMessage("Limit je 200 znakova!");

            RuleFor(x => x.Parameter.Company.Address)
                .NotEmpty().WithMessage("Obavezan unos adrese!")
                .MaximumLength(200).WithMessage("Limit je 200 znakova");

            RuleFor(x => x.Parameter.Company.City)
                .NotEmpty().WithMessage("Obavezan unos lokacije!")
                .MaximumLength(35).WithMessage("Limit je 35 znakova!");

            // The pattern requires exactly five digits. "1234" passes the length rule but fails
            // the pattern, and "123456" fails both rules, so it reports two messages.
            RuleFor(x => x.Parameter.Company.ZipCode)
                .NotEmpty().WithMessage("Obavezan unos poštanskog broja!")
                .MaximumLength(5).WithMessage("Limit je 5 znakova!")
                .Matches(@"^\d{5,5}$").WithMessage("Provjerite točnost poštanskog broja!");
        }
    }
}
