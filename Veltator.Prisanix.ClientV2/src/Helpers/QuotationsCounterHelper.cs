/*
 * Keeps a per-year "next quotation number" counter in the local QuotationCounters table.
 * CurrentQuotationNumber reads and writes the row for the current calendar year.
 * GetNextQuotationNumber hands out the stored value and stores the value plus one, and
 * RollbackInvoiceNumber decrements it. A year with no row reads as null, and
 * GetNextQuotationNumber then writes nothing, so a row must first be created with
 * SetQuotationNumber.
 */
using System;
using System.Linq;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class QuotationsCounterHelper
    {
        //--------------------------------------------------------------------------------

        readonly IDatabaseConfig databaseConfig;

        public QuotationsCounterHelper(IDatabaseConfig databaseConfig)
        {
            this.databaseConfig = databaseConfig;
        }

        //--------------------------------------------------------------------------------

        public int? GetQuotationNumber(int year)
        {
            var existing = databaseConfig
                .ConnectionWithLock
                .Table<QuotationCounters>()
                .FirstOrDefault(x => x.CounterYear == year);
            return existing?.NextNumber;

        }

        /// <summary>
        /// The existing row's ID is reused so InsertOrReplace overwrites that year's row. number
        /// must be non-null, because .Value on null throws InvalidOperationException.
        /// </summary>
        public void SetQuotationNumber(int year, int? number)
        {
            var existing = databaseConfig
                .ConnectionWithLock
                .Table<QuotationCounters>()
                .FirstOrDefault(x => x.CounterYear == year);
            var counters = new QuotationCounters()
            {
                ID = existing?.ID,
                CounterYear = year,
                NextNumber = number.Value
            };
            databaseConfig.ConnectionWithLock.InsertOrReplace(counters);
        }

        //--------------------------------------------------------------------------------

        public int? CurrentQuotationNumber
        {
            get
            {
                return GetQuotationNumber(DateTime.Now.Year);
            }
            set
            {
                SetQuotationNumber(DateTime.Now.Year, value);
            }
        }

        /// <summary>
        /// Example: stored 7 returns 7 and stores 8; with no row for the year it returns null and
        /// stores nothing.
        /// </summary>
        public int? GetNextQuotationNumber()
        {
            var res = CurrentQuotationNumber;
            if (res != null) CurrentQuotationNumber = CurrentQuotationNumber + 1;
            return res;
        }

        public void RollbackInvoiceNumber()
        {
            CurrentQuotationNumber = CurrentQuotationNumber - 1;
        }

        //--------------------------------------------------------------------------------
    }
}
