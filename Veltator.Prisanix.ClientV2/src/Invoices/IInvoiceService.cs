/*
 * Declares asynchronous invoice operations: lookup and insert, storno, creation from terminal
 * items with options, and a tax summary for an invoice.
 */
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Invoices
{
    public interface IInvoiceService
    {
        Task<Invoice> GetByClientIDAsync(string clientID);

        Task InsertAsync(Invoice data);

        /// <summary>
        /// Storno is overloaded to take either a client ID or the Invoice object itself.
        /// </summary>
        Task<Invoice> StornoAsync(string clientID);

        Task<Invoice> StornoAsync(Invoice original);

        /// <summary>
        /// quotationClientID defaults to null, so callers may leave it out when creating an
        /// invoice.
        /// </summary>
        Task<Invoice> NewAsync(IEnumerable<TerminalItem> terminalItemList, InvoiceOptions invoiceOptions, string quotationClientID = null);

        Task<IEnumerable<InvoiceTax>> GetTaxSummaryAsync(Invoice data);
    }
}
