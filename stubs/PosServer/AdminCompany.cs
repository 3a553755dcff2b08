// Stands in for the back-end server's mini-admin operations on the company: users and their
// locations, the receipt texts of each location, the fiscal certificate, the company's additional
// settings and the renewal of subscriptions, with the reads they call. Each Admin_ call is mapped
// by AdminPost (Admin.cs), which refuses any caller but an active administrator of the company.
// Each change goes through Db, which bumps its table's version, so the company's other devices get
// it at their next sync.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record UserLocationEdit(int? ID, bool? Selected);
    public record UserEdit(int? ID, string Name, string OIB, string Email, string Username, string Lozinka, string PosPin, string TerminalCode, bool? IsActive, bool? IsAdmin, bool? IsDefault, List<UserLocationEdit> Locations);
    public record UserEditArgs(UserEdit UserEditData);
    public record UserIDArgs(int UserID);
    public record LocationTextsArgs(Location LocationEditData);
    public record CertificateData(string FileName, string Base64File, string Password, bool? EnableFiscalization);
    public record CertificateArgs(CertificateData Data);
    public record CompanySettingsArgs(CompanySetting CompanySettingEditData, int? FiscalizeQuotations);
    public record TerminalsArgs(int NumberOfTerminals);
    public record RenewData(int? SelectedSubscriptionLength, int? NumberOfTerminals, int? SubscriptionID, bool? AreServiceTermsAccepted);
    public record RenewArgs(RenewData SubscriptionRenewEditData);

    public static class AdminCompany
    {
        /// <summary>
        /// The monthly price of one terminal's subscription, VAT included.
        /// </summary>
        public const decimal MonthlyPrice = 10m;

        public static void Map(Api api)
        {
            api.AdminPost("Admin_InsertUser", (UserEditArgs a, Db db) => SaveUser(db, AdminUser(db), a.UserEditData, null));
            api.AdminPost("Admin_UpdateUser", (UserEditArgs a, Db db) =>
            {
                var admin = AdminUser(db);
                var user = db.Table<ServerUser>().FirstOrDefault(u => u.ID == a.UserEditData.ID && u.CompanyID == admin.CompanyID);
                return user == null ? Response.Fail("Korisnik ne postoji.") : SaveUser(db, admin, a.UserEditData, user);
            });
            api.AdminPost("Admin_DeleteUser", (UserIDArgs a, Db db) =>
            {
                var admin = AdminUser(db);
                var user = db.Table<ServerUser>().FirstOrDefault(u => u.ID == a.UserID && u.CompanyID == admin.CompanyID);
                if (user == null || user.ID == admin.ID)
                    return Response.Fail(user == null ? "Korisnik ne postoji." : "Ne možete obrisati sami sebe.");
                foreach (var link in db.Table<UsersLocations>().Where(ul => ul.UserID == user.ID).ToList())
                    db.Delete(link);
                db.Delete(user);
                return Response.Ok(user.ID);
            });
            api.Post("GetLocationsByCompanyID", (None a, Db db) => { var c = db.Session.CompanyID; return db.Table<Location>().Where(l => l.CompanyID == c && !l.Archived).ToList(); });
            api.AdminPost("Admin_UpdateLocationHeaderFooter", (LocationTextsArgs a, Db db) =>
            {
                var t = a.LocationEditData;
                var c = db.Session.CompanyID;
                var location = db.Table<Location>().FirstOrDefault(l => l.ID == t.ID && l.CompanyID == c);
                if (location == null)
                    return Response.Fail("Lokacija ne postoji.");
                (location.InvoiceHeaderText1, location.InvoiceHeaderText2, location.InvoiceHeaderText3, location.InvoiceHeaderText4, location.InvoiceHeaderText5) = (t.InvoiceHeaderText1, t.InvoiceHeaderText2, t.InvoiceHeaderText3, t.InvoiceHeaderText4, t.InvoiceHeaderText5);
                (location.InvoiceFooterText1, location.InvoiceFooterText2, location.InvoiceFooterText3, location.InvoiceFooterText4) = (t.InvoiceFooterText1, t.InvoiceFooterText2, t.InvoiceFooterText3, t.InvoiceFooterText4);
                (location.QuotationHeaderText1, location.QuotationHeaderText2, location.QuotationHeaderText3, location.QuotationHeaderText4, location.QuotationHeaderText5) = (t.QuotationHeaderText1, t.QuotationHeaderText2, t.QuotationHeaderText3, t.QuotationHeaderText4, t.QuotationHeaderText5);
                (location.QuotationFooterText1, location.QuotationFooterText2, location.QuotationFooterText3, location.QuotationFooterText4) = (t.QuotationFooterText1, t.QuotationFooterText2, t.QuotationFooterText3, t.QuotationFooterText4);
                location.SameAsInInvoices = t.SameAsInInvoices;
                db.Update(location);
                return Response.Ok(location.ID);
            });
            api.AdminPost("Admin_InsertCertificate", (CertificateArgs a, Db db) => InsertCertificate(db, db.Company(db.Session.CompanyID), a.Data));
            api.Post("GetCertificateInfo", (None a, Db db) =>
            {
                var c = db.Session.CompanyID;
                var certificate = db.Table<ServerCertificate>().Where(x => x.CompanyID == c).OrderByDescending(x => x.ID).FirstOrDefault();
                return certificate == null ? null : new { certificate.ValidFrom, certificate.ValidTo, certificate.PrivateKey };
            });
            api.AdminPost("Admin_InsertCompanySettings", (CompanySettingsArgs a, Db db) => SaveSettings(db, a));
            api.AdminPost("Admin_UpdateCompanySettings", (CompanySettingsArgs a, Db db) => SaveSettings(db, a));
            api.Post("GetSubscriptionDurationsAndPrices", (TerminalsArgs a, Db db) => db.Table<Lookup>().Where(l => l.Kind == "SubscriptionDuration").ToList()
                .Select(l => new { l.ID, Name = l.Name + " – " + Price(l.ID, a.NumberOfTerminals).ToString("N2", new System.Globalization.CultureInfo("hr-HR")) + " €" }).ToList());
            api.AdminPost("Admin_InsertRenewedSubscription", (RenewArgs a, Db db) => Renew(db, a.SubscriptionRenewEditData));
        }

        /// <summary>
        /// The price of a subscription for the months and terminals, VAT included.
        /// </summary>
        public static decimal Price(int? months, int? terminals) => (months ?? 0) * Math.Max(terminals ?? 1, 1) * MonthlyPrice;

        /// <summary>
        /// The administrator making the call (AdminPost has checked X-Admin-User-ID).
        /// </summary>
        private static ServerUser AdminUser(Db db) => db.Find<ServerUser>(int.Parse(db.Request.Headers["X-Admin-User-ID"]));

        /// <summary>
        /// A new user or the changes of one; "$pos-only$" stands for no web login (username) and
        /// no new password. The user's locations become those ticked, among the company's own.
        /// </summary>
        private static Response SaveUser(Db db, ServerUser admin, UserEdit data, ServerUser user)
        {
            var others = db.Table<ServerUser>().Where(u => u.CompanyID == admin.CompanyID).ToList().Where(u => u.ID != user?.ID).ToList();
            if (others.Any(u => u.PosPin == data.PosPin))
                return Response.Fail("PIN je već zauzet!");
            if (user?.ID == admin.ID && (data.IsActive != true || data.IsAdmin != true))
                return Response.Fail("Ne možete samome sebi ukloniti status administratora ili onemogućiti rad.");
            var company = db.Company(admin.CompanyID);
            user ??= new ServerUser { CompanyID = company.ID, CompanyName = company.Name, ActivationTime = DateTimeOffset.Now };
            (user.Name, user.OIB, user.Email, user.PosPin, user.TerminalCode) = (data.Name, data.OIB, data.Email, data.PosPin, data.TerminalCode);
            (user.IsActive, user.IsAdmin, user.IsDefault) = (data.IsActive == true, data.IsAdmin == true, data.IsDefault == true);
            user.Username = data.Username == "$pos-only$" ? null : data.Username;
            if (data.Lozinka != "$pos-only$" && !string.IsNullOrEmpty(data.Lozinka))
                user.PasswordHash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(data.Lozinka)));
            if (user.Username == null)
                user.PasswordHash = null;
            if (user.ID == 0)
                db.Add(user);
            else
                db.Update(user);
            var locations = db.Table<Location>().Where(l => l.CompanyID == company.ID).ToList().Select(l => l.ID).ToList();
            foreach (var link in db.Table<UsersLocations>().Where(ul => ul.UserID == user.ID).ToList())
                db.Delete(link);
            foreach (var location in (data.Locations ?? new List<UserLocationEdit>()).Where(l => l.Selected == true && locations.Contains(l.ID ?? 0)))
                db.Add(new UsersLocations { UserID = user.ID, LocationID = location.ID.Value, Role = user.IsAdmin ? "Admin" : "Blagajnik" });
            return Response.Ok(user.ID);
        }

        /// <summary>
        /// The company's new certificate, opened with its password; a demo company has none. When
        /// asked, fiscalization is turned on for the company and its locations,
        /// as registration gives the location the company's.
        /// </summary>
        private static Response InsertCertificate(Db db, ServerCompany company, CertificateData data)
        {
            if (company.IsDemo)
                return Response.Fail("Certifikat nije moguće učitati u demo tvrtku!");
            X509Certificate2 x509;
            try
            {
                x509 = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(data.Base64File ?? ""), data.Password, X509KeyStorageFlags.Exportable);
            }
            catch (Exception e) when (e is CryptographicException || e is FormatException)
            {
                return Response.Fail("Certifikat nije moguće otvoriti: neispravna datoteka ili lozinka.");
            }
            var certificate = db.Add(new ServerCertificate { CompanyID = company.ID, FileName = data.FileName, ValidFrom = x509.NotBefore, ValidTo = x509.NotAfter, PrivateKey = x509.GetRSAPrivateKey().ExportPkcs8PrivateKeyPem() });
            if (data.EnableFiscalization == true && !company.IsFiscal)
            {
                company.IsFiscal = true;
                db.Update(company);
                foreach (var location in db.Table<Location>().Where(l => l.CompanyID == company.ID).ToList())
                {
                    location.IsFiscal = true;
                    db.Update(location);
                }
            }
            return Response.Ok(certificate.ID);
        }

        /// <summary>
        /// The company's one settings row, made or changed, and its quotations' fiscalization;
        /// the two residence-tax items must differ.
        /// </summary>
        private static Response SaveSettings(Db db, CompanySettingsArgs a)
        {
            var data = a.CompanySettingEditData;
            if (data.ResidenceTaxAdultsID != null && data.ResidenceTaxAdultsID == data.ResidenceTaxChildrenID)
                return Response.Fail("Odabrani artikli moraju biti različiti!");
            var c = db.Session.CompanyID;
            var stored = db.Table<CompanySetting>().FirstOrDefault(s => s.CompanyID == c);
            data.CompanyID = c;
            data.ID = stored?.ID ?? 0;
            if (stored == null)
                db.Add(data);
            else
                db.Update(data);
            var company = db.Company(c);
            if (a.FiscalizeQuotations != null && company.FiscalizeQuotations != a.FiscalizeQuotations)
            {
                company.FiscalizeQuotations = a.FiscalizeQuotations.Value;
                db.Update(company);
            }
            return Response.Ok(data.ID);
        }

        /// <summary>
        /// A renewal follows the renewed subscription (or starts today when that one has ended),
        /// for the chosen months; it is created unpaid, as billing makes every subscription.
        /// </summary>
        private static Response Renew(Db db, RenewData data)
        {
            var c = db.Session.CompanyID;
            var renewed = db.Table<Subscription>().FirstOrDefault(s => s.ID == data.SubscriptionID && s.CompanyID == c);
            if (renewed == null)
                return Response.Fail("Pretplata ne postoji.");
            if (data.AreServiceTermsAccepted != true)
                return Response.Fail("Za produljenje pretplate potrebno je prihvatiti uvjete korištenja.");
            var months = data.SelectedSubscriptionLength ?? 12;
            var today = DateTimeOffsetExtensions.CurrentCroatianTime().Date;
            var from = new[] { renewed.ValidTo?.ToCroatianTime().Date.AddDays(1) ?? today, today }.Max();
            var to = from.AddMonths(months).AddDays(-1);
            var terminals = data.NumberOfTerminals ?? renewed.IncludedTerminals ?? 1;
            var subscription = db.Add(new Subscription { CompanyID = c, SubscriptionLength = months, ValidFrom = from.FromCroatianTime(), ValidTo = to.FromCroatianTime(), IncludedTerminals = terminals, UsedTerminalSlots = renewed.UsedTerminalSlots, SubscriptionStatus = "Neplaćeno", ValidFromDateString = from.ToString("dd.MM.yyyy."), ValidToDateString = to.ToString("dd.MM.yyyy.") });
            subscription.PaymentNumber = c + "-" + subscription.ID;
            db.Update(subscription);
            return Response.Ok(subscription.ID);
        }
    }
}
