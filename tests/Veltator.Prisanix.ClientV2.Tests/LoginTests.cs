/*
 * Runs the Welcome page against a local server: logging in, taking over an old client's
 * registration, and creating a demo company. The constructor starts the server on port 0, so the
 * system picks a free port. It then points the client at the server's real URL through an
 * environment variable. Dispose undoes these steps in reverse order. Register and OldClient
 * prepare the server and the data folder before Host.Start, and each test drives the client
 * through the pages from there.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The Welcome page against the server stand-in: logging in to a company
    /// the server holds and binding this device to one of its terminals, and a new demo company.
    /// </summary>
    public class LoginTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-login").FullName;
        private readonly WebApplication _server;
        private readonly PosServer.Db _db;

        public LoginTests()
        {
            // The server keeps its data under the test's temporary folder, which Dispose deletes.
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            _db = _server.Services.GetRequiredService<PosServer.Db>();
            // Urls.First() is read after start, so it holds the port that was actually bound.
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            // The server is stopped before its database is closed and the folder is deleted, so no
            // request still uses them.
            _server.DisposeAsync().AsTask().Wait();
            _db.Close();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The company Tvrtka d.o.o. (OIB 69696969694), registered by the client given and confirmed:
        /// the administrator ana@tvrtka.hr (password tajna123) and the location Dućan with Blagajna 1.
        /// </summary>
        private ClientRegistrationInfoData Register(PosClient client)
        {
            // Registers a company, its administrator, one location and one terminal through the
            // API. It waits on the result synchronously.
            var registered = client.RegistrationAndSetupAsync(new RegistrationAndSetupData
            {
                Company = new CompanyRegistrationData { Name = "Tvrtka d.o.o.", OIB = "69696969694", Address = "Vukovarska 5", City = "Split", ZipCode = "21000" },
                Administrator = new UserRegistrationData { Name = "Ana Anić", Email = "ana@tvrtka.hr", Password = "tajna123", PosPin = "1111" },
                Location = new LocationRegistrationData { Name = "Dućan", Code = "1", ZipCode = "21000", City = "Split" },
                Terminal = new TerminalRegistrationData { Name = "Blagajna 1", Code = 1 }
            }).Result;
            // Marks the company as confirmed directly in the server's database, under a lock on
            // it, so that login is allowed.
            lock (_db)
            {
                var company = _db.Company(registered.CompanyID.Value);
                company.IsConfirmed = true;
                _db.Update(company);
            }
            return registered;
        }

        /// <summary>
        /// Builds a new client on each read, so each caller has its own session.
        /// </summary>
        private PosClient Client => new PosClient(new AppConfiguration { ApiBaseAddress = _server.Urls.First() }, null);

        [Fact]
        public void Login_then_the_chosen_terminal_is_bound_to_this_device()
        {
            var registered = Register(Client);
            using var driver = Host.Start(Path.Combine(_folder, "client"));
            driver.Tap("Prijava");
            // An OIB that is not valid is refused before any login is tried.
            driver.Type("OIB", "69696969695");
            driver.Tap("Prijava");
            Assert.Contains("OIB nije valjan!", driver.Show());
            driver.Type("OIB", "69696969694");
            driver.Type("Korisničko ime", "ana@tvrtka.hr");
            driver.Type("Lozinka", "kriva");
            driver.Tap("Prijava");
            // A valid OIB with the wrong password gets the login error, and the alert must be
            // dismissed before trying again.
            Assert.Contains("Neispravan OIB, korisničko ime ili lozinka.", driver.Show());
            driver.Answer("U redu");

            driver.Type("Lozinka", "tajna123");
            // Enter submits the login, just like the button.
            driver.Key("Enter");
            driver.Type("Poslovni prostor", "Dućan");
            driver.Type("Prisanix", "Blagajna 1");
            driver.Tap("Nastavi");

            var registration = driver.Resolve<ISettings>().Registration;
            Assert.Equal(registered.TerminalID, registration.TerminalID);
            var device = _db.Find<PosServer.Device>(registration.RegistrationKey);
            // The server binds a device under the registration key, with the same company,
            // location, terminal and client type as the local registration.
            Assert.Equal((registration.CompanyID, registration.LocationID, registration.TerminalID, (int)ClientType.WindowsXamarinClientV2), (device.CompanyID, device.LocationID, device.TerminalID, device.ClientType));
            Assert.Empty(driver.Errors);
        }

        /// <summary>
        /// The old client's registration file in the client's data folder.
        /// </summary>
        private string OldClient(object registration)
        {
            // Creates the client folder first, because the host has not started yet and may not
            // have made it.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(_folder, "client")).FullName, "OldClientRegistration.json");
            File.WriteAllText(path, JsonSerializer.Serialize(registration));
            return path;
        }

        [Fact]
        public void Nadogradnja_takes_over_the_old_client_s_registration_binds_a_terminal_of_its_location_and_removes_the_old_client()
        {
            var client = Client;
            var registered = Register(client);
            // Logs in through the API and keeps the session, so that the terminal can be
            // registered the old way.
            client.SetSessionID(client.LoginExtendedAsync("69696969694", "ana@tvrtka.hr", "tajna123", "1.0", "").Result.SessionID);
            var old = client.RegisterExistingTerminalAsync(registered.LocationID.Value, registered.TerminalID.Value, 1, "").Result;
            // Only these four fields go into the old client's file.
            var oldClient = OldClient(new { old.CompanyID, old.LocationID, old.TerminalID, old.RegistrationKey });

            using var driver = Host.Start(Path.Combine(_folder, "client"));
            driver.Tap("Nadogradnja");
            // The location comes from the old registration, so its picker is preset and disabled.
            Assert.Contains("Picker \"Dućan\" {Dućan} (disabled)", driver.Show());
            driver.Type("Prisanix", "Blagajna 1");
            driver.Tap("Nastavi");
            Assert.Contains("Alert \"Nadogradnja\": Stari klijent je uklonjen.", driver.Show());
            driver.Answer("U redu");

            Assert.StartsWith("Page TerminalPage", driver.Show());
            // Taking over the registration deletes the old client's file.
            Assert.False(File.Exists(oldClient));
            var registration = driver.Resolve<ISettings>().Registration;
            Assert.Equal((old.LocationID, old.TerminalID), (registration.LocationID, registration.TerminalID));
            Assert.NotNull(_db.Find<PosServer.Device>(registration.RegistrationKey));
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void Nadogradnja_tells_why_the_old_client_s_registration_can_t_be_taken_over()
        {
            // A file with only a company ID is not a complete registration.
            OldClient(new { CompanyID = 1 });
            using var driver = Host.Start(Path.Combine(_folder, "client"));
            driver.Tap("Nadogradnja");

            Assert.Contains("Alert \"Nadogradnja\": Registracija starog klijenta nije potpuna.", driver.Show());
            driver.Answer("U redu");
            Assert.StartsWith("Page WelcomeScreenPage", driver.Show());
        }

        /// <summary>
        /// Starts the client and creates a demo company with a location named "Trgovina". The
        /// caller disposes the driver it returns.
        /// </summary>
        private Driver Demo()
        {
            var driver = Host.Start(Path.Combine(_folder, "client"));
            driver.Tap("Demo");
            driver.Type("Demo poslovni prostor", "Trgovina");
            driver.Tap("Nastavi");
            return driver;
        }

        [Fact]
        public void After_Nastavi_the_company_the_server_let_in_is_not_asked_to_confirm_its_registration()
        {
            using var driver = Demo();

            var screen = driver.Show();
            Assert.StartsWith("Page TerminalPage", screen);
            // The demo company is not asked to confirm its registration.
            Assert.DoesNotContain("Prisanix neaktivna", screen);
        }

        [Fact]
        public void Demo_registers_this_device_in_a_new_demo_company_whose_first_sync_brings_the_shop_s_items_and_whose_invoices_are_demo_receipts()
        {
            using var driver = Demo();

            var registration = driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<Registration>().Single();
            var company = _db.Company(registration.CompanyID);
            // The new company is a demo but not the demo template.
            Assert.True(company.IsDemo && !company.IsDemoTemplate);
            Assert.Equal("Trgovina", _db.Find<Location>(registration.LocationID).Name);
            Assert.NotNull(_db.Find<PosServer.Device>(registration.RegistrationKey));

            // Sync runs on the UI thread and is awaited synchronously, and it must succeed.
            Assert.Equal(SyncResult.Success, driver.OnUi(() => driver.Resolve<ISynchronization>().Sync()).GetAwaiter().GetResult());
            var local = driver.Resolve<IDatabaseConfig>().ConnectionWithLock;
            // The first sync brings the demo items: three categories in this order and six items.
            Assert.Equal(new[] { "Kruh i mlijeko", "Voće i povrće", "Pića" }, local.Table<ItemCategory>().ToList().Select(c => c.Name));
            Assert.Equal(6, local.Table<Item>().Count());
            var apples = local.Table<Item>().Single(i => i.Name == "Jabuke");
            Assert.Equal(("Voće i povrće", "kg", 25m), (local.Find<ItemCategory>(apples.CategoryID).Name, local.Find<UnitOfMeasure>(apples.UnitOfMeasureID).Name, local.Table<Tax>().Single(t => t.TaxGroupID == apples.TaxGroupID).PDVPercent));

            // The demo label's pulse runs on, so the driver can't tell when the terminal has shown
            // the items that the sync brought, nor when the receipt is printed: the test waits.
            Assert.True(SpinWait.SpinUntil(() => { try { driver.Tap("Jabuke#2"); return true; } catch (InvalidOperationException) { return false; } }, 10000));
            // Waits up to 10 seconds for the receipt file, since printing ends later than the tap.
            driver.Tap("Račun");
            Assert.True(SpinWait.SpinUntil(() => Directory.Exists(PrintService.Folder) && Directory.GetFiles(PrintService.Folder).Length > 0, 10000));
            var invoice = local.Table<Invoice>().Single();
            // A demo invoice is number 1, sent to the server, with no ZKI and no JIR.
            Assert.Equal((1, null, null, true), (invoice.InvoiceNumber, invoice.ProtectionCode, invoice.JIR, invoice.IsSentToServer));
            Assert.Contains("Demo tvrtka - isklj", File.ReadAllText(Assert.Single(Directory.GetFiles(PrintService.Folder))));
            Assert.Empty(driver.Errors);
        }
    }
}
