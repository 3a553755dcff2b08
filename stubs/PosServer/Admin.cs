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
            MapTable<Tag>(api, "Tag", (tag, db) => tag.InsertTime = DateTimeOffset.Now, (given, stored) => { stored.Name = given.Name; return stored; },
                (db, tag) => { tag.IsDeleted = true; db.Update(tag); return null; });
            MapTable<UnitOfMeasure>(api, "UnitOfMeasure", null, (given, stored) => { stored.Name = given.Name; stored.Description = given.Description; return stored; },
                (db, unit) => db.Table<ServerItem>().Where(i => i.UnitOfMeasureID == unit.ID).Count() > 0 ? "Jedinica mjere koristi se na artiklima i ne može se obrisati." : Deleted(db, unit));
            MapTable<ItemCategory>(api, "ItemCategory", null, (given, stored) => { stored.Name = given.Name; stored.TaxGroupID = given.TaxGroupID; stored.LocationID = given.LocationID; return stored; },
                (db, category) => db.Table<ServerItem>().Where(i => i.CategoryID == category.ID).Count() > 0 ? "Kategorija sadrži artikle i ne može se obrisati." : Deleted(db, category));
            MapTable<ServerItem>(api, "Item", null, (given, stored) => { given.CompanyID = stored.CompanyID; return given; }, DeleteItem, SaveParts);
            api.AdminPost("Admin_DeleteComplexItem", (JsonObject a, Db db) => Delete<ServerItem>(db, Argument<ServerItem>(a).ID, DeleteItem));
        }

        /// <summary>
        /// Admin_Insert{name} adds the row sent to the session's company; Admin_Update{name} saves
        /// the row that change makes of the one sent and the stored one; Admin_Delete{name}, given
        /// the key, has delete remove the row or refuse with a message. A row of another company is
        /// not found.
        /// </summary>
        private static void MapTable<T>(Api api, string name, Action<T, Db> inserting, Func<T, T, T> change, Func<Db, T, string> delete, Action<Db, T, JsonObject> saved = null) where T : new()
        {
            api.AdminPost("Admin_Insert" + name, (JsonObject a, Db db) =>
            {
                var row = Argument<T>(a);
                typeof(T).GetProperty("CompanyID").SetValue(row, db.Session.CompanyID);
                inserting?.Invoke(row, db);
                db.Add(row);
                saved?.Invoke(db, row, a);
                return Response.Ok(Key(row));
            });
            api.AdminPost("Admin_Update" + name, (JsonObject a, Db db) =>
            {
                var given = Argument<T>(a);
                var stored = Stored<T>(db, Key(given));
                if (stored == null)
                    return NotFound;
                db.Update(change(given, stored));
                saved?.Invoke(db, given, a);
                return Response.Ok(Key(given));
            });
            api.AdminPost("Admin_Delete" + name, (JsonObject a, Db db) => Delete(db, a.Single().Value.GetValue<int>(), delete));
        }

        private static Response NotFound => Response.Fail("Zapis nije pronađen.");

        /// <summary>
        /// The one argument of the call (named after its type on the client).
        /// </summary>
        private static T Argument<T>(JsonObject arguments) => arguments.Single().Value.Deserialize<T>(Json);

        private static int Key(object row) => (int)row.GetType().GetProperty("ID").GetValue(row);

        private static T Stored<T>(Db db, int id) where T : new()
        {
            var row = db.Find<T>(id);
            return row != null && (int)typeof(T).GetProperty("CompanyID").GetValue(row) == db.Session.CompanyID ? row : default;
        }

        private static Response Delete<T>(Db db, int id, Func<Db, T, string> delete) where T : new()
        {
            var row = Stored<T>(db, id);
            var refusal = row == null ? NotFound.Message : delete(db, row);
            return refusal == null ? Response.Ok(id) : Response.Fail(refusal);
        }

        private static string Deleted(Db db, object row)
        {
            db.Delete(row);
            return null;
        }

        /// <summary>
        /// An item that is a part of another item is kept; deleting an item deletes its parts.
        /// </summary>
        private static string DeleteItem(Db db, ServerItem item)
        {
            if (db.Table<ItemPart>().Where(p => p.PartID == item.ID).Count() > 0)
                return "Artikl je dio složenog artikla i ne može se obrisati.";
            db.Table<ItemPart>().Where(p => p.ItemID == item.ID).ToList().ForEach(p => db.Delete(p));
            return Deleted(db, item);
        }

        /// <summary>
        /// The item's parts become the ones sent that are not marked deleted.
        /// </summary>
        private static void SaveParts(Db db, ServerItem item, JsonObject arguments)
        {
            db.Table<ItemPart>().Where(p => p.ItemID == item.ID).ToList().ForEach(p => db.Delete(p));
            foreach (var part in arguments.Single().Value["ItemParts"]?.Deserialize<List<ItemPart>>(Json) ?? new List<ItemPart>())
            {
                if (part.IsDeleted)
                    continue;
                part.ItemID = item.ID;
                db.Add(part);
            }
        }
    }
}
