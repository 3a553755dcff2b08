// Stands in for the back-end server's report operations: sales by item (whole or a page), by day
// and by tax group, over the invoices of the session's location whose Croatian date lies in the
// period (both days included). A storno is an invoice of its own with negative amounts, so it
// nets out the invoice it cancels.
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record PeriodArgs(DateTimeOffset StartDate, DateTimeOffset EndDate);
    public record PagedPeriodArgs(DateTimeOffset StartDate, DateTimeOffset EndDate, int PageNumber, int PageSize);

    public static class Reports
    {
        public static void Map(Api api)
        {
            api.Post("GetSaleSummaryByItems", (PeriodArgs a, Db db) => ByItems(db, a.StartDate, a.EndDate));
            api.Post("GetSaleSummaryByItemsPaged", (PagedPeriodArgs a, Db db) => Page(ByItems(db, a.StartDate, a.EndDate), a.PageNumber, a.PageSize));
            api.Post("GetSaleSummaryByDays", (PeriodArgs a, Db db) =>
            {
                var invoices = Invoices(db, a.StartDate, a.EndDate);
                var taxes = Taxes(db, invoices);
                var total = invoices.Sum(i => i.TotalAmount);
                return invoices.GroupBy(i => i.InsertTime.ToCroatianTimeOffset().Date).OrderBy(g => g.Key).Select(g => new
                {
                    Day = new DateTimeOffset(g.Key, g.First().InsertTime.ToCroatianTimeOffset().Offset),
                    NetAmount = g.Sum(i => i.NetAmount),
                    TotalAmount = g.Sum(i => i.TotalAmount),
                    DiscountAmount = g.Sum(i => i.DiscountAmount),
                    TaxAmount = taxes.Where(t => g.Any(i => i.ID == t.InvoiceID)).Sum(t => t.TaxAmount),
                    PercentTotal = total == 0 ? 0 : Math.Round(g.Sum(i => i.TotalAmount) * 100 / total, 2)
                }).ToList();
            });
            api.Post("GetSimplifiedTaxRecapitulation", (PeriodArgs a, Db db) =>
                Taxes(db, Invoices(db, a.StartDate, a.EndDate)).GroupBy(t => (t.TaxType, t.TaxPercent)).OrderBy(g => g.Key.TaxType).ThenBy(g => g.Key.TaxPercent)
                    .Select(g => new { g.Key.TaxType, TaxRate = g.Key.TaxPercent, TaxAmount = g.Sum(t => t.TaxAmount), TaxBase = g.Sum(t => t.BaseAmount) }).ToList());
        }

        /// <summary>
        /// The page of a list (from 1) with the list's count, as the paged operations answer.
        /// </summary>
        public static object Page<T>(List<T> list, int pageNumber, int pageSize) => new { Data = list.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList(), Total = list.Count };

        /// <summary>
        /// The location's invoices from the start day to the end day, in Croatian time.
        /// </summary>
        private static List<Invoice> Invoices(Db db, DateTimeOffset start, DateTimeOffset end)
        {
            var session = db.Session;
            return db.Table<Invoice>().Where(i => i.CompanyID == session.CompanyID && i.LocationID == session.LocationID).ToList()
                .Where(i => i.InsertTime.ToCroatianTimeOffset().Date >= start.Date && i.InsertTime.ToCroatianTimeOffset().Date <= end.Date).ToList();
        }

        private static List<InvoiceTax> Taxes(Db db, List<Invoice> invoices)
        {
            var ids = invoices.Select(i => i.ID).ToHashSet();
            return db.Table<InvoiceTax>().ToList().Where(t => ids.Contains(t.InvoiceID)).ToList();
        }

        private static List<object> ByItems(Db db, DateTimeOffset start, DateTimeOffset end)
        {
            var ids = Invoices(db, start, end).Select(i => i.ID).ToHashSet();
            return db.Table<InvoiceDetail>().ToList().Where(d => ids.Contains(d.InvoiceID)).GroupBy(d => d.ItemID).OrderBy(g => g.First().ItemName).Select(g => (object)new
            {
                Code = g.First().ItemCode,
                Name = g.First().ItemName,
                UnitOfMeasure = g.First().UnitOfMeasureName,
                TotalQuantity = g.Sum(d => d.Quantity),
                TotalAmount = g.Sum(d => d.TotalAmount),
                NetAmount = g.Sum(d => d.NetAmount),
                DiscountAmount = g.Sum(d => d.DiscountAmount)
            }).ToList();
        }
    }
}
