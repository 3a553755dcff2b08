using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The item and price list: the local items of this location (View_Items, with their taxes) by
    /// name, all at once; the print is InventoryPos.
    /// </summary>
    public class InventoryReportPageViewModel : ViewModelReportBase<ItemModel>
    {
        public InventoryReportPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        protected override async Task<IPrintable> GetPrintableItemInternal(ItemModel item)
        {
            // InventoryPos shortens long names in the rows it is given, so it gets its own copy.
            var posReport = new InventoryPos(_applicationManager.PrinterSettings, await Items(), _settings.Company, _settings.Location);
            return new PosPrintable(posReport, PrintPreviewOperation.Print, Parameter.DisplayName, Parameter.LoadingDialogDocumentTitle);
        }

        protected override async Task<List<ItemModel>> LoadListDataInternal(int? page)
        {
            var items = await Items();
            TotalItems = items.Count;
            return items;
        }

        private async Task<List<ItemModel>> Items()
        {
            var items = await _databaseConfig.AsyncConnection.QueryAsync<ItemModel>("select * from View_Items where LocationID is null or LocationID = ?", _settings.Location?.ID);
            return items.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }
    }
}
