using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Registering a new company from the Welcome page against the server
    /// stand-in on a loopback port, whose console (the confirmation e-mail) the test reads.
    /// </summary>
    public class RegistrationTests : IDisposable
    {
        /// <summary>
        /// Used as the new company's OIB; the first test also inserts it as an existing company, so
        /// the server refuses it.
        /// </summary>
        private const string CompanyOib = "69696969694";
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-reg").FullName;
        private readonly WebApplication _server;
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _serverConsole = new StringWriter();

        public RegistrationTests()
        {
            // Port 0 lets the system choose a free port; the chosen address is read back from
            // _server.Urls.
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
            // Redirected only after the server has started, so everything written later, including
            // the confirmation link, is captured.
            Console.SetOut(_serverConsole);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            _server.DisposeAsync().AsTask().Wait();
            Directory.Delete(_folder, true);
        }

        private Db ServerDb => _server.Services.GetRequiredService<Db>();

        /// <summary>
        /// A .p12 in the folder holding a new self-signed certificate and its key, under the password.
        /// </summary>
        internal static string MakeCertificate(string folder, string password)
        {
            using var key = RSA.Create(2048);
            // The certificate is valid from a day back to two years ahead, so it is already valid
            // when the app loads it, and it is exported as PKCS#12 under the password.
            using var certificate = new CertificateRequest("CN=Tvrtka d.o.o.", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(2));
            var path = Path.Combine(folder, "tvrtka.p12");
            File.WriteAllBytes(path, certificate.Export(X509ContentType.Pkcs12, password));
            return path;
        }

        /// <summary>
        /// The company page filled in and sent on, the VAT box ticked or left alone.
        /// </summary>
        private static void EnterCompany(Driver driver, string oib, bool taxPayer)
        {
            driver.Tap("Registracija");
            driver.Type("OIB", oib);
            driver.Type("Naziv tvrtke", "Tvrtka d.o.o.");
            driver.Type("Adresa", "Vukovarska 5");
            driver.Type("Mjesto", "Split");
            driver.Type("Poštanski broj", "21000");
            // The VAT box is tapped only for a tax payer; the confirmation text that follows
            // differs, as each test checks.
            if (taxPayer)
                driver.Tap("companyIsTaxPayer");
            driver.Tap("Dalje");
        }

        [Fact]
        public void The_company_page_refuses_an_OIB_already_registered_and_tells_when_the_server_does_not_answer()
        {
            ServerDb.Insert(new ServerCompany { Name = "Postojeća d.o.o.", OIB = CompanyOib });
            using var driver = Host.Start(Path.Combine(_folder, "app"));

            EnterCompany(driver, CompanyOib, true);
            Assert.Contains("Tvrtka s unesenim OIB-om već je registrirana!", driver.Show());
            // After OK the company page is still shown, so only the OIB needs retyping.
            driver.Answer("OK");
            Assert.Contains("Page CompanyPage", driver.Show());
            driver.Type("OIB", "94577403194");
            driver.Tap("Dalje");
            Assert.Contains("Odabrali ste da je tvrtka", driver.Show());
            Assert.DoesNotContain("nije obveznik PDV-a", driver.Show());
            // Back on the company page, stopping the server makes the next check fail to reach it
            // rather than refuse the OIB.
            driver.Tap("Assets/back.png");

            _server.StopAsync().Wait();
            driver.Tap("Dalje");
            Assert.Contains("Trenutno nije moguće provjeriti OIB tvrtke", driver.Show());
        }

        [Fact]
        public void A_new_company_registers_from_the_Welcome_page_and_waits_for_its_confirmation()
        {
            var certificate = MakeCertificate(_folder, "certifikat");
            using var driver = Host.Start(Path.Combine(_folder, "app"));

            EnterCompany(driver, CompanyOib, false);
            Assert.Contains("nije obveznik PDV-a", driver.Show());
            Assert.DoesNotContain("Odabrali ste da je tvrtka", driver.Show());
            driver.Tap("U redu");

            driver.Type("Ime i prezime", "Ana Anić");
            driver.Type("E-mail", "ana@tvrtka.hr");
            driver.Type("OIB", "94577403194");
            driver.Type("Oznaka operatera", "ANA");
            driver.Type("PIN", "1111");
            driver.Tap("Samo jedan korisnik");
            driver.Tap("Dalje");

            // A second user may not take the administrator's PIN.
            driver.Tap("Dodaj korisnika");
            driver.Type("userName", "Ivo Ivić");
            driver.Type("userOIB", "12345678903");
            driver.Type("userTerminalCode", "IVO");
            driver.Type("userPosPin", "1111");
            driver.Tap("Spremi");
            Assert.Contains("Korisnik s unesenim PIN-om već postoji", driver.Show());
            driver.Type("userPosPin", "2222");
            driver.Tap("Spremi");
            Assert.Contains("IVO", driver.Show());
            driver.Tap("Dalje");

            driver.Tap("Učitaj certifikat");
            driver.Pick(certificate);
            // A wrong password ("kriva") is refused first, and then the one the certificate was
            // exported with is accepted.
            driver.Type("Lozinka", "kriva");
            driver.Tap("Dalje");
            Assert.Contains("Neispravna lozinka!", driver.Show());
            driver.Type("Lozinka", "certifikat");
            driver.Tap("Dalje");

            Assert.Contains("Uvjeti korištenja", driver.Show(), StringComparison.OrdinalIgnoreCase);
            Assert.Contains("01.01.2026.", driver.Show());
            // Moving on without ticking acceptTerms brings a message and keeps the terms page.
            driver.Tap("Dalje");
            Assert.Contains("potrebno prihvatiti uvjete korištenja", driver.Show());
            driver.Tap("acceptTerms");
            driver.Tap("Dalje");

            driver.Type("referralOrigin", "Preporuka poznanika");
            driver.Tap("Završi registraciju");
            Assert.Contains("Uspješno ste napravili", driver.Show());

            var db = ServerDb;
            var company = db.Table<ServerCompany>().Single(c => c.OIB == CompanyOib);
            Assert.False(company.IsConfirmed);
            Assert.False(company.IsTaxPayer);
            var location = db.Table<Location>().Single(l => l.CompanyID == company.ID);
            var terminal = db.Table<Terminal>().Single(t => t.CompanyID == company.ID);
            // Both users are stored in the order they were added: the administrator first, then
            // the second user.
            Assert.Equal(new[] { "Ana Anić", "Ivo Ivić" }, db.Table<ServerUser>().Where(u => u.CompanyID == company.ID).OrderBy(u => u.ID).Select(u => u.Name));
            // The file name is the one MakeCertificate wrote, tvrtka.p12.
            Assert.Equal("tvrtka.p12", db.Table<ServerCertificate>().Single(c => c.CompanyID == company.ID).FileName);
            Assert.Equal("Neplaćeno", db.Table<Subscription>().Single(s => s.CompanyID == company.ID).SubscriptionStatus);
            var registration = driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<Registration>().Single();
            // The app stored the IDs the server gave, and it stays unconfirmed until the e-mail
            // link is opened.
            Assert.Equal((company.ID, location.ID, terminal.ID, false), (registration.CompanyID, registration.LocationID, registration.TerminalID, registration.IsConfirmed));
            // The key stored locally must match the server's device record for the terminal.
            Assert.Equal(registration.RegistrationKey, db.Table<Device>().Single(d => d.TerminalID == terminal.ID).RegistrationKey);

            // The confirmation dialog waits until the link of the e-mail is opened.
            driver.Tap("U REDU");
            Assert.Contains("Prisanix neaktivna", driver.Show());
            // Four seconds on, the dialog is still waiting, because nothing has been confirmed
            // yet.
            Thread.Sleep(4000);
            Assert.Contains("Prisanix neaktivna", driver.Show());
            // The advanced options open over it and close again.
            driver.Key("Ctrl+F12");
            driver.Tap("Spremi");
            Assert.Contains("Prisanix neaktivna", driver.Show());
            using (var http = new HttpClient())
                http.GetStringAsync(Regex.Match(_serverConsole.ToString(), @"http://\S+/confirm/\w+").Value).Wait();
            // Enough time for the app to notice the confirmation, store IsConfirmed and close the
            // dialog.
            Thread.Sleep(4000);
            Assert.True(driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<Registration>().Single().IsConfirmed);
            Assert.DoesNotContain("Prisanix neaktivna", driver.Show());
            // No exception escaped on the UI thread during the whole run.
            Assert.Empty(driver.Errors);
        }
    }
}
