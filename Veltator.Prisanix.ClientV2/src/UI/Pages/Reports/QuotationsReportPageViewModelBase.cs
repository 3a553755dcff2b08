/*
 * Shared base for the quotation list view models. Derived classes supply how a quotation is read
 * in full and how it is cancelled, and this class wires those into row commands. Creating an
 * invoice publishes the full quotation on the event aggregator and returns to the root page.
 * Cancelling asks for confirmation, shows any error and reloads the list.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Quotations;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// What the lists of quotations share: the search, and the row's buttons "Račun" (the
    /// quotation's lines go to the terminal through InvoiceFromQuotationEvent and the terminal
    /// shows again) and "Storno" (asked first; the list then shows it cancelled).
    /// </summary>
    public abstract class QuotationsReportPageViewModelBase<TItem> : ViewModelReportBase<TItem>
    {
        protected readonly IQuotationService _quotationService;
        private DelegateCommand<TItem> _createInvoiceFromQuotationCommand;
        private DelegateCommand<TItem> _quotationStornoDialogCommand;

        protected QuotationsReportPageViewModelBase(INavigationService navigationService, IQuotationService quotationService) : base(navigationService)
        {
            _quotationService = quotationService;
        }

        public string PrintButtonText => "Ispis";

        /// <summary>
        /// Both commands are created on first read and reused, so bindings and code share one
        /// instance.
        /// </summary>
        public DelegateCommand<TItem> CreateInvoiceFromQuotationCommand => _createInvoiceFromQuotationCommand ?? (_createInvoiceFromQuotationCommand = new DelegateCommand<TItem>(async item => await CreateInvoice(item)));

        public DelegateCommand<TItem> QuotationStornoDialogCommand => _quotationStornoDialogCommand ?? (_quotationStornoDialogCommand = new DelegateCommand<TItem>(async item => await Storno(item)));

        /// <summary>
        /// async void so it can serve as a command target; the text is stored before Reload so the
        /// reload uses it.
        /// </summary>
        public async void ExecuteSearchQuotation(string text)
        {
            SearchedText = text;
            await Reload();
        }

        /// <summary>
        /// The whole quotation, with its lines.
        /// </summary>
        protected abstract Task<Quotation> GetQuotation(TItem item);

        protected abstract Task StornoQuotation(TItem item);

        private async Task CreateInvoice(TItem item)
        {
            // The quotation is fully read before Publish, and navigation to the root starts only
            // after Publish returns.
            _eventAggregator.GetEvent<InvoiceFromQuotationEvent>().Publish(await GetQuotation(item));
            await _navigationService.GoBackToRootAsync();
        }

        private async Task Storno(TItem item)
        {
            // The item is read as dynamic, so every TItem must expose QuotationNumberFormatted or
            // this line throws at run time.
            if (!await UserDialogs.Instance.ConfirmAsync($"Stornirati ponudu {((dynamic)item).QuotationNumberFormatted}?", "Storno", "Da", "Ne"))
                return;
            try
            {
                await StornoQuotation(item);
            }
            catch (Exception ex)
            {
                // A failed cancellation shows the exception's message and still falls through to
                // the reload.
                await UserDialogs.Instance.AlertAsync("Ponuda nije stornirana: " + ex.Message, "Storno", "U redu");
            }
            // Reload runs after success and failure alike, so the row shows its current state
            // either way.
            await Reload();
        }
    }
}
