using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Quotations;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// The quotations made on this terminal (the local Quotations table) in the report's period,
    /// newest first, found by number, customer or amount; printed as their PDF and cancelled
    /// through the quotation service, which sends the storno to the server.
    /// </summary>
    public class LocalQuotationsReportPageViewModel : QuotationsReportPageViewModelBase<Quotation>
    {
        public LocalQuotationsReportPageViewModel(INavigationService navigationService, IQuotationService quotationService) : base(navigationService, quotationService)
        {
        }

        protected override async Task<List<Quotation>> LoadListDataInternal(int? page)
        {
            var found = (await _databaseConfig.AsyncConnection.Table<Quotation>().ToListAsync())
                .Where(x => InPeriod(x.InsertTime) && Matches(x.QuotationNumberFormatted, x.CustomerName, x.CustomerOIB, x.TotalAmount.ToString("0.00")))
                .OrderByDescending(x => x.InsertTime).ToList();
            TotalItems = found.Count;
            return found.Skip(((page ?? 1) - 1) * PageSize).Take(PageSize).ToList();
        }

        protected override async Task<IPrintable> GetPrintableItemInternal(Quotation item)
        {
            return new QuotationPrintable(await GetQuotation(item), PrintPreviewOperation.Print, _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true);
        }

        protected override Task<Quotation> GetQuotation(Quotation item) => _quotationService.GetByClientIDAsync(item.ClientID);

        protected override Task StornoQuotation(Quotation item) => _quotationService.StornoAsync(item.ClientID);
    }
}
