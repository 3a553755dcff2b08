/*
 * Runs the admin menu page. On initialization it builds a fixed list of admin pages, selects the
 * first one and immediately navigates to it. Later selections reach the same navigation routine
 * through NavigateCommand. Both navigation routines use their command's IsActive flag to ignore
 * repeated triggers while one is still running. Destroy empties and detaches the list when the
 * page is torn down.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Commands;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Helpers;
using CloneExtensions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Acr.UserDialogs;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public class AdminMainPageViewModel : ViewModelBase, IDestructible
    {
        #region Commands

        private DelegateCommand _goBackCommand;
        /// <summary>
        /// The can-execute check reads this same property, so it is false while ExecuteGoBack has
        /// IsActive set, which disables the command in bound controls.
        /// </summary>
        public DelegateCommand GoBackCommand =>
            _goBackCommand ?? (_goBackCommand = new DelegateCommand(ExecuteGoBack, () => !GoBackCommand.IsActive));

        private DelegateCommand _navigateCommand;
        public DelegateCommand NavigateCommand =>
            _navigateCommand ?? (_navigateCommand = new DelegateCommand(ExecuteNavigate, () => !NavigateCommand.IsActive));

        #endregion Commands

        #region Page list

        /// <summary>
        /// Starts as an empty collection so initAdminPageList can add to it straight away; Destroy
        /// sets it to null.
        /// </summary>
        private ObservableCollection<AdminPage> _AdminPageList = new ObservableCollection<AdminPage>();

        public ObservableCollection<AdminPage> AdminPageList
        {
            get { return _AdminPageList; }
            private set
            {
                if (Equals(AdminPageList, value))
                    return;

                _AdminPageList = value;
                OnPropertyChanged(nameof(AdminPageList));
            }
        }

        private AdminPage _selectedAdminPage;
        public AdminPage SelectedAdminPage
        {
            get { return _selectedAdminPage; }
            set
            {
                if (Equals(_selectedAdminPage, value))
                    return;

                _selectedAdminPage = value;
                OnPropertyChanged(nameof(SelectedAdminPage));
            }
        }

        /// <summary>
        /// One-shot flag: when it is true, the next ExecuteNavigate call does nothing except reset
        /// it.
        /// </summary>
        private bool _cancelAdminPageSelection = false;

        #endregion Page list

        public AdminMainPageViewModel(INavigationService navigationService) : base(navigationService) { }

        /// <summary>
        /// Runs synchronously despite being async. It appends to the existing list, so calling it
        /// twice would duplicate every entry. It returns the first entry added.
        /// </summary>
        private async Task<AdminPage> initAdminPageList()
        {
            AdminPageList.Add(new AdminPage() { DisplayName = "Artikli", ViewName = "ItemsPage", EmptyListMessage = "Nema definiranih artikala" });
            AdminPageList.Add(new AdminPage() { DisplayName = "Kategorije", ViewName = "CategoryPage", EmptyListMessage = "Nema definiranih kategorija" });
            AdminPageList.Add(new AdminPage() { DisplayName = "Jedinice mjere", ViewName = "UnitOfMeasurePage", EmptyListMessage = "Nema definiranih jedinica mjere" });
            AdminPageList.Add(new AdminPage() { DisplayName = "Korisnici", ViewName = "AdminUsersPage", EmptyListMessage = "Nema definiranih korisnika" });
            AdminPageList.Add(new AdminPage() { DisplayName = "Oznake računa", ViewName = "AdminTagsPage", EmptyListMessage = "Nema definiranih oznaka" });
            AdminPageList.Add(new AdminPage() { DisplayName = "Tekst na vrhu/dnu računa", ViewName = "LocationsPage", EmptyListMessage = "Nema definiranih lokacija" });
            // The certificate page is listed only when the inherited settings mark the company as
            // not a demo, so the list has one entry fewer in demo mode.
            if (!_settings.Company.IsDemo)
            {
                AdminPageList.Add(new AdminPage() { DisplayName = "FINA certifikati", ViewName = "AdminCertificatePage", EmptyListMessage = "Nema učitanih certifikata" });
            }
            AdminPageList.Add(new AdminPage() { DisplayName = "Dodatne postavke", ViewName = "AdminCompanySettingsPage", EmptyListMessage = "Nema definiranih postavki" });
            // These last two entries set no EmptyListMessage, unlike the others.
            AdminPageList.Add(new AdminPage() { DisplayName = "Pretplate", ViewName = "CompanySubscriptionsPage" });

            AdminPageList.Add(new AdminPage() { DisplayName = "Web administracija", ViewName = "WebAdminPage" });

            return AdminPageList.First();
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            SelectedAdminPage = await initAdminPageList();
            // The setter above already raised OnPropertyChanged when the value changed from null;
            // this raises the notification a second time through the base class.
            RaisePropertyChanged(nameof(SelectedAdminPage));

            // Opens the first admin page straight away, without waiting for the user to pick one.
            ExecuteNavigate();

            if (Device.RuntimePlatform == "UWP")
            {
                // Iz nekog razloga na izbor prve admin stranice na UWP-u se ne obavi navigacija.
                await Task.Delay(100);
                ExecuteNavigate();
            }
        }

        private async void ExecuteNavigate()
        {
            // Skips the call while a navigation is running, when nothing is selected, or while the
            // application manager reports an open dialog.
            if (NavigateCommand.IsActive || SelectedAdminPage == null || _applicationManager.IsDialogShown)
                return;

            NavigateCommand.IsActive = true;
            NavigateCommand.RaiseCanExecuteChanged();

            try
            {
                if (_cancelAdminPageSelection)
                {
                    _cancelAdminPageSelection = false;
                    return;
                }

                // Online-only pages are blocked while the network status is Offline: an alert is
                // shown and the selection stays as it is.
                if (SelectedAdminPage.IsOnlineOnly && _applicationManager.NetworkStatus == NetworkStatus.Offline)
                {
                    await UserDialogs.Instance.AlertAsync("Ova stranica dostupna je samo uz vezu na internet.", SelectedAdminPage.DisplayName, "U redu");
                    return;
                }

                // The target page receives a clone of the selected entry rather than the instance
                // held in AdminPageList.
                var targetAdminPage = SelectedAdminPage.GetClone();

                await _navigationService.NavigateAsync(SelectedAdminPage.ViewName, targetAdminPage, false);
            }
            finally
            {
                // Runs on every exit path, including the early returns and exceptions, so the
                // command is enabled again afterwards.
                NavigateCommand.IsActive = false;
                NavigateCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteGoBack()
        {
            if (GoBackCommand.IsActive)
                return;

            GoBackCommand.IsActive = true;
            GoBackCommand.RaiseCanExecuteChanged();

            try
            {
                // Goes to the root of the navigation stack, not just back one page, so it leaves
                // every admin subpage at once.
                await _navigationService.GoBackToRootAsync();
            }
            finally
            {
                GoBackCommand.IsActive = false;
                GoBackCommand.RaiseCanExecuteChanged();
            }
        }

        public void Destroy()
        {
            SelectedAdminPage = null;
            AdminPageList?.Clear();
            // Because the setter compares values first, assigning null here still raises a change
            // notification, since the list was not null before.
            AdminPageList = null;
        }
    }
}
