/*
 * Declares asynchronous quotation operations that parallel the invoice service: lookup and insert,
 * storno, creation from terminal items with options, and a tax summary.
 */
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Quotations
{
    public interface IQuotationService
    {
        Task<Quotation> GetByClientIDAsync(string clientID);

        Task InsertAsync(Quotation data);

        Task<Quotation> StornoAsync(string clientID);

        /// <summary>
        /// Storno is overloaded to take either a client ID or the Quotation object itself.
        /// </summary>
        Task<Quotation> StornoAsync(Quotation original);

        Task<Quotation> NewAsync(IEnumerable<TerminalItem> terminalItemList, QuotationOptions quotationOptions);

        /// <summary>
        /// Named GetTaxSummaryAsyncModels, where the invoice service uses GetTaxSummaryAsync.
        /// </summary>
        Task<IEnumerable<QuotationTax>> GetTaxSummaryAsyncModels(Quotation data);
    }
}
