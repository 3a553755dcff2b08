/*
 * Holds the referral step's bound inputs and, on submit, completes the registration data, sends it
 * to the server and records the result. CanContinue combines "an origin is chosen" with "no send
 * is running". ExecuteNavigateNext fills defaults, maps the data to the API model, and then stores
 * the returned Registration in the database and in settings before resetting navigation to
 * FinalSuccessPage.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using FluentValidation;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// The last step: how the user heard of us and the distributor's code; "Završi registraciju"
    /// sends the whole registration to the server and stores the device's Registration it returns.
    /// The company's first location and terminal take the company's address, as no step asks for
    /// them.
    /// </summary>
    public class ReferralPageViewModel : ViewModelBase<RegistrationAndSetupData, ReferralPageViewModelValidator>
    {
        private LookupInfo _referralOrigin;
        /// <summary>
        /// A value of -1 means no picker row is selected, which is the starting state.
        /// </summary>
        private int _pickerSelectedIndex = -1;
        private string _referralCode;
        private DelegateCommand _navigateNextCommand;
        private DelegateCommand _validateCommand;

        public LookupInfo ReferralOrigin
        {
            get => _referralOrigin;
            // CanContinue is raised too, because it depends on this value.
            set { _referralOrigin = value; OnPropertyChanged(); RaisePropertyChanged(nameof(CanContinue)); }
        }

        public int PickerSelectedIndex
        {
            get => _pickerSelectedIndex;
            set { _pickerSelectedIndex = value; OnPropertyChanged(); }
        }

        public string ReferralCode
        {
            get => _referralCode;
            set { _referralCode = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// This is a plain property rather than the command's CanExecute, so the command itself is
        /// never disabled; ExecuteNavigateNext checks it instead.
        /// </summary>
        public bool CanContinue => ReferralOrigin != null && !NavigateNextCommand.IsActive;

        /// <summary>
        /// Validate's result is discarded here; the command only runs validation.
        /// </summary>
        public DelegateCommand ValidateCommand => _validateCommand ?? (_validateCommand = new DelegateCommand(() => Validate()));

        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(ExecuteNavigateNext));

        public ReferralPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoBackOnEscKey = true;
        }

        private async void ExecuteNavigateNext()
        {
            // This runs before IsActive is set, so a second tap during a send returns here because
            // CanContinue is false.
            if (!CanContinue || !Validate())
                return;
            NavigateNextCommand.IsActive = true;
            RaisePropertyChanged(nameof(CanContinue));
            try
            {
                var data = Parameter;
                data.Referral.Origin = ReferralOrigin.ID;
                data.Referral.Code = ReferralCode;
                // The ?? operator fills only null values, so an empty string the user left stays
                // as it is. Example: a null Location.Code becomes "1", and the users loop below
                // then gives each user without codes the list ["1"]. Location.Code must be set
                // before that loop.
                data.Location.Name = data.Location.Name ?? data.Company.Name;
                data.Location.Code = data.Location.Code ?? "1";
                data.Location.StreetName = data.Location.StreetName ?? data.Company.Address;
                data.Location.City = data.Location.City ?? data.Company.City;
                data.Location.ZipCode = data.Location.ZipCode ?? data.Company.ZipCode;
                data.Terminal.Name = data.Terminal.Name ?? "Blagajna 1";
                data.Terminal.Code = data.Terminal.Code ?? 1;
                data.Administrator.IsAdmin = true;
                foreach (var user in data.Users)
                    user.AllowedLocationCodes = user.AllowedLocationCodes ?? new List<string> { data.Location.Code };
                data.ClientType = _posClient.ClientType;
                data.PlatformInfo = PlatformInfoHelper.GetPlatformInfo();

                var result = await _posClient.RegistrationAndSetupAsync(_mapper.Map<Api.RegistrationAndSetupData>(data));
                // After the alert, return goes to finally, which clears IsActive, so the user can
                // retry from this page.
                if (result.Error != null)
                {
                    await UserDialogs.Instance.AlertAsync(result.Error, "Greška", "U redu");
                    return;
                }
                var registration = _mapper.Map<Registration>(result);
                // Any exception in this block, including one from this insert, ends in the same
                // connection alert in the catch below.
                _databaseConfig.ConnectionWithLock.Insert(registration);
                _settings.Registration = registration;
                // The path starts with "/", so Prism replaces the whole navigation stack and the
                // setup pages cannot be reached with back.
                await _navigationService.NavigateAsync("/NavigationPage/FinalSuccessPage");
            }
            catch (Exception ex)
            {
                await UserDialogsHelper.NetworkExceptionAlert(new SimpleMessageException("Trenutno nije moguće dovršiti registraciju. Molimo provjerite vezu na internet i pokušajte ponovo.", ex));
            }
            finally
            {
                NavigateNextCommand.IsActive = false;
                RaisePropertyChanged(nameof(CanContinue));
            }
        }
    }

    public class ReferralPageViewModelValidator : AbstractValidator<ReferralPageViewModel>
    {
        public ReferralPageViewModelValidator()
        {
            RuleFor(x => x.ReferralOrigin).NotNull().WithMessage("Molimo odaberite kako ste čuli za nas!");
            // A null or empty code passes; 50 characters are accepted and 51 fail.
            RuleFor(x => x.ReferralCode).MaximumLength(50).WithMessage("Limit je 50 znakova!");
        }
    }
}
