/*
 * Backs an admin list of users with their locations: rows from a database view are folded into one
 * model per user, and AdminUserDialog creates or edits a user. Both dialog paths end in
 * LoadListData so the list picks up changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Acr.UserDialogs;

using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;
using CloneExtensions;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public partial class AdminUsersPage : ContentPage
    {
    }

    public class AdminUsersPageViewModel : ViewModelAdminBase<UserWithLocationsModel>
    {
        /// <summary>
        /// Shows AdminUserDialog for both new and edited users.
        /// </summary>
        internal IDialogService _dialogCommonService;

        public AdminUsersPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        protected override async Task NewItemInternal()
        {
            // Opens the dialog on a blank model. A null result leaves the list as it is.
            var retval = await _dialogCommonService.ShowDialogAsync<AdminUserDialog, UserWithLocationsModel>(this, new UserWithLocationsModel(), cancelable: true, widthRequest: 450);
            if (retval == null) return;
            await LoadListData();
        }

        protected override async Task EditItemInternal(UserWithLocationsModel item)
        {
            var retval = await _dialogCommonService.ShowDialogAsync<AdminUserDialog, UserWithLocationsModel>(this, item, cancelable: true, widthRequest: 450);

            // Reloads whatever the dialog returns.
            await LoadListData();
        }

        protected override async Task<List<UserWithLocationsModel>> LoadListDataInternal()
        {
            // Several rows can share a user ID, one per location, and they are merged below.
            var viewData = await _databaseConfig.AsyncConnection.QueryAsync<ViewUsersLocationsModel>("Select * From View_UsersLocations");

            // Sorting by Name first keeps users in name order, because GroupBy emits groups in
            // first-seen order. For example, rows (ID 5, L1) and (ID 5, L2) become one model whose
            // User is a clone of the first ID 5 row, with both locations sorted by Code then Name.
            var data = viewData
                .OrderBy(x => x.Name)
                .GroupBy(x => x.ID, (key, group) => new
                {
                    User = ((User)viewData.First(x => x.ID == key)).GetClone(),
                    Locations = group
                        .Select(x => new UserLocationSelectionModel
                        {
                            ID = x.LocationID,
                            Name = x.LocationName,
                            Code = x.LocationCode
                        })
                    .OrderBy(x => x.Code)
                    .ThenBy(x => x.Name)
                    .ToList()
                })
                .Select(x => new UserWithLocationsModel
                {
                    User = x.User,
                    Locations = x.Locations
                })
                .ToList();

            // Counts users, not view rows.
            TotalItems = data.Count;

            return data;
        }
    }
}
