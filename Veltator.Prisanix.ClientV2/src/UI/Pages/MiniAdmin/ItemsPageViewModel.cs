/*
 * Lists the items from the local View_Items view with their type, category and price, sorted by
 * name. It opens ItemDialog to add or edit one and reloads the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The local items with their type, category and price, by name; new and edit open ItemDialog.
    /// </summary>
    public class ItemsPageViewModel : ViewModelAdminBase<ItemModel>
    {
        private readonly IDialogService _dialogService;

        public ItemsPageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
        }

        protected override async Task NewItemInternal()
        {
            // The dialog works on an ItemEditModel and starts empty here; a null result skips the
            // reload.
            if (await _dialogService.ShowDialogAsync<ItemDialog, ItemEditModel>(this, new ItemEditModel(), true, 600) != null)
                await LoadListData();
        }

        protected override async Task EditItemInternal(ItemModel item)
        {
            // The row's item is wrapped in an ItemEditModel, and the list reloads whatever the
            // dialog returns.
            await _dialogService.ShowDialogAsync<ItemDialog, ItemEditModel>(this, new ItemEditModel { Item = item }, true, 600);
            await LoadListData();
        }

        protected override async Task<List<ItemModel>> LoadListDataInternal()
        {
            // Sorting happens in memory with the current culture, ignoring case, so names with
            // letters like "č" sort by the culture's rules rather than by SQLite's default byte
            // order.
            var data = (await _databaseConfig.AsyncConnection.QueryAsync<ItemModel>("select * from View_Items")).OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            TotalItems = data.Count;
            return data;
        }
    }
}
