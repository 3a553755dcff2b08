/*
 * Keeps invoice-number counter rows keyed by calendar year and hands out sequential numbers from
 * the row for the current year. GetNextInvoiceNumber reads and advances the counter.
 * SetNextInvoiceNumber overwrites it, and PeekNextInvoiceNumber reads it without changing it.
 * ValidateNextInvoiceNumber asks the invoice repository whether the peeked number is still unused.
 * Each method loads every counter row and filters by year in memory, taking the first match.
 */
using Veltator.Prisanix.ClientV2.DataAccess.Interfaces;
using Veltator.Prisanix.ClientV2.Models.Database;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.DataAccess.Repositories
{
    public class InvoiceCounterRepository : RepositoryBase<InvoiceCounter, int>, IInvoiceCounterRepository
    {
        IInvoiceRepository _invoiceRepository;
        public InvoiceCounterRepository(IDatabaseConfig databaseConfig, IInvoiceRepository invoiceRepository) : base(databaseConfig)
        {
            _invoiceRepository = invoiceRepository;
        }

        /// <summary>
        /// With no row for the current year, a row with NextNumber 2 is inserted and 1 is returned.
        /// With NextNumber 7 stored, 7 is returned and 8 is saved. Because only the current year's
        /// row is matched, numbering restarts at 1 each new year.
        /// </summary>
        internal async Task<int> GetNextInvoiceNumber()
        {
            List<InvoiceCounter> counters = await GetAllAsync();
            InvoiceCounter counter = counters.Where(x => x.CounterYear == DateTime.Now.Year).FirstOrDefault();

            if (counter == null)
            {
                counter = new InvoiceCounter() { CounterYear = DateTime.Now.Year, NextNumber = 2 };
                await InsertAsync(counter);
                return 1;
            }

            int next = counter.NextNumber;
            counter.NextNumber++;
            await UpdateAsync(counter);
            return next;
        }

        /// <summary>
        /// Stores value as the number the next GetNextInvoiceNumber call will return, creating the
        /// current year's row if none exists yet.
        /// </summary>
        internal async Task SetNextInvoiceNumber(int value)
        {
            List<InvoiceCounter> counters = await GetAllAsync();
            InvoiceCounter counter = counters.Where(x => x.CounterYear == DateTime.Now.Year).FirstOrDefault();
            
            if (counter != null)
            {
                counter.NextNumber = value;
                await UpdateAsync(counter);
            } else
            {
                counter = new InvoiceCounter();
                counter.NextNumber = value;
                counter.CounterYear = DateTime.Now.Year;
                await InsertAsync(counter);
            }
        }

        /// <summary>
        /// Null means the current year has no counter yet, so GetNextInvoiceNumber would start at
        /// 1.
        /// </summary>
        internal async Task<int?> PeekNextInvoiceNumber()
        {
            List<InvoiceCounter> counters = await GetAllAsync();
            InvoiceCounter counter = counters.Where(x => x.CounterYear == DateTime.Now.Year).FirstOrDefault();

            return counter?.NextNumber;
        }

        /// <summary>
        /// Check if next Invoice Number exists. If exists (amyway, it's wrong), return false to throw exception later
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> ValidateNextInvoiceNumber()
        {
            int? nextInvoiceNumber = await PeekNextInvoiceNumber();

            // Without a counter there is no stored number to collide with, so validation passes.
            if (!nextInvoiceNumber.HasValue) return true;

            // InvoiceRepository returns true here when no invoice carries that number, so true
            // means the next number is free.
            return await _invoiceRepository.CheckIfInvoiceAlreadyExists(nextInvoiceNumber.Value);
        }
    }
}
