/*
 * Implements the invoice queries on top of RepositoryBase, using both the locked synchronous
 * connection and the async connection. Unsent invoices come back with their detail and tax lines
 * attached, matched by client invoice ID. The other methods are single count or first-match
 * queries.
 */
using Veltator.Prisanix.ClientV2.DataAccess.Interfaces;
using Veltator.Prisanix.ClientV2.Models.Database;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.DataAccess.Repositories
{
    public class InvoiceRepository : RepositoryBase<Invoice, int>, IInvoiceRepository
    {
        public InvoiceRepository(IDatabaseConfig config) : base(config) { }

        public Task<List<Invoice>> GetUnsentInvoices()
        {
            // This runs on the thread pool because GetTable() queries the blocking locked
            // connection. After that, detail and tax lines are fetched through the async
            // connection, two queries per unsent invoice.
            return Task.Run(async () =>
            {
                List<Invoice> unsentInvoices = GetTable().Where(invoice => invoice.IsSentToServer == false).ToList();

                foreach (Invoice invoice in unsentInvoices)
                {
                    invoice.Details = await _connection.Table<InvoiceDetail>().Where(detail => detail.ClientInvoiceID == invoice.ClientID).ToListAsync();
                    invoice.TaxDetails = await _connection.Table<InvoiceTax>().Where(tax => tax.ClientInvoiceID == invoice.ClientID).ToListAsync();
                }

                return unsentInvoices;
            });
        }

        public Task<int> GetUnsentInvoicesCount()
        {
            return _connection.Table<Invoice>().CountAsync(invoice => invoice.IsSentToServer == false);
        }

        public Task<Invoice> GetInvoiceByClientID(string clientID)
        {
            return _connection.Table<Invoice>().FirstOrDefaultAsync(invoice => invoice.ClientID == clientID);
        }

        public Task<int> GetInvoiceCount()
        {
            return _connection.Table<Invoice>().CountAsync();
        }

        public async Task<bool> CheckIfInvoiceAlreadyExists(int invoiceNumber)
        {
            Invoice invoice = await _connection.Table<Invoice>().FirstOrDefaultAsync(i => i.InvoiceNumber == invoiceNumber);

            // True means no invoice has this number.
            // InvoiceCounterRepository.ValidateNextInvoiceNumber relies on that meaning.
            return invoice == null;
        }

        /// <summary>
        /// This is the same lookup as GetInvoiceByClientID: the storno reference is matched against
        /// ClientID.
        /// </summary>
        public Task<Invoice> GetLinkedInvoice(string stornoReferenceClientID)
        {
            return _connection.Table<Invoice>().FirstOrDefaultAsync(invoice => invoice.ClientID == stornoReferenceClientID);
        }
    }
}
