/*
 * Lists the local item categories, filtered by a search text and sorted by name, and opens
 * ItemCategoryDialog to add or edit one. The search command stores the text in SearchedText and
 * reloads; LoadListDataInternal then turns that text into an escaped LIKE pattern and queries the
 * local database. The query joins in each category's location name and tax group name. Both
 * dialogs reload the list afterwards, but a new category does so only when the dialog returns a
 * result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Diacritics.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The local item categories with the name of their tax group and of the location they are
    /// visible on (none: every location), searched by name; new and edit open ItemCategoryDialog.
    /// </summary>
    public class CategoryPageViewModel : ViewModelAdminBase<ItemCategoryInfo>
    {
        internal Prism.Services.Dialogs.IDialogService _dialogCommonService;
        private string _searchedText;
        private DelegateCommand<string> _searchCategoriesCommand;

        public string SearchedText
        {
            get => _searchedText;
            set { _searchedText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Created on first read and reused afterwards, so every binding shares one command
        /// instance.
        /// </summary>
        public DelegateCommand<string> SearchCategoriesCommand => _searchCategoriesCommand ?? (_searchCategoriesCommand = new DelegateCommand<string>(ExecuteSearchCategories));

        public CategoryPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// SearchedText is set before the reload, so LoadListDataInternal builds its pattern from
        /// the new text.
        /// </summary>
        public async void ExecuteSearchCategories(string text)
        {
            SearchedText = text;
            await LoadListData();
        }

        protected override async Task NewItemInternal()
        {
            // The dialog starts from an empty ItemCategoryInfo, and a null result skips the
            // reload.
            if (await _dialogCommonService.ShowDialogAsync<ItemCategoryDialog, ItemCategoryInfo>(this, new ItemCategoryInfo(), true, 450) != null)
                await LoadListData();
        }

        protected override async Task EditItemInternal(ItemCategoryInfo item)
        {
            // Editing reloads whatever the dialog returns, so the row shows what the database now
            // holds.
            await _dialogCommonService.ShowDialogAsync<ItemCategoryDialog, ItemCategoryInfo>(this, item, true, 450);
            await LoadListData();
        }

        protected override async Task<List<ItemCategoryInfo>> LoadListDataInternal()
        {
            // The backslash is escaped first so the escapes added for % and _ are not doubled; for
            // example "  Čaj_1 " becomes "caj_1", then "caj\_1", then "%caj\_1%". A null or blank
            // search gives "%%".
            var pattern = "%" + (SearchedText ?? "").Trim().RemoveDiacritics().ToLower().Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
            // The left join keeps categories without a location, and the subquery takes one tax
            // name per group with limit 1. The where clause comes from SearchHelper.LikeFormatter
            // over c.Name and receives the pattern as its only parameter.
            var data = await _databaseConfig.AsyncConnection.QueryAsync<ItemCategoryInfo>(
                "select c.*, l.Name as LocationName, (select t.Name from Taxes t where t.TaxGroupID = c.TaxGroupID limit 1) as TaxGroupName " +
                $"from ItemCategories c left join Locations l on l.ID = c.LocationID where {SearchHelper.LikeFormatter("c.Name", true)} order by c.Name", pattern);
            // TotalItems counts only the rows that matched the search.
            TotalItems = data.Count;
            return data;
        }
    }
}
