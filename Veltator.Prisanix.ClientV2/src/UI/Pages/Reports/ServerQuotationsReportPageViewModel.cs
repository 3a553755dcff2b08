using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Quotations;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The location's quotations on the server (GetQuotationsByPage), a page at a time, for the
    /// report's period and the searched text. A row is printed from GetQuotationInfoData with the
    /// company's headers, cancelled on the server (StornoQuotation), and turned into an invoice
    /// from this terminal's own copy of it, or else from the server's (GetQuotation).
    /// </summary>
    public class ServerQuotationsReportPageViewModel : QuotationsReportPageViewModelBase<Models.QuotationListData>
    {
        public ServerQuotationsReportPageViewModel(INavigationService navigationService, IQuotationService quotationService) : base(navigationService, quotationService)
        {
        }

        protected override async Task<List<Models.QuotationListData>> LoadListDataInternal(int? page)
        {
            var interval = Parameter?.DateInterval;
            var data = await _posClient.GetQuotationsByPageAsync(new GetInvoicesByPageModel { SessionID = _posClient.SessionID, FromDate = interval?.StartDate, ToDate = interval?.EndDate, SearchParameter = SearchedText, PageNumber = page, PageSize = PageSize });
            TotalItems = data.Total ?? 0;
            return _mapper.Map<List<Models.QuotationListData>>(data.QuotationListData);
        }

        protected override async Task<IPrintable> GetPrintableItemInternal(Models.QuotationListData item)
        {
            var quotation = _mapper.Map<Quotation>(await _posClient.GetQuotationInfoDataAsync(item.ID));
            var creditCards = await _databaseConfig.AsyncConnection.Table<CreditCard>().ToListAsync();
            new InvoiceDataLinker(_settings.Company, _settings.CompanySettings, _settings.Location, creditCards).LinkQuotation(quotation);
            return new QuotationPrintable(quotation, PrintPreviewOperation.Print, _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true);
        }

        protected override async Task<Quotation> GetQuotation(Models.QuotationListData item)
        {
            var quotation = _mapper.Map<Quotation>(await _posClient.GetQuotationAsync(item.ID));
            return await _quotationService.GetByClientIDAsync(quotation.ClientID) ?? quotation;
        }

        /// <summary>
        /// This terminal's own copy is cancelled through the quotation service (which sends it on),
        /// lest its next upload undo the storno; any other on the server.
        /// </summary>
        protected override async Task StornoQuotation(Models.QuotationListData item)
        {
            var local = await _quotationService.GetByClientIDAsync(_mapper.Map<Quotation>(await _posClient.GetQuotationAsync(item.ID)).ClientID);
            await (local != null ? _quotationService.StornoAsync(local) : _posClient.StornoQuotationAsync((int)item.ID, _settings.User.ID));
        }
    }
}
