/*
 * Loads inventory status rows from the POS client and maps them to InventoryStatus records, either
 * one page at a time or all at once. For printing, it fetches the full unpaged list, builds an
 * InventoryStatusPos report with the printer, company and location settings, and wraps it in a
 * PosPrintable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Extensions;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class InventoryStatusReportPage
    {
    }

	public class InventoryStatusReportPageViewModel : ViewModelReportBase<InventoryStatus>
	{
		public InventoryStatusReportPageViewModel(INavigationService navigationService)
            : base(navigationService)
		{
		}

		protected override async Task<IPrintable> GetPrintableItemInternal(InventoryStatus item)
		{
			// Printing always uses the full unpaged list, whatever page the view shows.
			ICollection<InventoryStatusInfoData> data = await _posClient.GetInventoryStatusAsync();
			var listData = _mapper.Map<List<InventoryStatus>>(data);
			var posReport = new InventoryStatusPos(_applicationManager.PrinterSettings, listData, _settings.Company, _settings.Location);
			// Print when CanPrint, else None.
			return new PosPrintable(posReport, CanPrint ? PrintPreviewOperation.Print : PrintPreviewOperation.None, Parameter.DisplayName, Parameter.LoadingDialogDocumentTitle);
		}

        protected override async Task<List<InventoryStatus>> LoadListDataInternal(int? page)
        {
			// A null page loads every row without paging.
			if (page != null)
            {
                PaginationResultWrapperOfInventoryStatusInfoData items = await _posClient.GetInventoryStatusPagedAsync((int)page, PageSize);
				// Takes the server's overall total, not this page's row count.
				TotalItems = items.Total.Value;
                return _mapper.Map<List<InventoryStatus>>(items.Data);
            }
			ICollection<InventoryStatusInfoData> items2 = await _posClient.GetInventoryStatusAsync();
			// Unpaged, the total is simply the number of rows returned.
			TotalItems = items2.Count;
			return _mapper.Map<List<InventoryStatus>>(items2);
		}
	}
}
