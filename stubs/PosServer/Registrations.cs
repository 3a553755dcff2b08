// Stands in for the back-end server's registration and setup operations: lookups, registering a
// company (confirmed through the link that the e-mail would carry, written to the console here),
// web login, binding a device to a terminal, demo companies and terminal sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public record Oib(string OIB);
    public record CompanyArgs(int CompanyID);
    public record LocationArgs(int LocationID);
    public record Login(string OIB, string Username, string Password);
    public record Bind(int LocationID, int TerminalID, int ClientID, string PlatformInfo);
    public record DemoArgs(int LocationID, int ClientID, string PlatformInfo);
    public record SessionArgs(int CompanyID, int LocationID, int TerminalID, string RegistrationKey);
    public record NewCompany(string Name, string OIB, string Address, string City, string ZipCode, string Phone, bool? IsTaxPayer, bool? IsFiscal);
    public record NewUser(string Name, string OIB, string TerminalCode, string PosPin, string Password, string Email, bool? IsAdmin, List<string> AllowedLocationCodes);
    public record NewLocation(string Name, string Code, string StreetName, string StreetNumber, string StreetNumberAddition, string ZipCode, string City, int? BusinessType);
    public record NewTerminal(string Name, long? Code, DateTimeOffset? SubscriptionValidFrom, int? SubscriptionDurationMonths, int? NextInvoiceNumber);
    public record NewCertificate(string FileName, string Base64File, string Password);
    public record Setup(NewCompany Company, NewUser Administrator, NewLocation Location, NewTerminal Terminal, List<NewUser> Users, NewCertificate Certificate, string ClientType, string PlatformInfo);
    public record SetupArgs(Setup Data);

    public static class Registrations
    {
        public static void Map(Api api)
        {
            api.Post("GetRegistrationLookupsAndInfo", (None a, Db db) => new
            {
                LocationBusinessTypes = Lookups(db, "BusinessType"),
                TerminalDeviceTypes = Lookups(db, "TerminalDeviceType"),
                ReferralOrigins = Lookups(db, "ReferralOrigin"),
                SubscriptionDurations = Lookups(db, "SubscriptionDuration"),
                ClientTypes = Lookups(db, "ClientType"),
                TermsAndConditionsInfo = TermsInfo(db)
            });
            api.Post("IsCompanyAlreadyRegistered", (Oib a, Db db) => Registered(db, a.OIB) != null);
            api.Post("RegistrationAndSetup", (SetupArgs a, Db db) => Register(db, a.Data));
            api.Post("IsCompanyRegistrationConfirmed", (CompanyArgs a, Db db) => db.Company(a.CompanyID)?.IsConfirmed == true);
            api.Post("SendConfirmationEmails", (CompanyArgs a, Db db) => SendConfirmation(db, db.Company(a.CompanyID)));
            api.App.MapGet("/confirm/{key}", (string key, Db db) =>
            {
                lock (db)
                {
                    var company = db.Table<ServerCompany>().FirstOrDefault(c => c.ConfirmationKey == key);
                    if (company == null)
                        return Results.NotFound();
                    company.IsConfirmed = true;
                    db.Update(company);
                    return Results.Text("Registracija tvrtke " + company.Name + " je potvrđena.");
                }
            });
            api.App.MapGet("/terms.pdf", (Db db) =>
            {
                lock (db)
                    return Results.File(Pdf.FromText(db.Table<Terms>().OrderByDescending(t => t.ID).First().Text), "application/pdf");
            });
            api.Post("LoginExtended", (Login a, Db db) => LogIn(db, a));
            api.Post("LoginCheck", (Login a, Db db) => LoginUser(db, a) != null);
            api.Post("GetLocations", (None a, Db db) => Locations(db, db.Session.CompanyID));
            api.Post("GetTerminals", (LocationArgs a, Db db) =>
            {
                var session = db.Session;
                return db.Table<Terminal>().Where(t => t.CompanyID == session.CompanyID && t.LocationID == a.LocationID).ToList();
            });
            api.Post("RegisterExistingTerminal", (Bind a, Db db) =>
            {
                var session = db.Session;
                var terminal = db.Table<Terminal>().FirstOrDefault(t => t.ID == a.TerminalID && t.LocationID == a.LocationID && t.CompanyID == session.CompanyID);
                return terminal == null ? new { Error = "Odabrana blagajna ne postoji." } : BindDevice(db, terminal, a.ClientID, a.PlatformInfo);
            });
            api.Post("GetDemoLocationList", (None a, Db db) => Locations(db, db.Table<ServerCompany>().First(c => c.IsDemoTemplate).ID));
            api.Post("RequestNewDemoCompanyRegistration", (DemoArgs a, Db db) => NewDemoCompany(db, a));
            api.Post("OpenTerminalSession", (SessionArgs a, Db db) =>
            {
                var device = db.Find<Device>(a.RegistrationKey ?? "");
                if (device == null || device.CompanyID != a.CompanyID || device.LocationID != a.LocationID || device.TerminalID != a.TerminalID || db.Company(a.CompanyID).IsConfirmed != true)
                    throw new Refused(401, "Registracija uređaja nije valjana ili tvrtka još nije potvrđena.");
                return NewSession(db, a.CompanyID, null, a.LocationID, a.TerminalID);
            });
        }

        private static List<Lookup> Lookups(Db db, string kind) => db.Table<Lookup>().Where(l => l.Kind == kind).ToList();

        private static object TermsInfo(Db db)
        {
            var terms = db.Table<Terms>().OrderByDescending(t => t.ID).First();
            var pdf = Pdf.FromText(terms.Text);
            var request = db.Request;
            return new { DocumentUrl = request.Scheme + "://" + request.Host + "/terms.pdf", terms.DocumentDate, terms.FileName, FileSize = pdf.Length, DocumentPDF = pdf };
        }

        /// <summary>
        /// A company already registered under this OIB; demo companies don't count.
        /// </summary>
        private static ServerCompany Registered(Db db, string oib) => db.Table<ServerCompany>().FirstOrDefault(c => c.OIB == oib && !c.IsDemo);

        private static object Register(Db db, Setup data)
        {
            if (Registered(db, data.Company.OIB) != null)
                return new { Error = "Tvrtka s unesenim OIB-om već je registrirana!" };
            ServerCertificate certificate = null;
            if (data.Certificate?.Base64File != null)
            {
                try
                {
                    var x509 = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(data.Certificate.Base64File), data.Certificate.Password, X509KeyStorageFlags.Exportable);
                    certificate = new ServerCertificate { FileName = data.Certificate.FileName, ValidFrom = x509.NotBefore, ValidTo = x509.NotAfter, PrivateKey = x509.GetRSAPrivateKey().ExportPkcs8PrivateKeyPem() };
                }
                catch (CryptographicException)
                {
                    return new { Error = "Certifikat nije moguće otvoriti: neispravna datoteka ili lozinka." };
                }
            }
            var c = data.Company;
            var company = db.Add(new ServerCompany { Name = c.Name, OIB = c.OIB, Address = c.Address, Place = c.City, ZipCode = c.ZipCode, Phone = c.Phone, Email = data.Administrator.Email, IsTaxPayer = c.IsTaxPayer == true, IsFiscal = c.IsFiscal == true, Permalink = c.OIB, ConfirmationKey = Guid.NewGuid().ToString("N") });
            var l = data.Location;
            var location = db.Add(new Location { CompanyID = company.ID, Name = l.Name, Code = l.Code, StreetName = l.StreetName, StreetNumber = l.StreetNumber, StreetNumberAdition = l.StreetNumberAddition, ZIPCode = l.ZipCode, City = l.City, BusinessType = l.BusinessType, IsDefault = true, IsFiscal = company.IsFiscal, ActivationDate = DateTimeOffset.Now });
            var t = data.Terminal;
            var terminal = db.Add(new Terminal { CompanyID = company.ID, LocationID = location.ID, Name = t.Name, Code = t.Code ?? 1, IsEnabled = true, SupportsOffline = true });
            db.Add(new ServerInvoiceCounter { TerminalID = terminal.ID, CounterYear = DateTime.Now.Year, NextNumber = t.NextInvoiceNumber ?? 1 });
            // With no password chosen in the wizard, the web password is made here and goes out
            // with the confirmation, which this stand-in writes to its console.
            var password = string.IsNullOrEmpty(data.Administrator.Password) ? Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant() : data.Administrator.Password;
            var admin = AddUser(db, company, location, data.Administrator with { IsAdmin = true, Password = password });
            if (password != data.Administrator.Password)
                Console.WriteLine("Lozinka za prijavu (" + admin.Username + "): " + password);
            foreach (var user in data.Users ?? new List<NewUser>())
                AddUser(db, company, location, user);
            if (certificate != null)
            {
                certificate.CompanyID = company.ID;
                db.Add(certificate);
            }
            var from = (t.SubscriptionValidFrom ?? DateTimeOffset.Now).ToCroatianTimeOffset().Date;
            var months = t.SubscriptionDurationMonths ?? 12;
            var subscription = db.Add(new Subscription { CompanyID = company.ID, SubscriptionLength = months, ValidFrom = from.FromCroatianTime(), ValidTo = from.AddMonths(months).AddDays(-1).FromCroatianTime(), IncludedTerminals = 1, UsedTerminalSlots = 1, SubscriptionStatus = "Neplaćeno", ValidFromDateString = from.ToString("dd.MM.yyyy."), ValidToDateString = from.AddMonths(months).AddDays(-1).ToString("dd.MM.yyyy.") });
            subscription.PaymentNumber = company.ID + "-" + subscription.ID;
            db.Update(subscription);
            var device = BindDevice(db, terminal, data.ClientType == null ? 0 : (int)Enum.Parse<ClientType>(data.ClientType), data.PlatformInfo);
            SendConfirmation(db, company);
            return new
            {
                CompanyID = company.ID,
                LocationID = location.ID,
                TerminalID = terminal.ID,
                UserID = admin.ID,
                device.RegistrationKey,
                admin.Username,
                admin.PosPin,
                SubscriptionID = subscription.ID,
                SubscriptionInfo = "Pretplata na " + months + " mj. (" + subscription.ValidFromDateString + " - " + subscription.ValidToDateString + "), poziv na broj " + subscription.PaymentNumber + ": čeka uplatu."
            };
        }

        /// <summary>
        /// The user signs in to the web with the e-mail address; one without a password (the
        /// client's "$pos-only$") logs on only by PIN on the terminals. Admins may use every
        /// location, the others the locations whose codes they are given.
        /// </summary>
        private static ServerUser AddUser(Db db, ServerCompany company, Location location, NewUser data)
        {
            var hasPassword = !string.IsNullOrEmpty(data.Password) && data.Password != "$pos-only$";
            var user = db.Add(new ServerUser { CompanyID = company.ID, CompanyName = company.Name, Name = data.Name, OIB = data.OIB, Email = data.Email, Username = data.Email, PosPin = data.PosPin, TerminalCode = data.TerminalCode, IsAdmin = data.IsAdmin == true, IsActive = true, IsDefault = data.IsAdmin == true, ActivationTime = DateTimeOffset.Now, PasswordHash = hasPassword ? Hash(data.Password) : null });
            if (user.IsAdmin || data.AllowedLocationCodes?.Contains(location.Code) == true)
                db.Add(new UsersLocations { UserID = user.ID, LocationID = location.ID, Role = user.IsAdmin ? "Admin" : "Blagajnik" });
            return user;
        }

        private static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));

        private static object SendConfirmation(Db db, ServerCompany company)
        {
            if (company == null)
                throw new Refused(404, "Tvrtka ne postoji.");
            Console.WriteLine("Potvrda registracije za " + company.Email + ": " + db.Request.Scheme + "://" + db.Request.Host + "/confirm/" + company.ConfirmationKey);
            return null;
        }

        private static ServerUser LoginUser(Db db, Login a)
        {
            var company = Registered(db, a.OIB);
            var user = company == null ? null : db.Table<ServerUser>().FirstOrDefault(u => u.CompanyID == company.ID && u.Username == a.Username && u.IsActive && !u.Archived);
            return user?.PasswordHash != null && user.PasswordHash == Hash(a.Password ?? "") ? user : null;
        }

        private static object LogIn(Db db, Login a)
        {
            var user = LoginUser(db, a);
            if (user == null)
                return new { Error = "Neispravan OIB, korisničko ime ili lozinka." };
            var company = db.Company(user.CompanyID);
            if (!company.IsConfirmed || company.IsDisabled)
                return new { Error = company.IsDisabled ? "Tvrtka je onemogućena." : "Registracija tvrtke još nije potvrđena." };
            return new { UserID = user.ID, SessionID = NewSession(db, company.ID, user.ID, 0, 0) };
        }

        private static string NewSession(Db db, int companyID, int? userID, int locationID, int terminalID)
        {
            var session = new Session { ID = Guid.NewGuid().ToString("N"), CompanyID = companyID, UserID = userID, LocationID = locationID, TerminalID = terminalID, Created = DateTimeOffset.Now };
            db.Insert(session);
            return session.ID;
        }

        private static List<Location> Locations(Db db, int companyID) => db.Table<Location>().Where(l => l.CompanyID == companyID && !l.Archived).ToList();

        /// <summary>
        /// Binds the device to the terminal under a new key; the key of a device bound to it
        /// before stops opening sessions.
        /// </summary>
        private static Device BindDevice(Db db, Terminal terminal, int clientType, string platformInfo)
        {
            db.Execute("delete from Device where TerminalID = ?", terminal.ID);
            var device = new Device { RegistrationKey = Guid.NewGuid().ToString("N"), CompanyID = terminal.CompanyID, LocationID = terminal.LocationID, TerminalID = terminal.ID, ClientType = clientType, PlatformInfo = platformInfo, Created = DateTimeOffset.Now };
            db.Insert(device);
            return device;
        }

        /// <summary>
        /// A new demo company copied from the demo template: the chosen location with its
        /// terminals, categories and items, the users and the units of measure.
        /// </summary>
        private static object NewDemoCompany(Db db, DemoArgs a)
        {
            var template = db.Table<ServerCompany>().First(c => c.IsDemoTemplate);
            var location = db.Table<Location>().FirstOrDefault(l => l.ID == a.LocationID && l.CompanyID == template.ID);
            if (location == null)
                return new { Error = "Odabrana demo lokacija ne postoji." };
            var users = db.Table<ServerUser>().Where(u => u.CompanyID == template.ID).ToList();
            var links = db.Table<UsersLocations>().Where(ul => ul.LocationID == location.ID).ToList();
            var terminals = db.Table<Terminal>().Where(t => t.LocationID == location.ID).ToList();
            var units = db.Table<UnitOfMeasure>().Where(u => u.CompanyID == template.ID).ToList();
            var categories = db.Table<ItemCategory>().Where(c => c.LocationID == location.ID).ToList();
            var items = db.Table<ServerItem>().Where(i => i.LocationID == location.ID).ToList();
            template.IsDemoTemplate = false;
            var company = db.Add(template);
            location.CompanyID = company.ID;
            db.Add(location);
            foreach (var user in users)
            {
                var templateUserID = user.ID;
                user.CompanyID = company.ID;
                db.Add(user);
                foreach (var link in links.Where(ul => ul.UserID == templateUserID))
                    db.Add(new UsersLocations { UserID = user.ID, LocationID = location.ID, Role = link.Role });
            }
            foreach (var terminal in terminals)
            {
                terminal.CompanyID = company.ID;
                terminal.LocationID = location.ID;
                db.Add(terminal);
            }
            var unitIDs = new Dictionary<int, int>();
            foreach (var unit in units)
            {
                var templateUnitID = unit.ID;
                unit.CompanyID = company.ID;
                unitIDs[templateUnitID] = db.Add(unit).ID;
            }
            var categoryIDs = new Dictionary<int, int>();
            foreach (var category in categories)
            {
                var templateCategoryID = category.ID;
                category.CompanyID = company.ID;
                category.LocationID = location.ID;
                categoryIDs[templateCategoryID] = db.Add(category).ID;
            }
            foreach (var item in items)
            {
                item.CompanyID = company.ID;
                item.LocationID = location.ID;
                item.CategoryID = item.CategoryID == null ? null : categoryIDs[item.CategoryID.Value];
                item.UnitOfMeasureID = unitIDs[item.UnitOfMeasureID];
                db.Add(item);
            }
            return BindDevice(db, terminals.First(), a.ClientID, a.PlatformInfo);
        }
    }
}
