/*
 * Closes the terminal's shift. Opening syncs, refuses when any invoice is still unsent, and loads
 * the summary that enables the close command. Closing asks the server to close the shift, clears
 * local deposits, publishes TerminalClosedEvent, fetches the summary of the new closure and prints
 * it, then prints material usage when that report is selected. Any failure shows an alert, and a
 * failure on opening also cancels the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Veltator.Prisanix.ClientV2.Sync;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// "Zaključenje blagajne": once the unsent invoices are uploaded, the server's summary of the
    /// invoices since the last closure by tax and by item; closing prints the closure's slip, and
    /// the material report too where the report chosen (preset from the company's
    /// TerminalClosuresReportTypeID) asks for it. The cash deposit ends with the shift.
    /// </summary>
    public class TerminalClosureDialogViewModel : DialogViewModelCommon
    {
        /// <summary>
        /// The report whose selection adds the material-usage printout.
        /// </summary>
        public const int ClosureWithInventoryReportID = 2;

        private readonly ISynchronization _synchronization;
        private TerminalClosureSummary _summary;
        private TerminalClosureReport _selectedReport;
        private DelegateCommand _closeTerminalCommand;

        public TerminalClosureDialogViewModel(ISynchronization synchronization)
        {
            _synchronization = synchronization;
            CancelOnEscKey = true;
            // The company's preset is used when it matches a report ID; otherwise, or without
            // company settings, the first report is used.
            SelectedReport = Reports.FirstOrDefault(x => x.ID == _settings.CompanySettings?.TerminalClosuresReportTypeID) ?? Reports[0];
        }

        public List<TerminalClosureReport> Reports { get; } = new List<TerminalClosureReport>
        {
            new TerminalClosureReport { ID = 1, Name = "Zaključenje smjene", KeyboardShortcut = 'Z' },
            new TerminalClosureReport { ID = ClosureWithInventoryReportID, Name = "Zaključenje smjene i utrošak materijala", KeyboardShortcut = 'M' }
        };

        public TerminalClosureReport SelectedReport
        {
            get => _selectedReport;
            set { _selectedReport = value; OnPropertyChanged(); }
        }

        public TerminalClosureSummary Summary
        {
            get => _summary;
            // The close command's availability depends on Summary, so it is re-evaluated here.
            set { _summary = value; OnPropertyChanged(); CloseTerminalCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Disabled until a summary has loaded and while a close is running.
        /// </summary>
        public DelegateCommand CloseTerminalCommand => _closeTerminalCommand ?? (_closeTerminalCommand = new DelegateCommand(ExecuteCloseTerminal, () => Summary != null && !CloseTerminalCommand.IsActive));

        public override async void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            try
            {
                await _synchronization.Sync();
                // Invoices still marked unsent after the sync block the closure, and the exception
                // lands in the alert below.
                if (_databaseConfig.ConnectionWithLock.Table<Invoice>().Where(x => !x.IsSentToServer).Count() > 0)
                    throw new InvalidOperationException("Neki računi nisu poslani na poslužitelj.");
                Summary = await _synchronization.GetTerminalClosureSummary();
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync("Zaključenje nije moguće. " + ex.Message, "Zaključenje blagajne", "U redu");
                // A failed opening cancels, so the dialog does not stay open without a summary.
                CancelDialog();
            }
        }

        /// <summary>
        /// The letter shown before a report ([Z], [M]) chooses it.
        /// </summary>
        protected override void OnKeyDown(VirtualKey key)
        {
            base.OnKeyDown(key);
            // The key's value is compared as a char; a key that matches no shortcut keeps the
            // current report.
            SelectedReport = Reports.FirstOrDefault(x => x.KeyboardShortcut == (char)key) ?? SelectedReport;
        }

        private async void ExecuteCloseTerminal()
        {
            CloseTerminalCommand.IsActive = true;
            // Raising CanExecuteChanged makes the button show the running state at once.
            CloseTerminalCommand.RaiseCanExecuteChanged();
            try
            {
                var closureID = await _synchronization.CloseTerminal();
                // Deposits are deleted only after the server closure has returned an ID.
                _databaseConfig.ConnectionWithLock.DeleteAll<Deposit>();
                _eventAggregator.GetEvent<TerminalClosedEvent>().Publish();
                // The printout uses the summary the server returns for this closure ID, not the
                // one loaded on opening.
                var summary = _mapper.Map<TerminalClosureSummary>(await _posClient.GetTerminalClosureSummaryAsync(closureID, null));
                // Both printouts share this one converted time.
                var closureTime = summary.ClosureTime.ToCroatianTime();
                await Print(new TerminalClosurePos(_applicationManager.PrinterSettings, summary, closureTime, _settings.Company, _settings.Location), "Zaključenje blagajne");
                if (SelectedReport.ID == ClosureWithInventoryReportID)
                {
                    var inventory = _mapper.Map<List<InventoryItem>>(await _posClient.GetTerminalClosureInventoryInfoAsync(closureID));
                    await Print(new TerminalClosureInventoryInfoPos(_applicationManager.PrinterSettings, inventory, closureTime, _settings.Company, _settings.Location), "Utrošak materijala");
                }
                // The dialog closes only when every step succeeded; after a failure it stays open
                // with the command enabled again, even if the server closure already happened.
                CloseDialog();
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync("Zaključenje nije uspjelo. " + ex.Message, "Zaključenje blagajne", "U redu");
            }
            finally
            {
                CloseTerminalCommand.IsActive = false;
                CloseTerminalCommand.RaiseCanExecuteChanged();
            }
        }

        private async Task Print(PosReport report, string title)
        {
            // Each report is wrapped as a printable, with the same title passed for both title
            // arguments.
            await PrintOrPreview(new PosPrintable(report, PrintPreviewOperation.Print, title, title), false);
        }
    }
}
