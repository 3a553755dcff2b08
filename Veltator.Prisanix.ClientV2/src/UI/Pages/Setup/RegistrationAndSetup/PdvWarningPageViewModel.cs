using FluentValidation;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// Shows the VAT choice made on the company page (in the VAT system or not) for the user to
    /// confirm before the administrator step; back returns to the company page to change it.
    /// </summary>
    public class PdvWarningPageViewModel : ViewModelBase<RegistrationAndSetupData, InlineValidator<PdvWarningPageViewModel>>
    {
        private DelegateCommand _navigateNextCommand;

        public bool IsEnabled => !NavigateNextCommand.IsActive;

        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(async () =>
        {
            NavigateNextCommand.IsActive = true;
            RaisePropertyChanged(nameof(IsEnabled));
            await _navigationService.NavigateAsync<AdminUserPage, RegistrationAndSetupData>(Parameter);
            NavigateNextCommand.IsActive = false;
            RaisePropertyChanged(nameof(IsEnabled));
        }, () => !NavigateNextCommand.IsActive));

        public PdvWarningPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoBackOnEscKey = true;
            SubmitOnEnterKey = true;
            SubmitDelegateCommand = NavigateNextCommand;
        }
    }
}
