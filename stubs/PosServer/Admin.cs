// Stands in for the back-end server's mini-admin operations (Admin_*) on items and their parts
// (normatives), item categories, units of measure and invoice tags. Each is allowed only to an
// active administrator of the session's company, named by the X-Admin-User-ID header that the
// client sends with its Admin_ calls; each answers as the client's ServerResponseData (ID, Error,
// Message) and changes its rows through Db, which bumps the table's version for the company.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    /// <summary>
    /// The client's ServerResponseData.
    /// </summary>
    public class Response
    {
        public int? ID { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }

        public static Response Ok(int id) => new Response { ID = id };

        public static Response Fail(string message) => new Response { Error = true, Message = message };
    }

    public record TagArgs(Tag TagEditData);
    public record TagIDArgs(int TagID);
    public record UnitArgs(UnitOfMeasure UnitOfMeasureEditData);
    public record UnitIDArgs(int UnitOfMeasureID);
    public record CategoryArgs(ItemCategory ItemCategoryEditData);
    public record CategoryIDArgs(int ItemCategoryID);
    public record ItemArgs(JsonObject ItemEditData);
    public record ItemIDArgs(int ItemID);

    public static class Admin
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>
        /// Maps an Admin_ operation: refused with an error answer unless X-Admin-User-ID names an
        /// active administrator of the session's company.
        /// </summary>
        public static void AdminPost<A>(this Api api, string operation, Func<A, Db, Response> handler)
        {
            api.Post(operation, (A a, Db db) =>
            {
                var c = db.Session.CompanyID;
                var id = int.TryParse(db.Request.Headers["X-Admin-User-ID"], out var value) ? value : (int?)null;
                var admin = db.Table<ServerUser>().Where(u => u.ID == id && u.CompanyID == c).FirstOrDefault();
                return admin == null || !admin.IsAdmin || !admin.IsActive ? Response.Fail("Za ovu radnju potrebna su administratorska prava.") : handler(a, db);
            });
        }

        public static void Map(Api api)
        {
            api.AdminPost("Admin_InsertTag", (TagArgs a, Db db) =>
            {
                var tag = a.TagEditData;
                tag.CompanyID = db.Session.CompanyID;
                tag.InsertTime = DateTimeOffset.Now;
                return Response.Ok(db.Add(tag).ID);
            });
            api.AdminPost("Admin_UpdateTag", (TagArgs a, Db db) => Change(db, db.Table<Tag>().Where(x => x.ID == a.TagEditData.ID).FirstOrDefault(), x => x.CompanyID, x => x.Name = a.TagEditData.Name));
            api.AdminPost("Admin_DeleteTag", (TagIDArgs a, Db db) => Change(db, db.Table<Tag>().Where(x => x.ID == a.TagID).FirstOrDefault(), x => x.CompanyID, x => x.IsDeleted = true));

            api.AdminPost("Admin_InsertUnitOfMeasure", (UnitArgs a, Db db) =>
            {
                a.UnitOfMeasureEditData.CompanyID = db.Session.CompanyID;
                return Response.Ok(db.Add(a.UnitOfMeasureEditData).ID);
            });
            api.AdminPost("Admin_UpdateUnitOfMeasure", (UnitArgs a, Db db) => Change(db, db.Table<UnitOfMeasure>().Where(x => x.ID == a.UnitOfMeasureEditData.ID).FirstOrDefault(), x => x.CompanyID, x =>
            {
                x.Name = a.UnitOfMeasureEditData.Name;
                x.Description = a.UnitOfMeasureEditData.Description;
            }));
            api.AdminPost("Admin_DeleteUnitOfMeasure", (UnitIDArgs a, Db db) => db.Table<ServerItem>().Where(i => i.UnitOfMeasureID == a.UnitOfMeasureID).Count() > 0
                ? Response.Fail("Jedinica mjere koristi se na artiklima i ne može se obrisati.")
                : Delete(db, db.Table<UnitOfMeasure>().Where(x => x.ID == a.UnitOfMeasureID).FirstOrDefault(), x => x.CompanyID));

            api.AdminPost("Admin_InsertItemCategory", (CategoryArgs a, Db db) =>
            {
                a.ItemCategoryEditData.CompanyID = db.Session.CompanyID;
                return Response.Ok(db.Add(a.ItemCategoryEditData).ID);
            });
            api.AdminPost("Admin_UpdateItemCategory", (CategoryArgs a, Db db) => Change(db, db.Table<ItemCategory>().Where(x => x.ID == a.ItemCategoryEditData.ID).FirstOrDefault(), x => x.CompanyID, x =>
            {
                x.Name = a.ItemCategoryEditData.Name;
                x.TaxGroupID = a.ItemCategoryEditData.TaxGroupID;
                x.LocationID = a.ItemCategoryEditData.LocationID;
            }));
            api.AdminPost("Admin_DeleteItemCategory", (CategoryIDArgs a, Db db) => db.Table<ServerItem>().Where(i => i.CategoryID == a.ItemCategoryID).Count() > 0
                ? Response.Fail("Kategorija sadrži artikle i ne može se obrisati.")
                : Delete(db, db.Table<ItemCategory>().Where(x => x.ID == a.ItemCategoryID).FirstOrDefault(), x => x.CompanyID));

            api.AdminPost("Admin_InsertItem", (ItemArgs a, Db db) =>
            {
                var item = a.ItemEditData.Deserialize<ServerItem>(Json);
                item.CompanyID = db.Session.CompanyID;
                db.Add(item);
                SaveParts(db, item.ID, a.ItemEditData);
                return Response.Ok(item.ID);
            });
            api.AdminPost("Admin_UpdateItem", (ItemArgs a, Db db) =>
            {
                var item = a.ItemEditData.Deserialize<ServerItem>(Json);
                var stored = db.Table<ServerItem>().Where(x => x.ID == item.ID).FirstOrDefault();
                if (stored?.CompanyID != db.Session.CompanyID)
                    return Response.Fail("Zapis nije pronađen.");
                item.CompanyID = stored.CompanyID;
                db.Update(item);
                SaveParts(db, item.ID, a.ItemEditData);
                return Response.Ok(item.ID);
            });
            api.AdminPost("Admin_DeleteItem", (ItemIDArgs a, Db db) => DeleteItem(db, a.ItemID));
            api.AdminPost("Admin_DeleteComplexItem", (ItemArgs a, Db db) => DeleteItem(db, a.ItemEditData.Deserialize<ServerItem>(Json).ID));
        }

        /// <summary>
        /// Applies the change to the company's row and saves it; another company's or a missing
        /// row is refused.
        /// </summary>
        private static Response Change<T>(Db db, T row, Func<T, int> companyID, Action<T> change) where T : class
        {
            if (row == null || companyID(row) != db.Session.CompanyID)
                return Response.Fail("Zapis nije pronađen.");
            change(row);
            db.Update(row);
            return Response.Ok((int)row.GetType().GetProperty("ID").GetValue(row));
        }

        private static Response Delete<T>(Db db, T row, Func<T, int> companyID) where T : class
        {
            if (row == null || companyID(row) != db.Session.CompanyID)
                return Response.Fail("Zapis nije pronađen.");
            db.Delete(row);
            return Response.Ok((int)row.GetType().GetProperty("ID").GetValue(row));
        }

        /// <summary>
        /// An item that is a part of another item is kept; deleting an item deletes its parts.
        /// </summary>
        private static Response DeleteItem(Db db, int itemID)
        {
            if (db.Table<ItemPart>().Where(p => p.PartID == itemID).Count() > 0)
                return Response.Fail("Artikl je dio složenog artikla i ne može se obrisati.");
            var response = Delete(db, db.Table<ServerItem>().Where(x => x.ID == itemID).FirstOrDefault(), x => x.CompanyID);
            if (!response.Error)
                db.Table<ItemPart>().Where(p => p.ItemID == itemID).ToList().ForEach(p => db.Delete(p));
            return response;
        }

        /// <summary>
        /// The item's parts become the ones sent that are not marked deleted.
        /// </summary>
        private static void SaveParts(Db db, int itemID, JsonObject item)
        {
            db.Table<ItemPart>().Where(p => p.ItemID == itemID).ToList().ForEach(p => db.Delete(p));
            foreach (var part in item["ItemParts"]?.Deserialize<List<ItemPart>>(Json) ?? new List<ItemPart>())
            {
                if (part.IsDeleted)
                    continue;
                part.ItemID = itemID;
                db.Add(part);
            }
        }
    }
}
