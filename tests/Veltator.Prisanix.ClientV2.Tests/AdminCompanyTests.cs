/*
 * Drives the terminal's administration screens end to end and checks what each save leaves on the
 * server and on the device. Every test opens a section through Open and then acts through _driver.
 * It taps, types, picks files and answers dialogs by their visible text or control name. It then
 * reads the screen, the server tables (always inside lock (Server)) and the local tables. Until
 * sits between a save and the checks that follow it. Changes made on the server side reach the
 * device only through Sync, which ChangeCompany calls after its update.
 */
using System.Linq;
using PosServer;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The mini-admin's company sections from the terminal of TerminalTestBase,
    /// whose default user Ana is the company's administrator. The server also holds Marko, a
    /// cashier of a location that is archived, so that the device doesn't know it; the company is
    /// not fiscal yet.
    /// </summary>
    public class AdminCompanyTests : TerminalTestBase
    {
        /// <summary>
        /// The cashier's only role is on the archived location, which is what makes that user
        /// locked in the second test. Both IsFiscal flags start false, so the certificate test can
        /// see its answer turn them on.
        /// </summary>
        protected override void Seed(Db db, int companyID, int unitID)
        {
            var archived = db.Add(new Location { CompanyID = companyID, Code = "9", Name = "Stari dućan", Archived = true });
            var marko = db.Add(new ServerUser { CompanyID = companyID, Name = "Marko Marić", OIB = "12345678903", PosPin = "3333", TerminalCode = "MM", IsActive = true });
            db.Add(new UsersLocations { UserID = marko.ID, LocationID = archived.ID, Role = "Blagajnik" });
            var company = db.Company(companyID);
            company.IsFiscal = false;
            db.Update(company);
            var location = db.Table<Location>().First(l => l.CompanyID == companyID);
            location.IsFiscal = false;
            db.Update(location);
        }

        /// <summary>
        /// The screen once the dialog has closed and it shows the text: a save waits a second
        /// before it asks the server.
        /// </summary>
        private string Until(string text)
        {
            var screen = _driver.Show();
            // Polls at most 50 times, 100 ms apart, so about five seconds. It goes on while a
            // dialog line is on screen or the text is still missing. On timeout it still returns
            // the last screen, leaving the failure to the caller's assert. Callers that ignore the
            // result rely on their later checks to fail instead.
            for (var i = 0; i < 50 && (screen.Contains("\nDialog ") || !screen.Contains(text)); i++, screen = _driver.Show())
                System.Threading.Thread.Sleep(100);
            return screen;
        }

        /// <summary>
        /// Changes the company on the server, and the device syncs.
        /// </summary>
        private void ChangeCompany(System.Action<ServerCompany> change)
        {
            lock (Server)
            {
                // Takes the last company row, which these tests treat as the terminal's. The
                // change is stored under the lock before Sync, so the device pulls the new state.
                var company = Server.Table<ServerCompany>().ToList().Last();
                change(company);
                Server.Update(company);
            }
            Sync();
        }

        private void Open(string section)
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            _driver.Tap(section);
        }

        [Fact]
        public void A_new_cashier_is_saved_on_the_server_and_locally_and_the_edited_administrator_is_logged_on_again()
        {
            Open("Korisnici");
            _driver.Tap("Novi korisnik");
            _driver.Type("ceUserName", "Ivo Ivić");
            _driver.Type("ceOIB", "69435151530");
            _driver.Type("ceTerminalCode", "II");
            _driver.Type("cePosPin", "2222");
            _driver.Tap("Spremi");
            // The list row shows the user with their location; waiting for it also waits out the
            // save.
            Assert.Contains("Ivo Ivić | (1) Caffe", Until("Ivo Ivić | (1) Caffe"));
            int id;
            lock (Server)
            {
                // A cashier created from the device gets neither a username nor a password hash on
                // the server, only the PIN.
                var ivo = Server.Table<ServerUser>().Single(u => u.Name == "Ivo Ivić");
                Assert.Null(ivo.Username);
                Assert.Null(ivo.PasswordHash);
                id = ivo.ID;
                // Exactly one location role is linked to the new user.
                Assert.Single(Server.Table<UsersLocations>().Where(ul => ul.UserID == id));
            }
            // The local row is found by the server's ID, so the device stores the user under the
            // same key.
            Assert.Equal("2222", Local.Find<User>(id).PosPin);
            Assert.Single(Local.Table<UsersLocations>().Where(ul => ul.UserID == id));

            // Edits the logged-on administrator; the operator line on the cash screen then shows
            // the new name, so the running session picks up the edit.
            _driver.Tap("Ana Anić (administrator)");
            _driver.Type("ceUserName", "Ana Horvat");
            _driver.Type("ceOIB", "11111111119");
            _driver.Type("ceTerminalCode", "AH");
            _driver.Tap("Spremi");
            Until("Ana Horvat (administrator)");
            _driver.Tap("Povratak na blagajnu");
            Assert.Contains("Operater: Ana Horvat", _driver.Show());
        }

        [Fact]
        public void An_administrator_can_neither_disable_themselves_nor_drop_the_current_location_and_a_user_of_an_unknown_location_is_locked()
        {
            Open("Korisnici");
            _driver.Tap("Ana Anić (administrator)");
            // Unticking is refused with a message; after the answer the box is still ticked, as
            // the next assert checks.
            _driver.Tap("chkIsActive");
            Assert.Contains("Ne možete samome sebi onemogućiti rad.", _driver.Show());
            _driver.Answer("U redu");
            Assert.Contains("CheckBox [x] [chkIsActive]", _driver.Show());
            // Taking away the current location in the edit form is refused too.
            _driver.Tap("(1) Caffe#2");
            Assert.Contains("Ne možete samome sebi ukloniti pravo rada na trenutnoj lokaciji.", _driver.Show());
            _driver.Answer("OK");
            // Cancelling leaves the form without saving either refused change.
            _driver.Tap("Odustani");

            // This is the user whose only location is archived. Opening them is refused outright,
            // and once answered no dialog stays open.
            _driver.Tap("Marko Marić");
            Assert.Contains("Izmjena korisnika nije moguća.", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("Dialog", _driver.Show());
        }

        [Fact]
        public void The_receipt_texts_of_a_location_reach_the_server_and_the_local_location()
        {
            Open("Tekst na vrhu/dnu računa");
            _driver.Tap("(1) Caffe");
            _driver.Type("ceInvoiceHeaderText1", "Caffe bar Ana");
            _driver.Type("ceInvoiceFooterText1", "Hvala na posjeti!");
            _driver.Tap("Spremi");
            Assert.Contains("Hvala na posjeti!", Until("Hvala na posjeti!"));
            // The current location's ID, taken from the terminal settings, is the key on the
            // server, in the local table and in the settings.
            var id = _driver.Resolve<ISettings>().Location.ID;
            lock (Server)
                Assert.Equal("Hvala na posjeti!", Server.Find<Location>(id).InvoiceFooterText1);
            Assert.Equal("Caffe bar Ana", Local.Find<Location>(id).InvoiceHeaderText1);
            // The settings' own location object gets the new footer as well as the table row.
            Assert.Equal("Hvala na posjeti!", _driver.Resolve<ISettings>().Location.InvoiceFooterText1);
        }

        [Fact]
        public void A_certificate_is_picked_checked_by_its_password_and_saved_turning_fiscalization_on()
        {
            // The second argument is the password the save accepts later, as the wrong and the
            // right attempt show.
            var file = RegistrationTests.MakeCertificate(_folder, "certifikat");
            Open("FINA certifikati");
            _driver.Tap("Učitaj certifikat");
            _driver.Tap("Odaberi certifikat");
            _driver.Pick(file);
            _driver.Type("cePassword", "krivo");
            _driver.Tap("Spremi");
            // A wrong password is caught before anything is stored on either side.
            Assert.Contains("Neispravna lozinka!", _driver.Show());
            _driver.Type("cePassword", "certifikat");
            _driver.Tap("Spremi");
            Assert.Contains("Želite li uključiti fiskalizaciju?", _driver.Show());
            _driver.Answer("Da, uključi");
            Until("Trenutni");
            int id;
            lock (Server)
            {
                id = Server.Table<ServerCertificate>().Single().ID;
                Assert.True(Server.Table<ServerCompany>().ToList().Last().IsFiscal);
            }
            // The local copy of the certificate keeps its private key.
            Assert.NotNull(Local.Find<Certificate>(id).PrivateKey);
            // The fiscal flags set on the server reach the device only on the next sync; after it,
            // both the company and the location are fiscal locally.
            Sync();
            Assert.True(Local.Table<Company>().First().IsFiscal);
            Assert.True(Local.Table<Location>().First().IsFiscal);
        }

        [Fact]
        public void A_demo_company_cannot_load_a_certificate()
        {
            Open("FINA certifikati");
            // The company turns demo after the section is already open, so the refusal must come
            // from data read at save time, not when the screen opened.
            ChangeCompany(company => company.IsDemo = true);
            _driver.Tap("Učitaj certifikat");
            _driver.Tap("Odaberi certifikat");
            _driver.Pick(RegistrationTests.MakeCertificate(_folder, "certifikat"));
            _driver.Type("cePassword", "certifikat");
            _driver.Tap("Spremi");
            Assert.Contains("Certifikat nije moguće učitati u demo tvrtku!", _driver.Show());
            _driver.Answer("U redu");
            // The refused certificate is stored neither locally nor on the server.
            Assert.Empty(Local.Table<Certificate>().ToList());
            lock (Server)
                Assert.Empty(Server.Table<ServerCertificate>().ToList());
        }

        [Fact]
        public void The_company_settings_are_saved_on_the_server_and_locally_and_the_terminal_offers_the_residence_tax()
        {
            Open("Dodatne postavke");
            _driver.Tap("Uredi");
            _driver.Tap("chkResidenceTaxModule");
            _driver.Type("pckResidenceTaxAdults", "Kava");
            _driver.Type("pckResidenceTaxChildren", "Kava");
            _driver.Tap("Spremi");
            // Picking the same item for adults and children is refused on save.
            Assert.Contains("Odabrani artikli moraju biti različiti!", _driver.Show());
            _driver.Type("pckResidenceTaxChildren", "Čaj");
            _driver.Tap("chkRequireR1R2BuyerInfo");
            _driver.Tap("chkAnchorInvoiceFooterAtBottom");
            _driver.Type("entUserDefinedBuyersName", "GOST");
            _driver.Type("pckFiscalizeQuotations", "Da");
            _driver.Tap("Spremi");
            Until("GOST");
            lock (Server)
            {
                var settings = Server.Table<CompanySetting>().ToList().Last();
                Assert.True(settings.ResidenceTaxModule && settings.RequireR1R2BuyerInfo && settings.AnchorInvoiceFooterAtBottom);
                Assert.Equal("GOST", settings.UserDefinedBuyersName);
                // The yes choice is stored as 1 on the company row, not on the settings row.
                Assert.Equal(1, Server.Table<ServerCompany>().ToList().Last().FiscalizeQuotations);
            }
            var local = Local.Table<CompanySetting>().Single();
            // Locally the adult and child residence-tax items stay different.
            Assert.NotEqual(local.ResidenceTaxAdultsID, local.ResidenceTaxChildrenID);
            Assert.Equal(1, Local.Table<Company>().First().FiscalizeQuotations);
            _driver.Tap("Povratak na blagajnu");
            // With the module on, the cash screen offers the residence tax.
            Assert.Contains("Boravišna pristojba", _driver.Show());
        }

        [Fact]
        public void A_paid_subscription_is_extended_by_an_unpaid_renewal()
        {
            // The latest subscription is marked active on the server and synced, so the renewal
            // extends it.
            Subscription paid;
            lock (Server)
            {
                paid = Server.Table<Subscription>().ToList().Last();
                paid.SubscriptionStatus = "Aktivno";
                Server.Update(paid);
            }
            Sync();
            Open("Pretplate");
            _driver.Tap("Produlji");
            // Picks the twelve-month option and then accepts the terms.
            _driver.Answer("12 mjeseci – 120,00 €");
            _driver.Answer("Prihvaćam");
            var screen = Until("Neplaćeno");
            lock (Server)
            {
                var renewal = Server.Table<Subscription>().ToList().Last();
                Assert.Equal("Neplaćeno", renewal.SubscriptionStatus);
                // The renewal row shows payment number, a dash, quantity 1, price and the start
                // date, all in Croatian local time.
                Assert.Contains(renewal.PaymentNumber + " | - | 1 | 120,00 € | " + renewal.ValidFrom.Value.ToCroatianTime().ToString("dd.MM.yyyy."), screen);
                // The active row counts whole days from today to its end date; an end date 30 days
                // after today reads "Za 30 dana".
                Assert.Contains($"| Aktivno | Za {(paid.ValidTo.Value.ToCroatianTime().Date - System.DateTime.Today).Days} dana", screen);
                // The renewal starts one day after the first subscription row ends, both compared
                // in Croatian time.
                Assert.Equal(Server.Table<Subscription>().ToList().First().ValidTo.Value.ToCroatianTime().AddDays(1), renewal.ValidFrom.Value.ToCroatianTime());
            }
            // The device ends up with both the active subscription and the renewal.
            Assert.Equal(2, Local.Table<CompanySubscription>().Count());
        }

        [Fact]
        public void The_web_administration_shows_the_company_address_and_opens_it_in_the_browser()
        {
            Open("Web administracija");
            Assert.Contains("\"http://127.0.0.1:5080/admin/69696969694\" [lblAdminUrl]", _driver.Show());
            // Console output is captured because the platform writes the opened address there. The
            // finally block restores the real writer even if the tap throws.
            var console = System.Console.Out;
            var written = new System.IO.StringWriter();
            System.Console.SetOut(written);
            try
            {
                _driver.Tap("Otvori web administraciju");
                _driver.Show();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Contains("Browser: http://127.0.0.1:5080/admin/69696969694", written.ToString());
        }
    }
}
