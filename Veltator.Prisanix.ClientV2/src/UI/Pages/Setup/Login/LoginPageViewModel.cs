/*
 * Holds the login form's OIB, user name and password, validates them with
 * LoginPageViewModelValidator, and sends them to the server with the app version and platform
 * info. On success the returned session ID is set on the client, and navigation moves to location
 * and terminal selection. A server error appears as an alert, and an exception appears as a
 * network alert. Enter submits the form and Esc goes back.
 */
using System;
using Acr.UserDialogs;
using FluentValidation;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Validation;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login
{
    /// <summary>
    /// Logs in to an existing company with its OIB and the web account of one of its users; the
    /// session the server gives is kept by the client for choosing the location and terminal.
    /// </summary>
    public class LoginPageViewModel : ViewModelBase
    {
        private readonly IVersionService _versionService;
        private string _oib;
        private string _username;
        private string _password;
        private DelegateCommand _loginCommand;

        public string OIB
        {
            get => _oib;
            set { _oib = value; OnPropertyChanged(); }
        }

        public string Username
        {
            get => _username;
            set { _username = value; OnPropertyChanged(); }
        }

        public string Password
        {
            get => _password;
            set { _password = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CanExecute is false while a login runs, so Enter or the button cannot start a second
        /// request.
        /// </summary>
        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(ExecuteLogin, () => !LoginCommand.IsActive));

        public LoginPageViewModel(INavigationService navigationService, IVersionService versionService) : base(navigationService)
        {
            _versionService = versionService;
            GoBackOnEscKey = true;
            SubmitOnEnterKey = true;
            // Enter runs this same command instance, so both paths share the IsActive guard.
            SubmitDelegateCommand = LoginCommand;
        }

        private async void ExecuteLogin()
        {
            // Validation runs before IsActive is set, so an invalid form returns without touching
            // the flag.
            if (LoginCommand.IsActive || !Validate(new LoginPageViewModelValidator())) return;
            LoginCommand.IsActive = true;
            LoginCommand.RaiseCanExecuteChanged();
            try
            {
                var login = await _posClient.LoginExtendedAsync(OIB, Username, Password, _versionService.GetVersion().ToString(), PlatformInfoHelper.GetPlatformInfo());
                // A non-null Error ends the login with that text in an alert, and no session ID is
                // set.
                if (login.Error != null)
                {
                    await UserDialogs.Instance.AlertAsync(login.Error, "Greška", "U redu");
                    return;
                }
                // The session ID is set on the client before navigating, so later client calls
                // carry it.
                _posClient.SetSessionID(login.SessionID);
                await _navigationService.NavigateAsync<LocationAndTerminalSelectionPage, LocationAndTerminalSelection>(new LocationAndTerminalSelection());
            }
            catch (Exception ex)
            {
                // Any exception, including one from navigation, is shown with this message and its
                // inner exception.
                await UserDialogsHelper.NetworkExceptionAlert(new SimpleMessageException("Trenutno nije moguće prijaviti se. Molimo provjerite vezu na internet i pokušajte ponovo.", ex));
            }
            finally
            {
                // finally re-enables the command on every path, including the error return.
                LoginCommand.IsActive = false;
                LoginCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public class LoginPageViewModelValidator : AbstractValidator<LoginPageViewModel>
    {
        public LoginPageViewModelValidator()
        {
            // Cascade Stop means an empty OIB gets only the "required" message; OibValidator
            // checks a non-empty OIB.
            RuleFor(x => x.OIB).Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage("Obavezan unos OIB-a!")
                .Must(x => OibValidator.IsValid(x)).WithMessage("OIB nije valjan!");
            // The user name and password only need to be non-empty here; the server checks them at
            // login.
            RuleFor(x => x.Username).NotEmpty().WithMessage("Obavezan unos korisničkog imena!");
            RuleFor(x => x.Password).NotEmpty().WithMessage("Obavezan unos lozinke!");
        }
    }
}
