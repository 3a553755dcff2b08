// Stands in for the back-end server's stock report and its PDF reports: the stock of each of the
// company's goods (nothing is received through this client, so the stock is what its invoices
// took out, a composite item taking out its parts) and the named PDF reports for a period,
// computed from the company's invoices (TurnoverByTags: the turnover per invoice tag).
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record StockPageArgs(int PageNumber, int PageSize);
    public record PdfReportArgs(string ReportName, DateTimeOffset DateFrom, DateTimeOffset DateTo);

    /// <summary>
    /// The turnover per tag of the invoices issued in the period; an invoice counts under each of
    /// its tags, one without tags under "Bez oznake".
    /// </summary>
    public class TurnoverByTagsReport : RadPdfReport
    {
        public TurnoverByTagsReport(ServerCompany company, DateTime from, DateTime to, IEnumerable<(string Tag, Invoice Invoice)> rows) : base(false)
        {
            DrawText(company.Name, true);
            DrawText("Promet po oznakama", true, DefaultHeavyFontSize, HorizontalAlignment.Center);
            DrawText($"Razdoblje: {from:d.M.yyyy.} - {to:d.M.yyyy.}", align: HorizontalAlignment.Center);
            AddOffset(15);
            StartTable(null, new TableHeader("Oznaka", 0.5), new TableHeader("Broj računa", 0.2, HorizontalAlignment.Right), new TableHeader("Iznos", 0.3, HorizontalAlignment.Right));
            foreach (var tag in rows.GroupBy(r => r.Tag).OrderBy(g => g.Key == null).ThenBy(g => g.Key))
                AddTableRow(tag.Key ?? "Bez oznake", tag.Count().ToString(), tag.Sum(r => r.Invoice.TotalAmount).ToCurrency(true));
            EndTableAndWrite();
        }
    }

    public static class StockReports
    {
        public static void MapInventoryStatus(Api api) => api.Post("GetInventoryStatus", (None a, Db db) => InventoryStatus(db));

        public static void MapInventoryStatusPaged(Api api) => api.Post("GetInventoryStatusPaged", (StockPageArgs a, Db db) => Reports.Page(InventoryStatus(db), a.PageNumber, a.PageSize));

        public static void MapPdfReport(Api api) => api.Post("GetPdfReport", (PdfReportArgs a, Db db) =>
        {
            if (a.ReportName != "TurnoverByTags")
                return new { Status = "Error", ErrorMessage = $"Izvještaj '{a.ReportName}' ne postoji." };
            var c = db.Session.CompanyID;
            var tags = db.Table<Tag>().Where(t => t.CompanyID == c).ToDictionary(t => t.ID, t => t.Name);
            var invoiceTags = db.Table<InvoiceTag>().ToList().ToLookup(t => t.InvoiceID);
            var invoices = db.Table<Invoice>().Where(i => i.CompanyID == c).ToList()
                .Where(i => i.InsertTime.ToCroatianTimeOffset().Date >= a.DateFrom.Date && i.InsertTime.ToCroatianTimeOffset().Date <= a.DateTo.Date);
            var rows = invoices.SelectMany(i => invoiceTags[i.ID].Any() ? invoiceTags[i.ID].Select(t => (tags[t.TagID], i)) : new[] { ((string)null, i) });
            return new { Status = "OK", Report = new TurnoverByTagsReport(db.Company(c), a.DateFrom.Date, a.DateTo.Date, rows.ToList()).GeneratePDF() };
        });

        /// <summary>
        /// Each of the company's goods by name: out, what its invoices sold (a storno gives it
        /// back), an item with parts counted as its parts times their quantities; in, nothing.
        /// </summary>
        private static List<object> InventoryStatus(Db db)
        {
            var c = db.Session.CompanyID;
            var items = db.Table<ServerItem>().Where(i => i.CompanyID == c).ToList();
            var parts = db.Table<ItemPart>().Where(p => !p.IsDeleted).ToList().ToLookup(p => p.ItemID);
            var ids = db.Table<Invoice>().Where(i => i.CompanyID == c).ToList().Select(i => i.ID).ToHashSet();
            var sold = db.Table<InvoiceDetail>().ToList().Where(d => ids.Contains(d.InvoiceID))
                .SelectMany(d => parts[d.ItemID].Any() ? parts[d.ItemID].Select(p => (p.PartID, d.Quantity * p.Quantity)) : new[] { (PartID: d.ItemID, d.Quantity) })
                .GroupBy(s => s.Item1).ToDictionary(g => g.Key, g => g.Sum(s => s.Item2));
            var totalOut = sold.Values.Sum();
            var categories = db.Table<ItemCategory>().Where(x => x.CompanyID == c).ToList();
            var units = db.Table<UnitOfMeasure>().Where(x => x.CompanyID == c).ToList();
            return items.Where(i => i.ItemTypeID == (int)ItemType.Goods).OrderBy(i => i.Name).Select(i =>
            {
                var itemsOut = sold.GetValueOrDefault(i.ID);
                return (object)new
                {
                    ItemID = i.ID, ItemCode = i.Code, ItemName = i.Name, i.CategoryID, CategoryName = categories.FirstOrDefault(x => x.ID == i.CategoryID)?.Name,
                    UnitOfMeasure = units.FirstOrDefault(x => x.ID == i.UnitOfMeasureID)?.Name, ItemsIn = 0m, ItemsOut = itemsOut, ItemsTotal = -itemsOut,
                    PercentOfTotalOut = totalOut == 0 ? 0 : Math.Round(100 * itemsOut / totalOut, 2), TotalValue = -itemsOut * i.RetailPrice
                };
            }).ToList();
        }
    }
}
