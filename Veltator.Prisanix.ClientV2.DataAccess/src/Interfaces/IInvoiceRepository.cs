/*
 * Extends the generic invoice repository with queries for unsent invoices and their count, lookup
 * by client ID or storno reference, the total count, and an invoice-number check.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.DataAccess.Interfaces
{
    public interface IInvoiceRepository : IRepository<Invoice, int>
    {
        Task<List<Invoice>> GetUnsentInvoices();
        Task<int> GetUnsentInvoicesCount();
        Task<Invoice> GetInvoiceByClientID(string clientID);
        Task<int> GetInvoiceCount();
        Task<bool> CheckIfInvoiceAlreadyExists(int invoiceNumber);
        Task<Invoice> GetLinkedInvoice(string stornoReferenceClientID);
    }
}
