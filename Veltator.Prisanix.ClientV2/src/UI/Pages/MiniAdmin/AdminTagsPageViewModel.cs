/*
 * Manages tags on an admin page: new and edit actions open the tag dialog, then reload the list.
 * The list query returns tags that are not deleted.
 */
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin;

public class AdminTagsPageViewModel : ViewModelAdminBase<Tag>
{
    internal Prism.Services.Dialogs.IDialogService _dialogCommonService;

    public AdminTagsPageViewModel(INavigationService navigationService)
        : base(navigationService)
    {
    }

    protected async override System.Threading.Tasks.Task NewItemInternal()
    {
        var retval = await _dialogCommonService.ShowDialogAsync<AdminTagDialog,Tag>(this, new Tag(), true, 450);
        // A null result means the dialog gave back no tag, so the list is not reloaded.
        if (retval == null)
            return;

        await LoadListData();
    }

    protected async override Task EditItemInternal(Tag item)
    {
        await _dialogCommonService.ShowDialogAsync<AdminTagDialog, Tag>(this, item, true, 450);

        // Unlike creation, the dialog result is ignored and the list always reloads.
        await LoadListData();
    }

    protected override async Task<System.Collections.Generic.List<Tag>> LoadListDataInternal()
    {
        var data = await _databaseConfig.AsyncConnection.Table<Tag>().
                Where(x => !x.IsDeleted).
                OrderBy(x => x.Name).
                ToListAsync();
        // Counts only non-deleted rows, e.g. five tags with two deleted gives 3.
        TotalItems = data.Count;

        return data;
    }
}
