/*
 * Shows the terms step and moves to ReferralPage only when AcceptedLegalTerms validates as true.
 * Initialize fetches the registration lookups only while TermsAndConditionsInfo is null, so
 * revisiting the page reuses them. A failed fetch shows a connection alert and leaves the old
 * lookups in place.
 */
using System;
using FluentValidation;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// Shows the terms of use that the server's registration lookups carry, loading the lookups
    /// (the referral page's origins too) the first time; the user accepts them to go on.
    /// </summary>
    public class TermsAndConditionsPageViewModel : ViewModelBase<RegistrationAndSetupData, TermsAndConditionsPageViewModelValidator>
    {
        private DelegateCommand _navigateNextCommand;

        /// <summary>
        /// When validation fails the user stays on this page; there is no IsActive bookkeeping
        /// here.
        /// </summary>
        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(async () =>
        {
            if (Validate())
                await _navigationService.NavigateAsync<ReferralPage, RegistrationAndSetupData>(Parameter);
        }));

        public TermsAndConditionsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoBackOnEscKey = true;
            SubmitOnEnterKey = true;
            // Enter runs the same command instance as the button.
            SubmitDelegateCommand = NavigateNextCommand;
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // A non-null TermsAndConditionsInfo is treated as "already loaded", so the server is
            // not called again.
            if (Parameter.LookupsAndInfo.TermsAndConditionsInfo != null)
                return;
            try
            {
                Parameter.LookupsAndInfo = _mapper.Map<RegistrationLookupsAndInfo>(await _posClient.GetRegistrationLookupsAndInfoAsync());
                // Parameter is raised as a whole so bindings to nested LookupsAndInfo paths read
                // the new object.
                RaisePropertyChanged(nameof(Parameter));
            }
            catch (Exception ex)
            {
                await UserDialogsHelper.NetworkExceptionAlert(new SimpleMessageException("Trenutno nije moguće dohvatiti uvjete korištenja. Molimo provjerite vezu na internet i pokušajte ponovo.", ex));
            }
        }
    }

    public class TermsAndConditionsPageViewModelValidator : AbstractValidator<TermsAndConditionsPageViewModel>
    {
        public TermsAndConditionsPageViewModelValidator()
        {
            // Any value other than true, such as an unticked box, fails with this message.
            RuleFor(x => x.Parameter.AcceptedLegalTerms).Equal(true).WithMessage("Za nastavak je potrebno prihvatiti uvjete korištenja!");
        }
    }
}
