/*
 * Keeps the registration's extra users in the RegistrationAndSetupData object shared by the setup
 * pages, changing its collection in place so the certificate page, which gets the same object,
 * sees every change. Adding and editing both go through ShowUserDialog, which turns the dialog's
 * saved view model into a new UserRegistrationData. Users reads Parameter, so it is null until
 * Initialize has run.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    /// <summary>
    /// The users besides the administrator, each added or edited in the user dialog, which checks
    /// that no two users (the administrator included) share an OIB, PIN or operator code.
    /// </summary>
    public class UsersPageViewModel : ViewModelBase<RegistrationAndSetupData, InlineValidator<UsersPageViewModel>>
    {
        private readonly IDialogService _dialogService;
        private DelegateCommand _addUserCommand;
        private DelegateCommand<UserRegistrationData> _editUserCommand;
        private DelegateCommand<UserRegistrationData> _deleteUserCommand;
        private DelegateCommand _navigateNextCommand;

        public ObservableCollection<UserRegistrationData> Users => Parameter?.Users;

        public DelegateCommand AddUserCommand => _addUserCommand ?? (_addUserCommand = new DelegateCommand(() =>
            ShowUserDialog(new UserDialogViewModel { User = new UserRegistrationData() }, null)));

        /// <summary>
        /// The dialog edits a mapped copy, so the listed item stays unchanged until the dialog
        /// saves.
        /// </summary>
        public DelegateCommand<UserRegistrationData> EditUserCommand => _editUserCommand ?? (_editUserCommand = new DelegateCommand<UserRegistrationData>(item =>
            ShowUserDialog(_mapper.Map<UserDialogViewModel>(item), item)));

        /// <summary>
        /// Removes the row's item at once, with no dialog.
        /// </summary>
        public DelegateCommand<UserRegistrationData> DeleteUserCommand => _deleteUserCommand ?? (_deleteUserCommand = new DelegateCommand<UserRegistrationData>(item => Users.Remove(item)));

        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(async () =>
            await _navigationService.NavigateAsync<CertificatePage, RegistrationAndSetupData>(Parameter)));

        public UsersPageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
            GoBackOnEscKey = true;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Users is computed from Parameter, so the view must be told again once
            // base.Initialize has set it.
            RaisePropertyChanged(nameof(Users));
        }

        /// <summary>
        /// The dialog checks the user against the administrator and the other users; the user it
        /// gives back is added, or replaces the one edited. Cancelled, it gives back nothing.
        /// </summary>
        private void ShowUserDialog(UserDialogViewModel dialog, UserRegistrationData editedUser)
        {
            // The edited user is left out so it is not flagged as a duplicate of itself. For
            // example, editing B in [A, B, C] checks against [Administrator, A, C].
            dialog.UsersList = Users.Where(x => x != editedUser).Prepend(Parameter.Administrator).ToList();
            _dialogService.ShowDialog(nameof(UserDialog), new DialogParameters { { NavigationExtensions.ParameterKey, dialog } }, result =>
            {
                // A cancelled dialog returns no parameter, so the list stays as it was.
                if (!result.Parameters.TryGetValue(NavigationExtensions.ParameterKey, out UserDialogViewModel saved))
                    return;
                var user = _mapper.Map<UserRegistrationData>(saved);
                // An edit replaces the entry at the old index, so the user keeps its place in the
                // list.
                if (editedUser == null)
                    Users.Add(user);
                else
                    Users[Users.IndexOf(editedUser)] = user;
            });
        }
    }
}
