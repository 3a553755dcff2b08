using System.Collections.Generic;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup
{
    /// <summary>
    /// Adds or edits one user of the registration. It is opened on a UserDialogViewModel holding
    /// the User and the UsersList it must not repeat, and gives back itself once the user is valid.
    /// </summary>
    public class UserDialogViewModel : DialogViewModelBase<UserDialogViewModel, UserDialogViewModelValidator>
    {
        private UserRegistrationData _user;
        private DelegateCommand _saveCommand;
        private DelegateCommand _cancelCommand;

        public UserRegistrationData User
        {
            get => _user;
            set { _user = value; OnPropertyChanged(); }
        }

        public List<UserRegistrationData> UsersList { get; set; } = new List<UserRegistrationData>();

        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(async () =>
        {
            if (await Validate())
                CloseDialog(this);
        }));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelDialog));

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            User = Parameter.User;
            UsersList = Parameter.UsersList;
            SubmitOnEnterKey = true;
            CancelOnEscKey = true;
            SubmitDelegateCommand = SaveCommand;
        }
    }
}
