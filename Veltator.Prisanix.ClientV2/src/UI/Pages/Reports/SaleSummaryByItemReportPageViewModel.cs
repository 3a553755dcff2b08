/*
 * Backs the sale-summary-by-item report page by loading rows for the chosen date interval from the
 * POS client and mapping them into model objects. The list view can load one page or the whole
 * range, and either way it sets TotalItems. Printing fetches the full range again and wraps it in
 * a POS-formatted printable.
 */
using Veltator.Prisanix.ClientV2.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Api;
using Prism.Commands;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
	public class SaleSummaryByItemReportPageViewModel : ViewModelReportBase<SaleSummaryByItems>
	{
		public SaleSummaryByItemReportPageViewModel(INavigationService navigationService) : base(navigationService)
		{
		}
		
		#region AbstractBase Override
		
		/// <summary>
		/// Fetches the whole date range without paging, so the printout covers every row and not
		/// just the page on screen.
		/// </summary>
		protected override async Task<IPrintable> GetPrintableItemInternal(Models.SaleSummaryByItems item)
		{

			// SpecifyKind marks both dates as UTC without shifting their clock values, and both
			// interval dates must already be set.
			var data = await _posClient.GetSaleSummaryByItemsAsync(DateTime.SpecifyKind(Parameter.DateInterval.StartDate.Value, DateTimeKind.Utc), DateTime.SpecifyKind(Parameter.DateInterval.EndDate.Value, DateTimeKind.Utc));
			
			var listData = _mapper.Map<List<SaleSummaryByItems>>(data);

			var posReport = new SaleSummaryByItemPos(_applicationManager.PrinterSettings, listData, Parameter.DateInterval.StartDate.Value, Parameter.DateInterval.EndDate.Value, _settings.Company, _settings.Location);
			// When CanPrint is false, the preview opens with no print action.
			var allowedOperation = CanPrint ? PrintPreviewOperation.Print : PrintPreviewOperation.None;
			return new PosPrintable(posReport, allowedOperation, Parameter.DisplayName, Parameter.LoadingDialogDocumentTitle);
			
		}
		
		protected override async Task<List<SaleSummaryByItems>> LoadListDataInternal(int? page)
		{
			// A null page means the whole interval is loaded in one call.
			if (page.HasValue)
			{
				var items = await _posClient.GetSaleSummaryByItemsPagedAsync(DateTime.SpecifyKind(Parameter.DateInterval.StartDate.Value, DateTimeKind.Utc), DateTime.SpecifyKind(Parameter.DateInterval.EndDate.Value, DateTimeKind.Utc), page.Value, this.PageSize);
				// Takes the server's total across all pages, not this page's row count.
				this.TotalItems = items.Total.Value;
				return _mapper.Map<List<SaleSummaryByItems>>(items.Data);

			}
			else
			{
				var items = await _posClient.GetSaleSummaryByItemsAsync(DateTime.SpecifyKind(Parameter.DateInterval.StartDate.Value, DateTimeKind.Utc), DateTime.SpecifyKind(Parameter.DateInterval.EndDate.Value, DateTimeKind.Utc));
				// Here the full set is returned, so its count is the total.
				this.TotalItems = items.Count;
				return _mapper.Map<List<SaleSummaryByItems>>(items);

			}


		}
		#endregion
	}
}
