/*
 * Keeps one InvoiceCounter row per year holding the next invoice number for that year, read and
 * written through the locked database connection. CurrentInvoiceNumber works on the current local
 * year, GetNextInvoiceNumber hands out the stored number and saves the one after it, and
 * RollbackInvoiceNumber steps it back by one.
 */
using System;
using System.Linq;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class InvoiceCounterHelper
    {
        private readonly IDatabaseConfig databaseConfig;

        public InvoiceCounterHelper(IDatabaseConfig databaseConfig)
        {
            this.databaseConfig = databaseConfig;
        }

        public int? GetInvoiceNumber(int year)
        {
            var yearCounter =
                databaseConfig.ConnectionWithLock.Table<InvoiceCounter>().FirstOrDefault(x => x.CounterYear == year);

            return yearCounter?.NextNumber;
        }

        public void SetInvoiceNumber(int year, int? number)
        {
            var yearCounter =
                databaseConfig.ConnectionWithLock.Table<InvoiceCounter>().FirstOrDefault(x => x.CounterYear == year);
            // Reusing the existing row's ID lets InsertOrReplace overwrite that year's row instead
            // of adding another; number must have a value, since .Value throws
            // InvalidOperationException for null.
            var counterToSave = new InvoiceCounter()
            {
                ID = yearCounter?.ID,
                CounterYear = year,
                NextNumber = number.Value
            };

            databaseConfig.ConnectionWithLock.InsertOrReplace(counterToSave);
        }

        public int? CurrentInvoiceNumber
        {
            get => GetInvoiceNumber(DateTime.Now.Year);
            set => SetInvoiceNumber(DateTime.Now.Year, value);
        }


        public int? GetNextInvoiceNumber()
        {
            // Example: a stored 15 is returned and 16 is saved. With no row for this year the
            // result is null and nothing is written, so the counter must be set first.
            var num = CurrentInvoiceNumber;
            if (num != null)
            {
                CurrentInvoiceNumber = CurrentInvoiceNumber + 1;
                return num;
            }

            return num;
        }

        public void RollbackInvoiceNumber()
        {
            CurrentInvoiceNumber = CurrentInvoiceNumber - 1;
        }
    }
}
