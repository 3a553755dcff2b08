// Stands in for the back-end server's sync operations: the version of each table per company,
// bumped on every change of the table, one download per table, idempotent uploads of invoices,
// quotations, customers and client logs (each fiscalized invoice gets a JIR, a GUID, as the tax
// authority's answer), the server time, the terminal's state, subscriptions, the client
// configuration and terminal closures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using SQLite;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    [Table("Items")]
    public class ServerItem : Item
    {
        public int CompanyID { get; set; }
    }

    [Table("QuotationCounters")]
    public class ServerQuotationCounter : QuotationCounters
    {
        public int TerminalID { get; set; }
    }

    public class ClientConfiguration : ClientConfigurationEditData
    {
        [PrimaryKey, AutoIncrement] public int RowID { get; set; }
    }

    public class TerminalClosure
    {
        [PrimaryKey, AutoIncrement] public int ID { get; set; }
        public int CompanyID { get; set; }
        public int TerminalID { get; set; }
        public int UserID { get; set; }
        public DateTimeOffset ClosureTime { get; set; }
    }

    public record PrintFormatArgs(int PrintFormatID);
    public record TerminalArgs(int TerminalID);
    public record FilterArgs(string Filter);
    public record PlatformArgs(int PlatformID, string PlatformVersion);
    public record ClientArgs(int? ClientID);
    public record UserArgs(int UserID);
    public record ClosureArgs(int? ClosureID, DateTimeOffset? ClosureTime);
    public record Upload(string SessionID, JsonObject Data, JsonObject QuotationEditData);
    public record UploadArgs(Upload Model);
    public record CustomerArgs(Customer Customer);
    public record LogArgs(ClientLog Model);
    public record ConfigurationArgs(ClientConfiguration ClientConfiguration);

    /// <summary>
    /// A row's change bumps the version of its table (under the name the client's TableVersions
    /// use) for the row's company, or for every company when the row names none.
    /// </summary>
    public partial class Db
    {
        public static readonly string[] VersionedTables = { "Companies", "CompanySettings", "Locations", "Terminals", "Users", "UsersLocations", "Taxes", "ItemCategories", "UnitsOfMeasure", "Items", "Tags", "CreditCards", "Customers", "SpecialOffers", "Notifications", "Certificates", "InvoiceCounters", "QuotationCounters", "Subscriptions", "SubscriptionsNew" };

        private static readonly Dictionary<string, string> VersionKeys = new Dictionary<string, string> { ["ItemParts"] = "Items", ["SpecialOffers_Items"] = "SpecialOffers", ["SpecialOffers_Locations"] = "SpecialOffers", ["SpecialOffers_Triggers"] = "SpecialOffers", ["CompanySubscriptions"] = "SubscriptionsNew" };

        /// <summary>
        /// Unlike SQLite-net's own Insert, Update, InsertOrReplace and Delete, which only write the
        /// row and return the count of rows changed, these also raise the table's version through
        /// Changed. They hide the base methods rather than override them, so a call made through a
        /// base-typed reference writes the row but leaves every version as it was.
        /// </summary>
        public new int Insert(object row) => Changed(row, base.Insert(row));
        public new int Update(object row) => Changed(row, base.Update(row));
        public new int InsertOrReplace(object row) => Changed(row, base.InsertOrReplace(row));
        public new int Delete(object row) => Changed(row, base.Delete(row));

        private int Changed(object row, int count)
        {
            var table = GetMapping(row.GetType()).TableName;
            table = VersionKeys.GetValueOrDefault(table, table);
            if (!VersionedTables.Contains(table))
                return count;
            var companyID = row is Company company ? company.ID : (int?)row.GetType().GetProperty("CompanyID")?.GetValue(row);
            companyID = companyID == 0 ? null : companyID;
            // The client reads the subscriptions twice: the terminal's summary and the admin's list.
            if (table == "Subscriptions")
                Bump("SubscriptionsNew", companyID);
            Bump(table, companyID);
            return count;
        }

        private void Bump(string table, int? companyID)
        {
            var version = Table<TableVersion>().Where(v => v.TableName == table).ToList().FirstOrDefault(v => v.CompanyID == companyID)
                ?? new TableVersion { CompanyID = companyID, TableName = table, Version = 0 };
            version.Version++;
            version.VersionTime = DateTimeOffset.Now;
            if (version.ID == 0)
                base.Insert(version);
            else
                base.Update(version);
        }

        /// <summary>
        /// The company's version of each table: 1 before any change, raised by each change of the
        /// company's rows and of the rows shared by every company.
        /// </summary>
        public List<TableVersion> Versions(int companyID)
        {
            var versions = Table<TableVersion>().ToList().Where(v => v.CompanyID == companyID || v.CompanyID == null).ToList();
            return VersionedTables.Select(table =>
            {
                var changes = versions.Where(v => v.TableName == table).ToList();
                return new TableVersion { CompanyID = companyID, TableName = table, Version = 1 + changes.Sum(v => v.Version), VersionTime = changes.Max(v => v.VersionTime) };
            }).ToList();
        }
    }

    public static class Sync
    {
        public static void Map(Api api)
        {
            api.Post("GetTableVersions", (None a, Db db) => db.Versions(db.Session.CompanyID));
            api.Post("GetCompany", (None a, Db db) => db.Company(db.Session.CompanyID));
            api.Post("GetCompanyPrintableLogo", (PrintFormatArgs a, Db db) => db.Company(db.Session.CompanyID).Logo);
            api.Post("GetCompanySettings", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<CompanySetting>().FirstOrDefault(s => s.CompanyID == c); });
            api.Post("GetUsers_v2", (None a, Db db) => Users(db));
            api.Post("GetUsersLocations", (None a, Db db) =>
            {
                var users = Users(db).Select(u => u.ID).ToList();
                return db.Table<UsersLocations>().ToList().Where(ul => users.Contains(ul.UserID)).ToList();
            });
            api.Post("GetTaxes", (None a, Db db) =>
            {
                var c = db.Session.CompanyID;
                return db.Table<Tax>().ToList().Where(t => t.CompanyID == 0 || t.CompanyID == c)
                    .Select(t => new { ID = t.TaxGroupID, t.CompanyID, t.ValidFrom, t.Name, t.PDVID, t.PDVCode, t.PDVName, t.PDVPercent, t.PDVType, t.PNPID, t.PNPCode, t.PNPName, t.PNPPercent, t.PNPType, t.OstaloID, t.OstaloCode, t.OstaloName, t.OstaloPercent, t.OstaloType }).ToList();
            });
            api.Post("GetItemCategories_v2", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<ItemCategory>().Where(x => x.CompanyID == c).ToList(); });
            api.Post("GetUnitsOfMeasure_v2", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<UnitOfMeasure>().Where(x => x.CompanyID == c).ToList(); });
            api.Post("GetItemsAndMaterials", (None a, Db db) => Items(db));
            api.Post("GetItemParts", (None a, Db db) =>
            {
                var items = Items(db).Select(i => i.ID).ToList();
                return db.Table<ItemPart>().ToList().Where(p => items.Contains(p.ItemID)).ToList();
            });
            api.Post("GetTags", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<Tag>().Where(x => x.CompanyID == c).ToList(); });
            api.Post("GetCreditCards", (None a, Db db) => db.Table<CreditCard>().ToList());
            api.Post("GetCustomers", (FilterArgs a, Db db) =>
            {
                var c = db.Session.CompanyID;
                return db.Table<Customer>().Where(x => x.CompanyID == c).ToList().Where(x => string.IsNullOrEmpty(a.Filter) || (x.Name + " " + x.OIB).Contains(a.Filter, StringComparison.OrdinalIgnoreCase)).ToList();
            });
            api.Post("GetSpecialOffers", (None a, Db db) =>
            {
                var c = db.Session.CompanyID;
                var offers = db.Table<SpecialOffer>().Where(x => x.CompanyID == c).ToList();
                foreach (var offer in offers)
                {
                    offer.SpecialOffers_Items = db.Table<SpecialOfferItems>().Where(x => x.SpecialOfferID == offer.ID).ToList();
                    offer.SpecialOffers_Locations = db.Table<SpecialOfferLocations>().Where(x => x.SpecialOfferID == offer.ID).ToList();
                    offer.SpecialOffers_Triggers = db.Table<SpecialOfferTriggers>().Where(x => x.SpecialOfferID == offer.ID).ToList();
                }
                return offers;
            });
            api.Post("GetActiveNotifications", (PlatformArgs a, Db db) => db.Table<Notification>().Where(n => n.IsActive && (n.PlatformID == 0 || n.PlatformID == a.PlatformID)).ToList());
            api.Post("GetCertificateList", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<ServerCertificate>().Where(x => x.CompanyID == c).ToList(); });
            api.Post("GetInovoiceCounters", (None a, Db db) => { var t = db.Session.TerminalID; return db.Table<ServerInvoiceCounter>().Where(x => x.TerminalID == t).ToList(); });
            api.Post("GetQuotationCounters", (None a, Db db) => { var t = db.Session.TerminalID; return db.Table<ServerQuotationCounter>().Where(x => x.TerminalID == t).ToList(); });
            api.Post("GetSubscriptionSummaryForTerminal", (None a, Db db) =>
            {
                var c = db.Session.CompanyID;
                var now = DateTimeOffset.Now;
                var today = now.ToCroatianTime().Date;
                var subscriptions = db.Table<Subscription>().Where(s => s.CompanyID == c).ToList().OrderBy(s => s.ValidFrom).ToList();
                return new
                {
                    PreviousSubscriptionData = subscriptions.LastOrDefault(s => s.ValidTo?.ToCroatianTime().Date < today),
                    CurrentSubscriptionData = subscriptions.FirstOrDefault(s => s.ValidFrom <= now && s.ValidTo?.ToCroatianTime().Date >= today),
                    NextSubscriptionData = subscriptions.FirstOrDefault(s => s.ValidFrom > now)
                };
            });
            api.Post("GetAllSubscriptions", (None a, Db db) =>
            {
                var c = db.Session.CompanyID;
                return db.Table<Subscription>().Where(s => s.CompanyID == c).ToList()
                    .Select(s => new { SubscriptionID = s.ID, CompanyID = c, s.SubscriptionStatus, s.ValidFrom, s.ValidTo, InsertTime = s.ValidFrom, s.IncludedTerminals, Tender = s.PaymentNumber, SubscriptionTotalPrice = AdminCompany.Price(s.SubscriptionLength, s.IncludedTerminals) }).ToList();
            });
            api.Post("SaveClientConfiguration", (ConfigurationArgs a, Db db) =>
            {
                a.ClientConfiguration.TerminalID = db.Session.TerminalID;
                a.ClientConfiguration.InsertTime = DateTimeOffset.Now;
                return db.Insert(a.ClientConfiguration);
            });
            api.Post("GetLastClientConfiguration", (ClientArgs a, Db db) =>
            {
                var t = db.Session.TerminalID;
                return db.Table<ClientConfiguration>().Where(x => x.TerminalID == t && (a.ClientID == null || x.ClientTypeID == a.ClientID)).OrderByDescending(x => x.RowID).FirstOrDefault();
            });
            api.Post("GetServerTimeWithOffset", (None a, Db db) => DateTimeOffset.Now);
            api.Post("IsTerminalArchived", (TerminalArgs a, Db db) => { var c = db.Session.CompanyID; return db.Table<Terminal>().FirstOrDefault(t => t.ID == a.TerminalID && t.CompanyID == c) == null; });
            api.Post("InsertInvoice", (UploadArgs a, Db db) => InsertInvoice(db, a.Model.Data));
            api.Post("InsertQuotation", (UploadArgs a, Db db) => InsertQuotation(db, a.Model.QuotationEditData));
            api.Post("InsertOrUpdateCustomer", (CustomerArgs a, Db db) =>
            {
                var customer = a.Customer;
                customer.CompanyID = db.Session.CompanyID;
                customer.IsSentToServer = true;
                var stored = db.Table<Customer>().FirstOrDefault(x => x.ID == customer.ID && x.CompanyID == customer.CompanyID);
                customer.LocalID = stored?.LocalID;
                customer.DateModified = DateTimeOffset.Now;
                if (stored == null)
                {
                    customer.DateAdded = customer.DateModified;
                    db.Insert(customer);
                    customer.ID = customer.LocalID;
                }
                db.Update(customer);
                return customer;
            });
            api.Post("Log", (LogArgs a, Db db) =>
            {
                var session = db.Session;
                a.Model.ID = 0;
                a.Model.CompanyID = session.CompanyID;
                a.Model.IsSentToServer = true;
                return db.Insert(a.Model);
            });
            api.Post("CloseTerminal", (UserArgs a, Db db) =>
            {
                var session = db.Session;
                var closure = new TerminalClosure { CompanyID = session.CompanyID, TerminalID = session.TerminalID, UserID = a.UserID, ClosureTime = DateTimeOffset.Now };
                db.Insert(closure);
                return closure.ID;
            });
            api.Post("GetTerminalClosureSummary", (ClosureArgs a, Db db) => ClosureSummary(db, a));
        }

        private static List<ServerUser> Users(Db db)
        {
            var c = db.Session.CompanyID;
            return db.Table<ServerUser>().Where(u => u.CompanyID == c).ToList();
        }

        private static List<ServerItem> Items(Db db)
        {
            var c = db.Session.CompanyID;
            return db.Table<ServerItem>().Where(i => i.CompanyID == c).ToList();
        }

        /// <summary>
        /// Stores the invoice once per (company, ClientID), its lines, taxes and tags; a second
        /// sending updates it (a storno of the original, changed tags) and keeps its JIR. A fiscal
        /// invoice of a company that isn't a demo gets a JIR; the year's counter of the terminal
        /// is raised past its number. Answers the JIR.
        /// </summary>
        private static string InsertInvoice(Db db, JsonObject data)
        {
            var session = db.Session;
            var tags = data["Tags"]?.Deserialize<List<int>>() ?? new List<int>();
            data.Remove("Tags");
            var invoice = data.Deserialize<Invoice>();
            var stored = db.Table<Invoice>().FirstOrDefault(i => i.CompanyID == session.CompanyID && i.ClientID == invoice.ClientID);
            invoice.CompanyID = session.CompanyID;
            invoice.IsSentToServer = true;
            if (stored != null)
            {
                invoice.ID = stored.ID;
                invoice.JIR = stored.JIR;
                db.Update(invoice);
                return invoice.JIR;
            }
            invoice.ID = 0;
            invoice.JIR = invoice.IsFiscal && !db.Company(session.CompanyID).IsDemo ? Guid.NewGuid().ToString() : null;
            if (invoice.StornoReferenceClientID != null)
                invoice.StornoReferenceID = db.Table<Invoice>().FirstOrDefault(i => i.CompanyID == session.CompanyID && i.ClientID == invoice.StornoReferenceClientID)?.ID;
            db.Insert(invoice);
            foreach (var detail in invoice.Details ?? new List<InvoiceDetail>())
            {
                detail.ID = 0;
                detail.InvoiceID = invoice.ID;
                detail.ClientInvoiceID = invoice.ClientID;
                db.Insert(detail);
            }
            foreach (var tax in invoice.TaxDetails ?? new List<InvoiceTax>())
            {
                tax.ID = 0;
                tax.InvoiceID = invoice.ID;
                tax.ClientInvoiceID = invoice.ClientID;
                db.Insert(tax);
            }
            foreach (var tag in tags)
                db.Insert(new InvoiceTag { InvoiceID = invoice.ID, ClientInvoiceID = invoice.ClientID, TagID = tag });
            var year = invoice.InsertTime.Year;
            var counter = db.Table<ServerInvoiceCounter>().FirstOrDefault(x => x.TerminalID == session.TerminalID && x.CounterYear == year)
                ?? new ServerInvoiceCounter { TerminalID = session.TerminalID, CounterYear = year, NextNumber = 1 };
            if (counter.NextNumber <= invoice.InvoiceNumber)
            {
                counter.NextNumber = invoice.InvoiceNumber + 1;
                if (counter.ID == null)
                    db.Add(counter);
                else
                    db.Update(counter);
            }
            return invoice.JIR;
        }

        /// <summary>
        /// Stores the quotation once per (company, ClientID) with its lines and taxes, as invoices
        /// are (an upload keeps the server's storno); quotations are fiscalized when the company
        /// says so (FiscalizeQuotations).
        /// </summary>
        private static string InsertQuotation(Db db, JsonObject data)
        {
            var session = db.Session;
            var taxes = data["TaxDetails"]?.Deserialize<List<QuotationTax>>() ?? new List<QuotationTax>();
            var paymentMethod = data["PaymentMethodID"]?.GetValue<int>() ?? 0;
            data.Remove("TaxDetails");
            data.Remove("PaymentMethodID");
            var quotation = data.Deserialize<Quotation>();
            var stored = db.Table<Quotation>().FirstOrDefault(q => q.CompanyID == session.CompanyID && q.ClientID == quotation.ClientID);
            quotation.CompanyID = session.CompanyID;
            quotation.PaymentMethod = (PaymentMethod)paymentMethod;
            quotation.IsSentToServer = true;
            if (stored != null)
            {
                quotation.ID = stored.ID;
                quotation.JIR = stored.JIR;
                if (stored.Storno != null)
                    (quotation.Storno, quotation.StornoTime) = (stored.Storno, stored.StornoTime);
                db.Update(quotation);
                return quotation.JIR;
            }
            var company = db.Company(session.CompanyID);
            quotation.ID = 0;
            quotation.RequestTime = quotation.ResponseTime = DateTimeOffset.Now;
            quotation.JIR = company.FiscalizeQuotations > 0 && !company.IsDemo ? Guid.NewGuid().ToString() : null;
            db.Insert(quotation);
            foreach (var detail in quotation.Details ?? new List<QuotationDetail>())
            {
                detail.ID = 0;
                detail.QuotationID = quotation.ID;
                detail.ClientQuotationID = quotation.ClientID;
                db.Insert(detail);
            }
            foreach (var tax in taxes)
            {
                tax.ID = 0;
                tax.QuotationID = quotation.ID;
                tax.ClientQuotationID = quotation.ClientID;
                db.Insert(tax);
            }
            var year = quotation.InsertTime.Year;
            var counter = db.Table<ServerQuotationCounter>().FirstOrDefault(x => x.TerminalID == session.TerminalID && x.CounterYear == year)
                ?? new ServerQuotationCounter { TerminalID = session.TerminalID, CounterYear = year, NextNumber = 1 };
            if (counter.NextNumber <= quotation.QuotationNumber)
            {
                counter.NextNumber = (int)quotation.QuotationNumber + 1;
                if (counter.ID == null)
                    db.Add(counter);
                else
                    db.Update(counter);
            }
            return quotation.JIR;
        }

        /// <summary>
        /// The terminal's invoices after the closure before the given one (or before now), up to
        /// that closure: counts, totals by payment method, by user, by item and by tax.
        /// </summary>
        private static object ClosureSummary(Db db, ClosureArgs a)
        {
            var session = db.Session;
            var closures = db.Table<TerminalClosure>().Where(c => c.TerminalID == session.TerminalID).OrderBy(c => c.ID).ToList();
            var closure = a.ClosureID != null ? closures.First(c => c.ID == a.ClosureID) : null;
            var until = closure?.ClosureTime ?? a.ClosureTime ?? DateTimeOffset.Now;
            var invoices = Closures.Invoices(db, closures, new TerminalClosure { TerminalID = session.TerminalID, ClosureTime = until });
            var ids = invoices.Select(i => i.ID).ToList();
            var details = db.Table<InvoiceDetail>().ToList().Where(d => ids.Contains(d.InvoiceID)).ToList();
            var taxes = db.Table<InvoiceTax>().ToList().Where(t => ids.Contains(t.InvoiceID)).ToList();
            var users = db.Table<ServerUser>().Where(u => u.CompanyID == session.CompanyID).ToList();
            decimal Paid(params PaymentMethod[] methods) => invoices.Where(i => methods.Contains(i.PaymentMethodID)).Sum(i => i.TotalAmount);
            return new
            {
                ClosureTime = until,
                InvoiceCount = invoices.Count,
                FirstInvoiceNumber = invoices.Select(i => (int?)i.InvoiceNumber).Min(),
                LastInvoiceNumber = invoices.Select(i => (int?)i.InvoiceNumber).Max(),
                CashAmount = Paid(PaymentMethod.Cash),
                CardAmount = Paid(PaymentMethod.Card),
                CheckAmount = Paid(PaymentMethod.Check),
                TransactionAmount = Paid(PaymentMethod.Transaction),
                OtherAmount = Paid(PaymentMethod.Other, PaymentMethod.Voucher, PaymentMethod.Advance),
                TotalAmount = invoices.Sum(i => i.TotalAmount),
                UserSummaries = invoices.GroupBy(i => i.UserID).Select(g => new { UserID = g.Key, UserName = users.FirstOrDefault(u => u.ID == g.Key)?.Name, Total = g.Sum(i => i.TotalAmount) }).ToList(),
                ItemSummaries = details.GroupBy(d => d.ItemID).Select(g => new { ItemID = g.Key, g.First().ItemCode, g.First().ItemName, Quantity = g.Sum(d => d.Quantity), Total = g.Sum(d => d.TotalAmount) }).ToList(),
                TaxSummaries = taxes.GroupBy(t => (t.TaxType, t.TaxPercent)).Select(g => new { g.Key.TaxType, g.Key.TaxPercent, TaxBase = g.Sum(t => t.BaseAmount), Total = g.Sum(t => t.TaxAmount) }).ToList()
            };
        }
    }
}
