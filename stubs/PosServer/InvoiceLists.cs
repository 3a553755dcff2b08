// Stands in for the back-end server's lists of invoices and quotations that the client's report
// pages page through (GetInvoicesByPage, GetQuotationsByPage): the documents of the session's
// location whose day (Croatian time) falls in the period, newest first, filtered by the search
// text (number, customer, amount, and for invoices a tag), one page with the count of them all;
// a quotation names the invoice made from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record PageModel(DateTimeOffset? FromDate, DateTimeOffset? ToDate, string SearchParameter, int? PageNumber, int? PageSize);
    public record PageArgs(PageModel Model);

    public static class InvoiceLists
    {
        public static void Map(Api api)
        {
            api.Post("GetInvoicesByPage", (PageArgs a, Db db) =>
            {
                var location = db.Session.LocationID;
                var tags = db.Table<Tag>().ToList();
                var invoiceTags = db.Table<InvoiceTag>().ToList();
                List<string> TagsOf(Invoice i) => invoiceTags.Where(t => t.InvoiceID == i.ID).Select(t => tags.FirstOrDefault(x => x.ID == t.TagID)?.Name).ToList();
                var found = Page(a.Model, db.Table<Invoice>().Where(i => i.LocationID == location).ToList(), i => i.InsertTime,
                    i => new[] { i.InvoiceNumberFormated, i.CustomerName, i.CustomerOIB }.Concat(TagsOf(i)), i => i.TotalAmount);
                return new { Data = found.Page.Select(i => Row(db, i, i.InsertTime, i.UserID, i.TerminalID, new { InvoiceNumberFormatted = i.InvoiceNumberFormated, PaymentMethodID = (int)i.PaymentMethodID, Tags = TagsOf(i) })), found.Total };
            });
            api.Post("GetQuotationsByPage", (PageArgs a, Db db) =>
            {
                var location = db.Session.LocationID;
                var found = Page(a.Model, db.Table<ServerQuotation>().Where(q => q.LocationID == location).ToList(), q => q.InsertTime,
                    q => new[] { q.QuotationNumberFormatted, q.CustomerName, q.CustomerOIB }, q => q.TotalAmount);
                var invoices = db.Table<Invoice>().Where(i => i.LocationID == location).ToList();
                return new { QuotationListData = found.Page.Select(q => Row(db, q, q.InsertTime, q.UserID, q.TerminalID, new { InvoiceID = invoices.FirstOrDefault(i => i.QuotationClientID == q.ClientID || (q.InvoiceClientID != null && i.ClientID == q.InvoiceClientID))?.ID })), found.Total };
            });
        }

        /// <summary>
        /// The documents in the period that match the search, newest first, and the page asked
        /// for (from 1).
        /// </summary>
        private static (List<T> Page, int Total) Page<T>(PageModel model, List<T> all, Func<T, DateTimeOffset> time, Func<T, IEnumerable<string>> texts, Func<T, decimal> amount)
        {
            var search = model.SearchParameter?.Trim();
            var found = all.Where(x => (model.FromDate == null || time(x).ToCroatianTimeOffset().Date >= model.FromDate.Value.Date)
                    && (model.ToDate == null || time(x).ToCroatianTimeOffset().Date <= model.ToDate.Value.Date))
                .Where(x => string.IsNullOrEmpty(search) || texts(x).Any(t => t?.Contains(search, StringComparison.CurrentCultureIgnoreCase) == true)
                    || amount(x).ToString("0.00", CultureInfo.GetCultureInfo("hr-HR")) == search || amount(x).ToString("0.00", CultureInfo.InvariantCulture) == search)
                .OrderByDescending(time).ToList();
            var size = model.PageSize ?? 50;
            return (found.Skip(((model.PageNumber ?? 1) - 1) * size).Take(size).ToList(), found.Count);
        }

        /// <summary>
        /// The document with its time in Croatian time, the names of its cashier and terminal, and
        /// the list's own fields.
        /// </summary>
        private static JsonObject Row(Db db, object document, DateTimeOffset time, int userID, int terminalID, object extra)
        {
            var row = JsonSerializer.SerializeToNode(document).AsObject();
            row["InsertTime"] = JsonSerializer.SerializeToNode(time.ToCroatianTimeOffset());
            row["UserName"] = db.Find<ServerUser>(userID)?.Name;
            row["TerminalName"] = db.Find<Terminal>(terminalID)?.Name;
            foreach (var value in JsonSerializer.SerializeToNode(extra).AsObject())
                row[value.Key] = value.Value?.DeepClone();
            return row;
        }
    }
}
