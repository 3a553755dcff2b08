/*
 * Builds the reports menu and opens the selected report. Initialize fills ReportList with fixed
 * entries, selects the first and opens it at once. Opening goes through ExecuteNavigate, which
 * blocks re-entry with the command's IsActive flag, refuses server reports while offline, and
 * clones the selected Report so the opened report works on its own copy. Entries with a page
 * navigate to ViewName with the clone as parameter; PDF entries and entries without a page ask for
 * a period and print instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CloneExtensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The reports menu: each entry opens its report page in the detail with a clone of its Report;
    /// an entry without a page asks the period and shows the report's print (the app's POS report
    /// or the server's PDF) in the preview. Server reports need the connection.
    /// </summary>
    public class ReportsMainPageViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private DelegateCommand _goBackCommand;
        private DelegateCommand _navigateCommand;
        private Report _selectedReport;

        public ReportsMainPageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Filled by Initialize; nothing in this class removes entries.
        /// </summary>
        public ObservableCollection<Report> ReportList { get; } = new ObservableCollection<Report>();

        public Report SelectedReport
        {
            get => _selectedReport;
            set { _selectedReport = value; OnPropertyChanged(); }
        }

        public DelegateCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new DelegateCommand(async () => await _navigationService.GoBackToRootAsync()));

        /// <summary>
        /// CanExecute is false while an open is running; ExecuteNavigate toggles IsActive and
        /// raises CanExecuteChanged so a bound control follows the flag.
        /// </summary>
        public DelegateCommand NavigateCommand => _navigateCommand ?? (_navigateCommand = new DelegateCommand(ExecuteNavigate, () => !NavigateCommand.IsActive));

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each dated entry gets its own DateInterval built from the same selection, so the
            // entries do not share one interval object.
            var thisMonth = DateIntervalSelection.ThisMonth;
            ReportList.Add(new Report { DisplayName = "Računi", ViewName = "ServerInvoicesReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, SupportsPrintAll = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema računa...", EmptyListMessage = "Nema računa u odabranom razdoblju" });
            ReportList.Add(new Report { DisplayName = "Ponude", ViewName = "ServerQuotationsReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema ponude...", EmptyListMessage = "Nema ponuda u odabranom razdoblju" });
            // IsLocal entries open even offline; this one has no DateInterval and no time interval
            // support.
            ReportList.Add(new Report { DisplayName = "Lokalne ponude", ViewName = "LocalQuotationsReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsPrintAll = true, IsLocal = true, LoadingDialogDocumentTitle = "Priprema ponude...", EmptyListMessage = "Nema ponuda izdanih na ovoj blagajni" });
            ReportList.Add(new Report { DisplayName = "Prodaja po artiklima", ViewName = "SaleSummaryByItemReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema izvještaja..." });
            // This entry has no ViewName, so opening it asks for a period and prints the sale
            // summary by days in ShowPrintedReport's else branch.
            ReportList.Add(new Report { DisplayName = "Financijski promet po danima", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema izvještaja..." });
            ReportList.Add(new Report { DisplayName = "Rekapitulacija po porezima", ViewName = "RecapitulationByTaxGroupsReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema izvještaja..." });
            ReportList.Add(new Report { DisplayName = "Stanje zaliha", ViewName = "InventoryStatusReportPage", PrintSupport = ReportPrintSupport.Pos, LoadingDialogDocumentTitle = "Priprema izvještaja..." });
            ReportList.Add(new Report { DisplayName = "Lista artikala", ViewName = "InventoryReportPage", PrintSupport = ReportPrintSupport.Pos, IsLocal = true, LoadingDialogDocumentTitle = "Priprema izvještaja...", EmptyListMessage = "Nema definiranih artikala" });
            ReportList.Add(new Report { DisplayName = "Zaključenja blagajne", ViewName = "TerminalClosuresReportPage", PrintSupport = ReportPrintSupport.Pos, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema izvještaja...", EmptyListMessage = "Nema zaključenja u odabranom razdoblju" });
            // For this PDF entry ViewName is not a page but the report name sent to
            // GetPdfReportAsync.
            ReportList.Add(new Report { DisplayName = "Promet po oznakama", ViewName = "TurnoverByTags", PrintSupport = ReportPrintSupport.Pdf, SupportsTimeInterval = true, DateInterval = new DateInterval(thisMonth), LoadingDialogDocumentTitle = "Priprema izvještaja..." });
            // Opening the first entry right away fills the detail as the menu appears; offline,
            // that server report shows the offline alert instead.
            SelectedReport = ReportList.First();
            ExecuteNavigate();
        }

        private async void ExecuteNavigate()
        {
            // These exits come before IsActive is set, so they need no reset: an open already
            // running, nothing selected, or a dialog already on screen.
            if (NavigateCommand.IsActive || SelectedReport == null || _applicationManager.IsDialogShown)
                return;

            NavigateCommand.IsActive = true;
            NavigateCommand.RaiseCanExecuteChanged();
            try
            {
                // Only entries with IsLocal open while offline; this return still passes through
                // finally, which clears IsActive.
                if (!SelectedReport.IsLocal && _applicationManager.NetworkStatus == NetworkStatus.Offline)
                {
                    await UserDialogs.Instance.AlertAsync("Ovaj izvještaj dostupan je samo uz vezu na internet.", SelectedReport.DisplayName, "U redu");
                    return;
                }

                // The clone is what the page or dialog receives, so changes made while the report
                // is open stay off the menu entry.
                var report = SelectedReport.GetClone();
                // PDF reports always print, even though they carry a ViewName, while Pos entries
                // print only when they have no ViewName. For example, "Promet po oznakama" prints,
                // and "Računi" navigates.
                if (report.PrintSupport == ReportPrintSupport.Pdf || report.ViewName == null)
                    await ShowPrintedReport(report);
                else
                    await _navigationService.NavigateAsync(report.ViewName, report, false);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // The title uses SelectedReport?. because the selection is a bound property that
                // can be null by the time an exception is caught.
                await UserDialogs.Instance.AlertAsync("Izvještaj nije moguće dohvatiti.", SelectedReport?.DisplayName, "U redu");
            }
            finally
            {
                // finally clears the flag on every path, including the offline return and
                // exceptions, so the command can run again.
                NavigateCommand.IsActive = false;
                NavigateCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A report with no page: the period, then its print in the preview, or on the default
        /// printer when the print settings turn the preview off.
        /// </summary>
        private async Task ShowPrintedReport(Report report)
        {
            // The dialog starts from the report's own interval, and a null result ends here with
            // nothing fetched.
            var interval = await _dialogService.ShowDialogAsync<DateIntervalDialog, DateInterval>(this, report.DateInterval, true, 450);
            if (interval == null)
                return;

            // Both dates are read with .Value, so the dialog must return an interval with both
            // dates set.
            DateTime start = interval.StartDate.Value, end = interval.EndDate.Value;
            IPrintable printable;
            if (report.PrintSupport == ReportPrintSupport.Pdf)
            {
                // The dates are only marked as UTC, not converted, so a start of 00:00 is sent as
                // 00:00 UTC.
                var pdf = await _posClient.GetPdfReportAsync(report.ViewName, DateTime.SpecifyKind(start, DateTimeKind.Utc), DateTime.SpecifyKind(end, DateTimeKind.Utc));
                // A null Report ends here after the server's ErrorMessage is shown under the
                // report's title.
                if (pdf.Report == null)
                {
                    await UserDialogs.Instance.AlertAsync(pdf.ErrorMessage, report.DisplayName, "U redu");
                    return;
                }
                printable = new PdfReportPrintable(pdf.Report, report.DisplayName, report.LoadingDialogDocumentTitle);
            }
            else
            {
                var data = await _posClient.GetSaleSummaryByDaysAsync(DateTime.SpecifyKind(start, DateTimeKind.Utc), DateTime.SpecifyKind(end, DateTimeKind.Utc));
                // The printed summary uses the unmarked start and end as its period, along with
                // the printer settings, company and location.
                var posReport = new SaleSummaryByDaysPos(_applicationManager.PrinterSettings, _mapper.Map<List<SaleSummaryByDays>>(data), start, end, _settings.Company, _settings.Location);
                printable = new PosPrintable(posReport, PrintPreviewOperation.Print, report.DisplayName, report.LoadingDialogDocumentTitle);
            }

            // Both kinds of printable go through the same PrintOrPreview call.
            await PrintOrPreview(printable);
        }
    }
}
