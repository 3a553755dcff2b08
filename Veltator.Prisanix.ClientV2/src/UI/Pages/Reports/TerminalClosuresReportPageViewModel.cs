/*
 * Lists the server's terminal closures for the report's interval, one page at a time. When a row
 * is printed or tapped, it prints that closure's slip again. GetPrintableItemInternal reads the
 * closure summary and builds the slip. When the company's closure report type is the one with
 * inventory, it prints that slip at once and returns the inventory slip as the printable instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The server's terminal closures over Parameter.DateInterval; "Ispis" (or a tap on the row)
    /// prints the closure's slip again, followed by its material report where the company's
    /// closure report type asks for it.
    /// </summary>
    public class TerminalClosuresReportPageViewModel : ViewModelReportBase<TerminalClosure>
    {
        public TerminalClosuresReportPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// Tapping a row runs the same command as the print button.
        /// </summary>
        public DelegateCommand<object> ItemSelectionCommand => PrintItemCommand;

        protected override async Task<IPrintable> GetPrintableItemInternal(TerminalClosure item)
        {
            var summary = _mapper.Map<TerminalClosureSummary>(await _posClient.GetTerminalClosureSummaryAsync(item.ID, item.ClosureTime));
            // Both slips use the ClosureTime converted with ToCroatianTime; .Value requires the
            // closure to have a time.
            var closureTime = item.ClosureTime.Value.ToCroatianTime();
            var printable = new PosPrintable(new TerminalClosurePos(_applicationManager.PrinterSettings, summary, closureTime, _settings.Company, _settings.Location), PrintPreviewOperation.Print, Parameter.DisplayName, Parameter.LoadingDialogDocumentTitle);
            // With no company settings the comparison is with null, and only the closure slip is
            // returned.
            if (_settings.CompanySettings?.TerminalClosuresReportTypeID != TerminalClosureDialogViewModel.ClosureWithInventoryReportID)
                return printable;
            // The closure slip goes out here with false as the second argument; the inventory slip
            // returned below is printed after it by the caller of this method.
            await PrintOrPreview(printable, false);
            var inventory = _mapper.Map<List<InventoryItem>>(await _posClient.GetTerminalClosureInventoryInfoAsync(item.ID.Value));
            return new PosPrintable(new TerminalClosureInventoryInfoPos(_applicationManager.PrinterSettings, inventory, closureTime, _settings.Company, _settings.Location), PrintPreviewOperation.Print, Parameter.DisplayName, Parameter.LoadingDialogDocumentTitle);
        }

        protected override async Task<List<TerminalClosure>> LoadListDataInternal(int? page)
        {
            // The interval's dates are marked UTC without shifting their clock value.
            var start = DateTime.SpecifyKind(Parameter.DateInterval.StartDate.Value, DateTimeKind.Utc);
            var end = DateTime.SpecifyKind(Parameter.DateInterval.EndDate.Value, DateTimeKind.Utc);
            // A null page means page 1, and PageSize sets how many rows one call returns.
            var items = await _posClient.GetTerminalClosuresListPagedAsync(start, end, page ?? 1, PageSize);
            // TotalItems is the server's total across all pages, not the count of this page.
            TotalItems = items.Total.Value;
            return _mapper.Map<List<TerminalClosure>>(items.Data);
        }
    }
}
