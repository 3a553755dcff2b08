// Stands in for the back-end server's starting data: the Croatian tax groups, the lookups that
// registration offers, the terms and conditions, and the demo company (with its catalogue) that demo
// registrations copy.
using System;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    public static class Seed
    {
        public static void Fill(Db db)
        {
            var validFrom = new DateTimeOffset(2013, 1, 1, 0, 0, 0, TimeSpan.FromHours(1));
            foreach (var (group, pdv, pnp) in new (int, decimal, decimal?)[] { (1, 25m, null), (2, 13m, null), (3, 5m, null), (4, 0m, null), (5, 25m, 3m), (6, 13m, 3m) })
            {
                var name = "PDV " + pdv + " %" + (pnp == null ? "" : " + PNP " + pnp + " %");
                db.Insert(new Tax { TaxGroupID = group, Name = name, ValidFrom = validFrom, PDVID = (int)pdv, PDVCode = "PDV", PDVName = "PDV " + pdv + " %", PDVPercent = pdv, PDVType = "PDV", PNPID = pnp == null ? null : 100, PNPCode = pnp == null ? null : "PNP", PNPName = pnp == null ? null : "PNP " + pnp + " %", PNPPercent = pnp, PNPType = pnp == null ? null : "PNP" });
            }
            Lookups(db, "BusinessType", "Ugostiteljstvo", "Trgovina", "Usluge", "Proizvodnja", "Ostalo");
            Lookups(db, "TerminalDeviceType", "Windows računalo", "Android tablet", "Android mobitel");
            Lookups(db, "ReferralOrigin", "Internet tražilica", "Društvene mreže", "Preporuka poznanika", "Knjigovođa", "Sajam", "Ostalo");
            foreach (var months in new[] { 1, 6, 12, 24 })
                db.Insert(new Lookup { Kind = "SubscriptionDuration", ID = months, Name = months + (months == 1 ? " mjesec" : months < 5 ? " mjeseca" : " mjeseci") });
            db.Insert(new Lookup { Kind = "ClientType", ID = 2, Name = "Windows" });
            db.Insert(new Lookup { Kind = "ClientType", ID = 4, Name = "Android" });
            foreach (var card in new[] { "Visa", "Mastercard", "Maestro", "American Express", "Diners" })
                db.Add(new CreditCard { Name = card });
            db.Insert(new Terms
            {
                DocumentDate = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.FromHours(1)),
                FileName = "Uvjeti korištenja.pdf",
                Text = "Uvjeti korištenja usluge\n\n1. Usluga obuhvaća blagajnički program i poslužitelj koji čuva podatke tvrtke.\n"
                    + "2. Korisnik odgovara za točnost podataka o tvrtki, lokacijama, korisnicima i certifikatu.\n"
                    + "3. Pretplata se plaća unaprijed za odabrano razdoblje; neplaćena pretplata ne produljuje korištenje.\n"
                    + "4. Računi izdani u demo tvrtki nisu prijavljeni Poreznoj upravi.\n"
                    + "5. Podaci se obrađuju samo radi pružanja usluge."
            });
            var demo = db.Add(new ServerCompany { Name = "Demo d.o.o.", OIB = "12345678903", Address = "Ilica 1", ZipCode = "10000", Place = "Zagreb", IsDemo = true, IsDemoTemplate = true, IsConfirmed = true, IsTaxPayer = true });
            var admin = db.Add(new ServerUser { CompanyID = demo.ID, CompanyName = demo.Name, Name = "Demo korisnik", Username = "demo", PosPin = "1234", IsAdmin = true, IsActive = true, IsDefault = true });
            foreach (var (code, name, type) in new[] { ("1", "Caffe bar", 1), ("2", "Trgovina", 2) })
            {
                var location = db.Add(new Location { CompanyID = demo.ID, Code = code, Name = name, StreetName = "Ilica", StreetNumber = "1", ZIPCode = "10000", City = "Zagreb", BusinessType = type, IsDefault = code == "1" });
                db.Add(new Terminal { CompanyID = demo.ID, LocationID = location.ID, Code = 1, Name = "Blagajna 1", IsEnabled = true, SupportsOffline = true });
                db.Add(new UsersLocations { UserID = admin.ID, LocationID = location.ID, Role = "Admin" });
            }
            var unit = db.Add(new UnitOfMeasure { CompanyID = demo.ID, Name = "kom" });
            foreach (var (category, items) in new[] { ("Pića", new[] { ("1", "Kava", 1.5m), ("2", "Čaj", 1.2m) }), ("Hrana", new[] { ("3", "Kroasan", 2m), ("10", "Sendvič", 3.5m) }) })
            {
                var categoryID = db.Add(new ItemCategory { CompanyID = demo.ID, Name = category, TaxGroupID = 1 }).ID;
                foreach (var (code, name, price) in items)
                    db.Add(new ServerItem { CompanyID = demo.ID, ItemTypeID = 1, Code = code, Barcode = "38500" + code.PadLeft(2, '0'), Name = name, RetailPrice = price, CategoryID = categoryID, TaxGroupID = 1, UnitOfMeasureID = unit.ID });
            }
        }

        private static void Lookups(Db db, string kind, params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
                db.Insert(new Lookup { Kind = kind, ID = i + 1, Name = names[i] });
        }
    }
}
