/*
 * Lists the company's non-archived locations, ordered by code and then by name. Each location is
 * paired with the company from settings so LocationsDialog can show the receipt texts. Only
 * editing is overridden: a row opens the dialog and the list reloads when it closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The company's locations with the header and footer texts of their receipts; a row opens
    /// LocationsDialog.
    /// </summary>
    public class LocationsPageViewModel : ViewModelAdminBase<LocationCompanyModel>
    {
        private readonly IDialogService _dialogCommonService;

        public LocationsPageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogCommonService = dialogService;
        }

        protected override async Task EditItemInternal(LocationCompanyModel item)
        {
            // The list reloads after the dialog whatever it returns.
            await _dialogCommonService.ShowDialogAsync<LocationsDialog, LocationCompanyModel>(this, item, cancelable: true, 450);
            await LoadListData();
        }

        protected override async Task<List<LocationCompanyModel>> LoadListDataInternal()
        {
            // Archived locations are filtered in the query, so TotalItems does not count them.
            var locations = await _databaseConfig.AsyncConnection.Table<Location>().Where(x => !x.Archived).ToListAsync();
            TotalItems = locations.Count;
            // Every row gets the same _settings.Company object as read at load time.
            return locations.OrderBy(x => x.Code).ThenBy(x => x.Name).Select(x => new LocationCompanyModel { Location = x, Company = _settings.Company }).ToList();
        }
    }
}
