using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The location's invoices on the server (GetInvoicesByPage), a page at a time, for the
    /// report's period and the searched text (number, customer, amount or tag), after this
    /// terminal's invoices that wait to be sent. A row is printed again as the server prints it
    /// (GetInvoicePrintable), or from the local invoice while the server lacks it, and is
    /// cancelled through InvoiceStornoDialog.
    /// </summary>
    public class ServerInvoicesReportPageViewModel : ViewModelReportBase<InvoiceListData>
    {
        private readonly IDialogService _dialogService;
        private readonly IInvoiceService _invoiceService;
        private DelegateCommand<InvoiceListData> _invoiceStornoDialogCommand;

        public ServerInvoicesReportPageViewModel(INavigationService navigationService, IDialogService dialogService, IInvoiceService invoiceService) : base(navigationService)
        {
            _dialogService = dialogService;
            _invoiceService = invoiceService;
        }

        public DelegateCommand<InvoiceListData> InvoiceStornoDialogCommand => _invoiceStornoDialogCommand ?? (_invoiceStornoDialogCommand = new DelegateCommand<InvoiceListData>(async item => await Storno(item)));

        public async void ExecuteSearchInvoices(string text)
        {
            SearchedText = text;
            await Reload();
        }

        protected override async Task<List<InvoiceListData>> LoadListDataInternal(int? page)
        {
            var interval = Parameter?.DateInterval;
            var data = await _posClient.GetInvoicesByPageAsync(new GetInvoicesByPageModel { SessionID = _posClient.SessionID, FromDate = interval?.StartDate, ToDate = interval?.EndDate, SearchParameter = SearchedText, PageNumber = page, PageSize = PageSize });
            var unsent = page == 1 ? await UnsentInvoices() : new List<InvoiceListData>();
            TotalItems = (data.Total ?? 0) + unsent.Count;
            return unsent.Concat(_mapper.Map<List<InvoiceListData>>(data.Data)).ToList();
        }

        /// <summary>
        /// The invoices of this terminal that wait to be sent (no ID yet), listed first.
        /// </summary>
        private async Task<List<InvoiceListData>> UnsentInvoices()
        {
            var unsent = await _databaseConfig.AsyncConnection.Table<Invoice>().Where(x => !x.IsSentToServer).ToListAsync();
            return _mapper.Map<List<InvoiceListData>>(unsent.Where(x => InPeriod(x.InsertTime) && Matches(x.InvoiceNumberFormated, x.CustomerName, x.CustomerOIB)).OrderByDescending(x => x.InsertTime));
        }

        protected override async Task<IPrintable> GetPrintableItemInternal(InvoiceListData item)
        {
            var setting = _applicationManager.PrinterSettings;
            if (item.ID == null)
                return new InvoicePrintable(await _invoiceService.GetByClientIDAsync(item.ClientId), setting.PrintFormat, PrintPreviewOperation.Print, _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true);
            var format = setting.PrintFormat == PrintFormat.pdf ? PrintFormat.pdf : PrintFormat.pos;
            var data = await _posClient.GetInvoicePrintableAsync(item.ID.Value, (int)format, setting.LineWidth ?? 32, (int)setting.PosInvoiceType);
            return format == PrintFormat.pdf ? new PdfReportPrintable(data.Data, "Račun " + item.InvoiceNumberFormatted, "Priprema računa...")
                : new PosPrintable(InvoicePos.FromRaw(data.Data), PrintPreviewOperation.Print, "Račun " + item.InvoiceNumberFormatted, "Priprema računa...");
        }

        /// <summary>
        /// The dialog finds the invoice locally by its ClientID, or on the server by its ID; the
        /// list shows the storno once it is made.
        /// </summary>
        private async Task Storno(InvoiceListData item)
        {
            var invoice = new Invoice { ID = item.ID ?? 0, ClientID = item.ClientId, InvoiceNumberFormated = item.InvoiceNumberFormatted, InsertTime = item.InsertTime ?? default, TotalAmount = item.TotalAmount ?? 0 };
            if (await _dialogService.ShowDialogAsync<InvoiceStornoDialog, Invoice>(this, invoice, true, 450) != null)
                await Reload();
        }
    }
}
