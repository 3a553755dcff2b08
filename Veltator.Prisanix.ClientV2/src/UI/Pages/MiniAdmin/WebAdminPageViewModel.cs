/*
 * Backs a page that builds an admin web address from configuration and the company permalink and
 * opens it in the device browser through a command. The address is set once in the constructor but
 * stays a settable, change-notifying property, and the command reads its current value each time
 * it runs.
 */
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public class WebAdminPageViewModel : ViewModelAdminBase<object>
    {
        private readonly IAppConfiguration _configuration;
        private DelegateCommand _goToWebAdminPageCommand;
        private string _adminUrl;
        /// <summary>
        /// Created on first access; it can execute only while its own IsActive flag is false.
        /// </summary>
        public DelegateCommand GoToWebAdminPageCommand => _goToWebAdminPageCommand ??
                                                          (_goToWebAdminPageCommand = new DelegateCommand(ExecuteGoToWebAdminPage, () => !GoToWebAdminPageCommand.IsActive));

        public string AdminUrl
        {
            get => _adminUrl;
            set
            {
                // Ordinal comparison skips the change notification when the value is unchanged.
                if (string.Equals(_adminUrl, value, StringComparison.Ordinal)) return;
                _adminUrl = value;
                OnPropertyChanged();
            }
        }
        public WebAdminPageViewModel(INavigationService navigationService, IAppConfiguration configuration) : base(navigationService)
        {
            _configuration = configuration;

            // Joins the configured base URL and the inherited company permalink with a single
            // slash.
            AdminUrl = $"{_configuration.AdminLoginBaseUrl}/{_settings.Company.Permalink}";
        }

        private async void ExecuteGoToWebAdminPage()
        {
            // The Uri constructor throws if AdminUrl is not a valid absolute URI.
            await Browser.OpenAsync(new Uri(AdminUrl));
        }

        protected override async Task<List<object>> LoadListDataInternal()
        {
            // The page shows no list items.
            return new List<object>();
        }
    }
}
