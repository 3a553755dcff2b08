// Stands in for the back-end server's database: the client's own row classes (Models) where the
// server keeps the same columns, with the columns that only the server holds added, and its
// sessions, devices, lookups and terms.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using SQLite;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    [Table("Companies")]
    public class ServerCompany : Company
    {
        [JsonIgnore] public bool IsConfirmed { get; set; }
        [JsonIgnore] public string ConfirmationKey { get; set; }

        /// <summary>
        /// The demo company whose locations the demo list offers and new demo companies copy.
        /// </summary>
        [JsonIgnore] public bool IsDemoTemplate { get; set; }
    }

    [Table("Users")]
    public class ServerUser : User
    {
        [JsonIgnore] public string PasswordHash { get; set; }
        public bool Archived { get; set; }
    }

    [Table("Certificates")]
    public class ServerCertificate : Certificate
    {
        public int CompanyID { get; set; }
        public string FileName { get; set; }
    }

    [Table("InvoiceCounters")]
    public class ServerInvoiceCounter : InvoiceCounter
    {
        public int TerminalID { get; set; }
    }

    /// <summary>
    /// A device bound to a terminal; its RegistrationKey opens terminal sessions.
    /// </summary>
    public class Device
    {
        [PrimaryKey] public string RegistrationKey { get; set; }
        public int CompanyID { get; set; }
        public int LocationID { get; set; }
        public int TerminalID { get; set; }
        public int ClientType { get; set; }
        public string PlatformInfo { get; set; }
        public DateTimeOffset Created { get; set; }
    }

    /// <summary>
    /// A user session (web login: UserID set) or a terminal session (a device: TerminalID set).
    /// </summary>
    public class Session
    {
        [PrimaryKey] public string ID { get; set; }
        public int CompanyID { get; set; }
        public int? UserID { get; set; }
        public int LocationID { get; set; }
        public int TerminalID { get; set; }
        public DateTimeOffset Created { get; set; }
    }

    public class Lookup
    {
        [PrimaryKey, AutoIncrement, JsonIgnore] public int RowID { get; set; }
        [JsonIgnore] public string Kind { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The document's date is kept as text with its offset: sqlite-net keeps a DateTimeOffset as
    /// UTC ticks, and 1.1.2026 00:00 +01:00 would come back as 31.12.2025 23:00 +00:00.
    /// </summary>
    public class Terms
    {
        [PrimaryKey, AutoIncrement] public int ID { get; set; }
        [Ignore] public DateTimeOffset DocumentDate { get => DateTimeOffset.Parse(DocumentDateText, CultureInfo.InvariantCulture); set => DocumentDateText = value.ToString("o"); }
        public string DocumentDateText { get; set; }
        public string FileName { get; set; }
        public string Text { get; set; }
    }

    public partial class Db : SQLiteConnection
    {
        /// <summary>
        /// The call being handled (calls run one at a time).
        /// </summary>
        public HttpRequest Request;

        public Db(string path) : base(path)
        {
            CreateTable<ServerCompany>();
            CreateTable<Location>();
            CreateTable<Terminal>();
            CreateTable<ServerUser>();
            CreateTable<UsersLocations>();
            CreateTable<ServerCertificate>();
            CreateTable<Subscription>();
            CreateTable<ServerInvoiceCounter>();
            CreateTable<Tax>();
            CreateTable<Device>();
            CreateTable<Session>();
            CreateTable<Lookup>();
            CreateTable<Terms>();
            CreateTable<TableVersion>();
            CreateTable<CompanySetting>();
            CreateTable<ItemCategory>();
            CreateTable<UnitOfMeasure>();
            CreateTable<ServerItem>();
            CreateTable<ItemPart>();
            CreateTable<Tag>();
            CreateTable<CreditCard>();
            CreateTable<Customer>();
            CreateTable<SpecialOffer>();
            CreateTable<SpecialOfferItems>();
            CreateTable<SpecialOfferLocations>();
            CreateTable<SpecialOfferTriggers>();
            CreateTable<Notification>();
            CreateTable<ServerQuotationCounter>();
            CreateTable<Invoice>();
            CreateTable<InvoiceDetail>();
            CreateTable<InvoiceTax>();
            CreateTable<InvoiceTag>();
            CreateTable<Quotation>();
            CreateTable<QuotationDetail>();
            CreateTable<QuotationTax>();
            CreateTable<ClientLog>();
            CreateTable<ClientConfiguration>();
            CreateTable<TerminalClosure>();
            CreateTable<ServerQuotation>();
            CreateTable<PayCekPayment>();
            if (Table<Lookup>().Count() == 0)
                Seed.Fill(this);
        }

        /// <summary>
        /// The session named by the X-Session-ID header; an unknown one is refused with 401.
        /// </summary>
        public Session Session => Find<Session>((string)Request.Headers["X-Session-ID"]) ?? throw new Refused(401, "Nepoznata sesija.");

        public ServerCompany Company(int id) => Find<ServerCompany>(id);

        /// <summary>
        /// Inserts the row under the next free key of its table and gives it back.
        /// </summary>
        public T Add<T>(T row)
        {
            var map = GetMapping<T>();
            map.PK.SetValue(row, ExecuteScalar<int>("select coalesce(max(" + map.PK.Name + "), 0) + 1 from " + map.TableName));
            Insert(row);
            return row;
        }
    }
}
