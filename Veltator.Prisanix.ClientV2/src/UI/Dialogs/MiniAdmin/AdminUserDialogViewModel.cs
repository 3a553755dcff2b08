/*
 * Drives a dialog for adding, editing and deleting a user together with the locations that user
 * may work at. On opening, PopulateData reads the dialog parameter, the current settings and the
 * local database to build a location check list and a list of the other users. Check-box commands
 * then change Parameter.User and that list, and each command uses its own IsActive flag as a busy
 * marker. A user editing their own record cannot deactivate themself, drop their admin rights or
 * remove the current location. Saving or deleting calls the server first and, only on success,
 * mirrors the result into the local tables inside one transaction before the dialog closes.
 */
using Acr.UserDialogs;
using CloneExtensions;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.Common.Enums;
using Xamarin.Forms.Internals;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class AdminUserDialogViewModel : AdminDialogViewModelBase<UserWithLocationsModel, AdminUserDialogViewModelValidator>
    {
        #region Enums

        /// <summary>
        /// Integer codes published on PerformFocusEvent after a check-box toggle: UserName is 0,
        /// IsActive 1 and IsAdmin 2. Location toggles publish the location ID on the same event
        /// instead.
        /// </summary>
        public enum CheckBoxFocus
        {
            UserName = default,
            IsActive,
            IsAdmin
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds one entry per row of the local Location table, each with its selected state and
        /// whether it may be changed. PopulateItem copies this list into the saved item.
        /// </summary>
        private ObservableCollection<UserLocationSelectionModel> _selectedLocations = new ObservableCollection<UserLocationSelectionModel>();
        /// <summary>
        /// Filled by PopulateData with every local user except the one being edited.
        /// </summary>
        private List<User> _databaseUsers = new List<User>();
        private string _companyOIB;
        private string _newPassword;
        private string _newPasswordRepeat;
        private int _locationsHeight;
        private bool _isAdmin;

        private DelegateCommand _isActiveCheckedCommand;
        private DelegateCommand _toggleIsActiveCheckedCommand;

        private DelegateCommand _isAdminCheckedCommand;
        private DelegateCommand _toggleIsAdminCheckedCommand;

        private DelegateCommand<UserLocationSelectionModel> _toggleLocationCheckedCommand;
        private bool _isEditingSelf;

        /// <summary>
        /// Set while a self-edit alert from ExecuteIsActiveChecked or ExecuteIsAdminChecked is
        /// open. Both methods return at once while it is true.
        /// </summary>
        private bool _isEditingSelfWarning;

        #endregion

        #region Properties

        public ObservableCollection<UserLocationSelectionModel> SelectedLocations
        {
            get => _selectedLocations;
            set
            {
                if (Equals(SelectedLocations, value)) return;

                _selectedLocations = value;

                // Raising the command name next to the collection makes bindings re-read the
                // command when the list object is replaced.
                OnPropertyChanged(nameof(ToggleLocationCheckedCommand));
                OnPropertyChanged(nameof(SelectedLocations));
            }
        }

        public List<User> DatabaseUsers
        {
            get => _databaseUsers;
            set
            {
                if (Equals(DatabaseUsers, value)) return;

                _databaseUsers = value;
                OnPropertyChanged(nameof(DatabaseUsers));
            }
        }

        public string CompanyOIB
        {
            get => _companyOIB;
            set
            {
                if (string.Equals(_companyOIB, value, StringComparison.Ordinal)) return;

                _companyOIB = value;
                OnPropertyChanged(nameof(CompanyOIB));
            }
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                if (string.Equals(_newPassword, value, StringComparison.Ordinal)) return;

                _newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
            }
        }

        public string NewPasswordRepeat
        {
            get => _newPasswordRepeat;
            set
            {
                if (string.Equals(_newPasswordRepeat, value, StringComparison.Ordinal)) return;

                _newPasswordRepeat = value;
                OnPropertyChanged(nameof(NewPasswordRepeat));
            }
        }

        /// <summary>
        /// Height of the location list, set by PopulateData to 40 per listed location.
        /// </summary>
        public int LocationsHeight
        {
            get => _locationsHeight;
            set
            {
                if (_locationsHeight == value) return;

                _locationsHeight = value;
                OnPropertyChanged(nameof(LocationsHeight));
            }
        }



        public bool IsAdmin
        {
            get => _isAdmin;
            set
            {
                if (_isAdmin == value) return;

                _isAdmin = value;
                OnPropertyChanged(nameof(IsAdmin));
            }
        }



        public bool IsEditingSelf
        {
            get => _isEditingSelf;
            set
            {
                if (_isEditingSelf == value) return;

                _isEditingSelf = value;
                // The two toggle commands are raised as well, so bindings re-read them after the
                // self-edit state changes.
                OnPropertyChanged(nameof(ToggleIsActiveCheckedCommand));
                OnPropertyChanged(nameof(ToggleIsAdminCheckedCommand));
                OnPropertyChanged(nameof(IsEditingSelf));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created lazily on first read. It can execute only while it is not already running,
        /// because IsActive serves as its busy flag.
        /// </summary>
        public DelegateCommand IsActiveCheckedCommand => _isActiveCheckedCommand ??
            (_isActiveCheckedCommand = new DelegateCommand(ExecuteIsActiveChecked, () => !IsActiveCheckedCommand.IsActive));

        public DelegateCommand ToggleIsActiveCheckedCommand => _toggleIsActiveCheckedCommand ??
            (_toggleIsActiveCheckedCommand = new DelegateCommand(ExecuteToggleIsActiveChecked, () =>
            {
                // The alert is shown from the can-execute check itself, so it appears whenever
                // that check runs while IsEditingSelf is true. The command then reports that it
                // cannot execute.
                if (IsEditingSelf) UserDialogs.Instance.Alert("Ne možete samome sebi onemogućiti rad.");
                return !ToggleIsActiveCheckedCommand.IsActive && !IsEditingSelf;
            }));

        public DelegateCommand IsAdminCheckedCommand => _isAdminCheckedCommand ??
            (_isAdminCheckedCommand = new DelegateCommand(ExecuteIsAdminChecked, () => !IsAdminCheckedCommand.IsActive));

        public DelegateCommand ToggleIsAdminCheckedCommand => _toggleIsAdminCheckedCommand ??
            (_toggleIsAdminCheckedCommand = new DelegateCommand(ExecuteToggleIsAdminChecked, () =>
            {
                // Same pattern as the active toggle: the alert comes from the check, and the
                // command stays disabled for the user's own record.
                if (IsEditingSelf) UserDialogs.Instance.Alert("Ne možete samome sebi ukloniti status administratora.");
                return !ToggleIsAdminCheckedCommand.IsActive && !IsEditingSelf;
            }));

        public DelegateCommand<UserLocationSelectionModel> ToggleLocationCheckedCommand => _toggleLocationCheckedCommand ??
            (_toggleLocationCheckedCommand = new DelegateCommand<UserLocationSelectionModel>(ExecuteToggleLocationChecked, (itemSelectionModel) =>
            {
                // IsSelectionEnabled is false only for the current settings location during a
                // self-edit, so only that entry alerts and refuses. The argument must be non-null
                // here.
                if (!itemSelectionModel.IsSelectionEnabled) UserDialogs.Instance.Alert("Ne možete samome sebi ukloniti pravo rada na trenutnoj lokaciji.");
                return !ToggleLocationCheckedCommand.IsActive && itemSelectionModel.IsSelectionEnabled;
            }));
        #endregion

        public AdminUserDialogViewModel()
        {
            // Allows the dialog to close and enables submit by Enter or End. Submit saves the
            // current Parameter through ExecuteSaveItem.
            IsCloseDialogAllowed = true;
            SubmitOnEndKey = true;
            SubmitOnEnterKey = true;
            SubmitDelegateCommand = new DelegateCommand(async () => await ExecuteSaveItem(Parameter));
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Not awaited. On the normal path PopulateData reaches no await, so it completes
            // before OnDialogOpened returns.
            PopulateData();
        }

        private async void PopulateData()
        {
            // The title depends on whether the user already has a name. IsEdit needs a positive
            // ID, so ID 0 opens the dialog in add mode.
            DialogTitle = string.IsNullOrEmpty(Parameter.User.Name) ? "Dodavanje novog korisnika" : "Uređivanje korisnika";
            IsEdit = Parameter.User.ID > 0;
            // IsAdmin is read from InitialParameter, while the admin toggles change
            // Parameter.User.IsAdmin. No later code sets this property.
            IsAdmin = InitialParameter.User.IsAdmin;
            // Compares against the logged-on user in settings. A match turns on the self-edit
            // limits in the commands and in IsSelectionEnabled below.
            IsEditingSelf = Parameter.User.ID == _settings.User.ID;
            CompanyOIB = _settings.Company.OIB;

            // If any assigned location's name contains "???", editing is refused: the alert is
            // awaited, the dialog closes and nothing else is populated.
            if (Parameter.Locations.Any(x => x.Name.Contains("???")))
            {
                await UserDialogs.Instance.AlertAsync("Korisniku je definirano pravo rada na lokaciji koja nije vidljiva ili više ne postoji. Izmjena korisnika nije moguća. Molimo kontaktirajte korisničku podršku.", "Upozorenje", "U redu");
                CloseDialog();

                return;
            }

            // Clears the username and new password for a non-admin user. SaveItemInternal then
            // sends "$pos-only$" for both.
            if (!Parameter.User.IsAdmin)
            {
                Parameter.User.Username = null;
                NewPassword = null;
            }

            // A new user starts with the current settings location assigned, so that entry is
            // checked in the list built below.
            if (!IsEdit) Parameter.Locations.Add(new UserLocationSelectionModel() { ID = _settings.Location.ID });

            // Reads only ID, Code and Name, ordered by Code and then by Name.
            var locations = _databaseConfig.ConnectionWithLock.Table<Location>()
                .Select(x => new { x.ID, x.Code, x.Name })
                .OrderBy(x => x.Code)
                .ThenBy(x => x.Name)
                .ToList();

            // Each location becomes an entry. It is checked when Parameter.Locations holds its ID
            // and is labelled "(Code) Name". It is locked only during a self-edit and only if it
            // is the current location. Example: editing oneself at location 7 locks only the entry
            // for location 7.
            locations.ForEach(x =>
            {
                SelectedLocations.Add(new UserLocationSelectionModel
                {
                    IsSelected = Parameter.Locations.Any(l => l.ID == x.ID),
                    ID = x.ID,
                    Name = $"({x.Code}) {x.Name}",
                    IsSelectionEnabled = !IsEditingSelf || x.ID != _settings.Location.ID
                });
            });

            DatabaseUsers = _databaseConfig.ConnectionWithLock.Table<User>().Where(x => x.ID != Parameter.User.ID).ToList();
            // Example: 6 locations give a height of 240.
            LocationsHeight = SelectedLocations.Count * 40;

            // Raised explicitly because the list was filled through Add and not through the
            // setter.
            RaisePropertyChanged(nameof(SelectedLocations));
            RaisePropertyChanged(nameof(LocationsHeight));
        }

        private async void ExecuteIsActiveChecked()
        {
            // Returns at once while the command is already running or while a self-edit alert is
            // open.
            if (IsActiveCheckedCommand.IsActive || _isEditingSelfWarning) return;

            // Marks the command busy and raises CanExecuteChanged to disable it. The finally block
            // clears both, even if the alert throws.
            IsActiveCheckedCommand.IsActive = true;
            IsActiveCheckedCommand.RaiseCanExecuteChanged();

            try
            {
                // For one's own record, the active flag is forced back to true and bindings
                // refresh before the alert. The check box therefore stays checked while the
                // message is open.
                if (IsEditingSelf)
                {
                    _isEditingSelfWarning = true;

                    Parameter.User.IsActive = true;
                    RaisePropertyChanged(nameof(Parameter));

                    await UserDialogs.Instance.AlertAsync("Ne možete samome sebi onemogućiti rad.", okText: "U redu");
                    _isEditingSelfWarning = false;
                }

                // Raised on every path, so the check box reflects Parameter.User.IsActive.
                RaisePropertyChanged(nameof(Parameter));
            }
            finally
            {
                IsActiveCheckedCommand.IsActive = false;
                IsActiveCheckedCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteToggleIsActiveChecked()
        {
            // Has no await, so it runs synchronously. It flips Parameter.User.IsActive, refreshes
            // bindings and publishes CheckBoxFocus.IsActive (1).
            if (ToggleIsActiveCheckedCommand.IsActive) return;

            ToggleIsActiveCheckedCommand.IsActive = true;
            ToggleIsActiveCheckedCommand.RaiseCanExecuteChanged();

            try
            {
                Parameter.User.IsActive = !Parameter.User.IsActive;
                RaisePropertyChanged(nameof(Parameter));

                _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int) CheckBoxFocus.IsActive);
            }
            finally
            {
                ToggleIsActiveCheckedCommand.IsActive = false;
                ToggleIsActiveCheckedCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteIsAdminChecked()
        {
            // Works like ExecuteIsActiveChecked for the admin flag. A self-edit forces IsAdmin
            // back to true and shows an alert, and _isEditingSelfWarning blocks re-entry
            // meanwhile.
            if (IsAdminCheckedCommand.IsActive || _isEditingSelfWarning) return;

            IsAdminCheckedCommand.IsActive = true;
            IsAdminCheckedCommand.RaiseCanExecuteChanged();

            try
            {
                if (IsEditingSelf)
                {
                    _isEditingSelfWarning = true;

                    Parameter.User.IsAdmin = true;
                    RaisePropertyChanged(nameof(Parameter));

                    await UserDialogs.Instance.AlertAsync("Ne možete samome sebi ukloniti status administratora.", okText: "U redu");
                    _isEditingSelfWarning = false;
                }

                RaisePropertyChanged(nameof(Parameter));
            }
            finally
            {
                IsAdminCheckedCommand.IsActive = false;
                IsAdminCheckedCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteToggleIsAdminChecked()
        {
            // Flips Parameter.User.IsAdmin and publishes CheckBoxFocus.IsAdmin (2). The busy flag
            // is cleared in finally.
            if (ToggleIsAdminCheckedCommand.IsActive) return;

            ToggleIsAdminCheckedCommand.IsActive = true;
            ToggleIsAdminCheckedCommand.RaiseCanExecuteChanged();

            try
            {
                Parameter.User.IsAdmin = !Parameter.User.IsAdmin;
                RaisePropertyChanged(nameof(Parameter));

                _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int) CheckBoxFocus.IsAdmin);
            }
            finally
            {
                ToggleIsAdminCheckedCommand.IsActive = false;
                ToggleIsAdminCheckedCommand.RaiseCanExecuteChanged();
            }
        }

        private void ExecuteToggleLocationChecked(UserLocationSelectionModel itemSelectionModel)
        {
            if (ToggleLocationCheckedCommand.IsActive) return;

            ToggleLocationCheckedCommand.IsActive = true;
            ToggleLocationCheckedCommand.RaiseCanExecuteChanged();

            try
            {
                // Single needs exactly one entry with this ID. If there are none or several it
                // throws, and finally still clears the busy flag.
                var item = SelectedLocations.Single(x => x.ID == itemSelectionModel.ID);
                int itemIndex = SelectedLocations.IndexOf(item);

                item.IsSelected = !item.IsSelected;
                // Assigning the same item back at its index makes the ObservableCollection raise a
                // Replace change, so the row re-renders with the new IsSelected.
                SelectedLocations[itemIndex] = item;

                RaisePropertyChanged(nameof(SelectedLocations));

                // Publishes the location ID, not a CheckBoxFocus value, on the same focus event.
                _eventAggregator.GetEvent<PerformFocusEvent>().Publish(item.ID);
            }
            finally
            {
                ToggleLocationCheckedCommand.IsActive = false;
                ToggleLocationCheckedCommand.RaiseCanExecuteChanged();
            }
        }

        #region Save / Delete / ApiCall

        protected override async Task SaveItemInternal(UserWithLocationsModel item)
        {
            try
            {
                // A validation failure ends the save here. Otherwise PopulateItem copies the
                // location list into item before mapping.
                if (!await Validate()) return;
                await PopulateItem(item);

                UserEditData apiUser = _mapper.Map<UserEditData>(item.User);
                apiUser.Locations = _mapper.Map<List<UserLocationEditData>>(item.Locations);
                apiUser.CompanyID = _settings.Company.ID;
                // A missing username, as set for non-admins in PopulateData, is sent as
                // "$pos-only$".
                if (item.User.Username == null) apiUser.Username = "$pos-only$";

                // A blank or whitespace-only password also sends "$pos-only$"; any other value is
                // sent as the new password.
                if (!string.IsNullOrWhiteSpace(NewPassword)) apiUser.Lozinka = NewPassword;
                else apiUser.Lozinka = "$pos-only$";

                List<UserLocationEditData_v2> serverUsersLocations = null;

                ServerResponseData serverResponseData;
                // The save runs inside the loading dialog after a fixed one-second wait. On
                // success, every user's location links are fetched so the local rows can be
                // rebuilt from the server's list.
                using (UserDialogsHelper.DelayedLoadingDialog("Spremanje korisnika..."))
                {
                    await Task.Delay(1000);

                    // A positive ID updates the user and any other ID inserts one. The two
                    // branches differ only in the server method.
                    if (item.User.ID > 0)
                    {
                        serverResponseData = await _posClient.Admin_UpdateUserAsync(apiUser);

                        if (!serverResponseData.Error.Value)
                        {
                            var usersLocations = await _posClient.GetUsersLocationsAsync();
                            serverUsersLocations = usersLocations.ToList();
                        }
                    }
                    else
                    {
                        serverResponseData = await _posClient.Admin_InsertUserAsync(apiUser);

                        if (!serverResponseData.Error.Value)
                        {
                            var usersLocations = await _posClient.GetUsersLocationsAsync();
                            serverUsersLocations = usersLocations.ToList();
                        }
                    }
                }

                // Error is nullable, so a null value throws at .Value and ends in the catch below.
                // A reported error shows the server's message, writes nothing locally and keeps
                // the dialog open.
                if (serverResponseData.Error.Value)
                {
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                    return;
                }


                if (item.User.ID > 0)
                {

                    // One transaction updates the user row under the ID the server returned,
                    // deletes that user's link rows and rebuilds them. If any step throws, the
                    // local tables are left as they were.
                    await _databaseConfig.AsyncConnection.RunInTransactionAsync((connection) =>
                    {
                        User clonedUser =  _mapper.Map<User>(item.User).GetClone();
                        clonedUser.ID = serverResponseData.ID.Value;

                        connection.Update(clonedUser);

                        // The ID comes from the server's integer response and is placed directly
                        // into the SQL text.
                        connection.Execute($"delete from {nameof(UsersLocations)} where {nameof(UsersLocations.UserID)}={clonedUser.ID}");

                        // Stores only the server rows whose UserID matches the saved user.
                        foreach (var username in serverUsersLocations.Where(x => x.UserID == clonedUser.ID))
                        {
                            var usersLocations = _mapper.Map<UsersLocations>(username);
                            connection.Insert(usersLocations);
                        }
                    });

                    // When the edited user is the logged-on one, the settings session is refreshed
                    // with the saved data.
                    if (IsEditingSelf) _settings.LogOnUser(item.User);
                }
                else
                {
                    // A new user has no local rows yet, so the user is inserted under the
                    // server-assigned ID and its link rows are added without a prior delete.
                    await _databaseConfig.AsyncConnection.RunInTransactionAsync((connection) =>
                    {
                        User clonedUser =  _mapper.Map<User>(item.User).GetClone();
                        clonedUser.ID = serverResponseData.ID.Value;

                        connection.Insert(clonedUser);

                        foreach (var username in serverUsersLocations.Where(x => x.UserID == clonedUser.ID))
                        {
                            var usersLocations = _mapper.Map<UsersLocations>(username);
                            connection.Insert(usersLocations);
                        }

                    });
                }

                // Reached only after both the server and the local writes succeed. Any exception
                // instead shows the network alert, logs it and leaves the dialog open.
                CloseDialog();
            }
            catch (Exception ex)
            {
                var smex = new SimpleMessageException("Greška prilikom spremanja korisnika. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                LogHelpers.LogException(smex);
            }
        }

        protected override async Task DeleteItemInternal(UserWithLocationsModel item)
        {
            try
            {
                // The prompt names the user from InitialParameter. Answering no ends the method
                // before any server call.
                if (!await UserDialogs.Instance.ConfirmAsync($"Želite li obrisati korisnika \"{InitialParameter.User.Name}\"?", "Upozorenje", "Da", "Ne")) return;

                ServerResponseData serverResponseData;
                using (UserDialogsHelper.DelayedLoadingDialog("Brisanje korisnika..."))
                {
                    await Task.Delay(1000);
                    serverResponseData = await _posClient.Admin_DeleteUserAsync(item.User.ID);
                }

                // Handled like a save: a reported error shows the message and leaves local data
                // and the dialog untouched.
                if (serverResponseData.Error.Value)
                {
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                    return;
                }

                // After the server confirms, the user row and all of its link rows are removed
                // locally in one transaction.
                await _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
                {
                    User clonedUser =  _mapper.Map<User>(item.User).GetClone();

                    connection.Delete(clonedUser);
                    connection.Execute($@"delete from {nameof(UsersLocations)} where {nameof(UsersLocations.UserID)} = {item.User.ID}");
                });

                CloseDialog();
            }
            catch (Exception ex)
            {
                var smex = new SimpleMessageException("Greška prilikom brisanja korisnika. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                LogHelpers.LogException(smex);
            }
        }

        protected override Task PopulateItem(UserWithLocationsModel item)
        {
            // Empties the list object that item.Locations pointed to, then replaces it with a copy
            // of SelectedLocations. The item then carries every listed location, selected or not.
            item.Locations.Clear();
            item.Locations = SelectedLocations.ToList();
            return Task.CompletedTask;
        }

        #endregion
    }
}
