// Stands in for the back-end server's terminal closure reports: the session terminal's closures
// in a period (paged or whole) with their users and totals, and a closure's material use, the
// items sold in it expanded through their parts (an item without parts uses itself).
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record ClosuresArgs(DateTimeOffset StartDate, DateTimeOffset EndDate, int PageNumber, int PageSize);
    public record ClosureIDArgs(int ClosureID);

    public static class Closures
    {
        public static void Map(Api api)
        {
            api.Post("GetTerminalClosuresList", (ClosuresArgs a, Db db) => List(db, a));
            api.Post("GetTerminalClosuresListPaged", (ClosuresArgs a, Db db) => Reports.Page(List(db, a), a.PageNumber, a.PageSize));
            api.Post("GetTerminalClosureInventoryInfo", (ClosureIDArgs a, Db db) =>
            {
                var closures = TerminalClosures(db);
                var ids = Invoices(db, closures, closures.First(c => c.ID == a.ClosureID)).Select(i => i.ID).ToList();
                var details = db.Table<InvoiceDetail>().ToList().Where(d => ids.Contains(d.InvoiceID)).ToList();
                var parts = db.Table<ItemPart>().Where(p => !p.IsDeleted).ToList();
                var company = db.Session.CompanyID;
                var items = db.Table<ServerItem>().Where(i => i.CompanyID == company).ToList();
                var used = details.SelectMany(d =>
                {
                    var own = parts.Where(p => p.ItemID == d.ItemID).ToList();
                    return own.Count > 0 ? own.Select(p => (p.PartID, Quantity: d.Quantity * p.Quantity)) : new[] { (PartID: d.ItemID, d.Quantity) };
                });
                return used.GroupBy(x => x.PartID).Select(g =>
                {
                    var item = items.FirstOrDefault(i => i.ID == g.Key);
                    return new { ItemID = g.Key, ItemCode = item?.Code, ItemName = item?.Name, QuantityOut = g.Sum(x => x.Quantity) };
                }).ToList();
            });
        }

        private static List<TerminalClosure> TerminalClosures(Db db)
        {
            var terminal = db.Session.TerminalID;
            return db.Table<TerminalClosure>().Where(c => c.TerminalID == terminal).OrderBy(c => c.ID).ToList();
        }

        /// <summary>
        /// The terminal's invoices after the closure before this one, up to this one.
        /// </summary>
        public static List<Invoice> Invoices(Db db, List<TerminalClosure> closures, TerminalClosure closure)
        {
            var from = closures.LastOrDefault(c => c.ClosureTime < closure.ClosureTime)?.ClosureTime ?? DateTimeOffset.MinValue;
            return db.Table<Invoice>().Where(i => i.TerminalID == closure.TerminalID).ToList().Where(i => i.InsertTime > from && i.InsertTime <= closure.ClosureTime).ToList();
        }

        /// <summary>
        /// The closures made on the days from StartDate to EndDate, newest first, in Croatian time.
        /// </summary>
        private static List<object> List(Db db, ClosuresArgs a)
        {
            var closures = TerminalClosures(db);
            var company = db.Session.CompanyID;
            var users = db.Table<ServerUser>().Where(u => u.CompanyID == company).ToList();
            return closures.Where(c => c.ClosureTime.ToCroatianTimeOffset().Date >= a.StartDate.Date && c.ClosureTime.ToCroatianTimeOffset().Date <= a.EndDate.Date).OrderByDescending(c => c.ClosureTime).Select(c =>
            {
                var invoices = Invoices(db, closures, c);
                var total = invoices.Sum(i => i.TotalAmount);
                var net = invoices.Sum(i => i.NetAmount);
                return (object)new { c.ID, c.TerminalID, ClosureTime = c.ClosureTime.ToCroatianTimeOffset(), c.UserID, ClosureUserID = c.UserID, NetAmount = net, TaxAmount = total - net, TotalAmount = total, UserName = users.FirstOrDefault(u => u.ID == c.UserID)?.Name, c.CompanyID };
            }).ToList();
        }
    }
}
