/*
 * Lists the local units of measure that are not archived, sorted by name in the query. It opens
 * UnitOfMeasureDialog to add or edit one. A new unit reloads the list only when the dialog returns
 * a result; an edit reloads once the dialog closes, whatever it returns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The local units of measure that are not archived, by name; new and edit open
    /// UnitOfMeasureDialog.
    /// </summary>
    public class UnitOfMeasurePageViewModel : ViewModelAdminBase<UnitOfMeasure>
    {
        private readonly IDialogService _dialogService;

        public UnitOfMeasurePageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
        }

        protected override async Task NewItemInternal()
        {
            // The dialog starts from an empty UnitOfMeasure, and a null result skips the reload.
            if (await _dialogService.ShowDialogAsync<UnitOfMeasureDialog, UnitOfMeasure>(this, new UnitOfMeasure(), true, 450) != null)
                await LoadListData();
        }

        protected override async Task EditItemInternal(UnitOfMeasure item)
        {
            await _dialogService.ShowDialogAsync<UnitOfMeasureDialog, UnitOfMeasure>(this, item, true, 450);
            await LoadListData();
        }

        protected override async Task<List<UnitOfMeasure>> LoadListDataInternal()
        {
            // Filtering and ordering run in SQLite, so names follow the database's comparison
            // rather than the culture's.
            var data = await _databaseConfig.AsyncConnection.Table<UnitOfMeasure>().Where(x => !x.Archived).OrderBy(x => x.Name).ToListAsync();
            TotalItems = data.Count;
            return data;
        }
    }
}
