using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// After a registration: "U redu" waits in the confirmation dialog while the company is not
    /// confirmed, then goes on to the terminal. The dialog service calls back before it takes the
    /// dialog away, so the terminal is opened after that.
    /// </summary>
    public class FinalSuccessPageViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private DelegateCommand _navigateNextCommand;

        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(() =>
        {
            if (_settings.Registration.IsConfirmed)
                _navigationService.NavigateAsync("/NavigationPage/TerminalPage");
            else
                _dialogService.ShowDialog(nameof(MissingRegistrationConfirmationDialog), new DialogParameters(), result =>
                    Device.BeginInvokeOnMainThread(() => _navigationService.NavigateAsync("/NavigationPage/TerminalPage")));
        }));

        public FinalSuccessPageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
        }
    }
}
