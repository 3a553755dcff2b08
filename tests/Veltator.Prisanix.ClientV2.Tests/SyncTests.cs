/*
 * Starts PosServer on a free local port, with its data in a per-test temp folder. It registers a
 * fiscal company and terminal through the client API and seeds the catalogue straight into the
 * server's Db. Then it starts the app on the same folder, pointed at the server by an environment
 * variable. Each test runs a sync on the UI thread. The tests then compare local SQLite rows with
 * the server's rows, the table names each sync announces, the results it publishes and the app's
 * network status. DisposeAsync stops the app before the server and clears the variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The app's sync against the server stand-in: a fiscal company registered on the server
    /// (confirmed), with its catalogue, and a device whose database holds only its registration.
    /// </summary>
    public class SyncTests : IAsyncLifetime
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so each test gets its own
        /// folder, server and device database.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-sync").FullName;
        private WebApplication _server;
        private Db _db;
        private int _companyID;
        private Driver _driver;
        private ISynchronization _sync;

        public async Task InitializeAsync()
        {
            // Port 0 lets the system choose a free port. The bound address is read back from Urls
            // wherever the client needs it.
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            _db = _server.Services.GetRequiredService<Db>();
            _companyID = await RegisterDevice(_server, _folder);
            // Seeding takes the same lock on the server's Db as every other access in these tests.
            lock (_db)
            {
                var category = _db.Add(new ItemCategory { CompanyID = _companyID, Name = "Pića", TaxGroupID = 1 });
                var unit = _db.Add(new UnitOfMeasure { CompanyID = _companyID, Name = "kom" });
                // Kava has Mlijeko as a part at 0,1, so the first sync must bring down one
                // ItemPart row.
                var coffee = _db.Add(new ServerItem { CompanyID = _companyID, Name = "Kava", Code = "1", RetailPrice = 1.5m, CategoryID = category.ID, TaxGroupID = 1, UnitOfMeasureID = unit.ID });
                var milk = _db.Add(new ServerItem { CompanyID = _companyID, Name = "Mlijeko", Code = "2", RetailPrice = 0.5m, TaxGroupID = 1, UnitOfMeasureID = unit.ID });
                _db.Add(new ItemPart { ItemID = coffee.ID, PartID = milk.ID, Quantity = 0.1m });
                _db.Add(new Tag { CompanyID = _companyID, Name = "Terasa", InsertTime = DateTimeOffset.Now });
                var customer = _db.Add(new Customer { CompanyID = _companyID, Name = "Kupac d.o.o.", OIB = "12345678903" });
                customer.ID = customer.LocalID;
                _db.Update(customer);
                _db.Add(new ServerCertificate { CompanyID = _companyID, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddYears(1), PrivateKey = "key" });
            }
            // The variable is set before the host starts so the app talks to this server. It is
            // cleared in DisposeAsync so it does not carry over to another test.
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
            _driver = Host.Start(_folder);
            _sync = _driver.Resolve<ISynchronization>();
        }

        /// <summary>
        /// A fiscal company registered on the server (confirmed, with its settings) and the
        /// device's database in the folder holding only its registration; answers the company's id.
        /// </summary>
        internal static async Task<int> RegisterDevice(WebApplication server, string folder)
        {
            // The device database is created with the same name and current version as the app's,
            // so the app started later on this folder finds it ready.
            var config = new DatabaseConfig { AppDataLocation = folder, DatabaseName = "Prisanix.db3", LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion };
            new DatabaseHelper(config).CreateDatabase();
            var client = new PosClient(new AppConfiguration { ApiBaseAddress = server.Urls.First() }, config);
            // A single call creates the company, its administrator, location and terminal on the
            // server. It answers their ids and the terminal's registration key.
            var registered = await client.RegistrationAndSetupAsync(new RegistrationAndSetupData
            {
                Company = new CompanyRegistrationData { Name = "Tvrtka d.o.o.", OIB = "69696969694", Address = "Vukovarska 5", City = "Split", ZipCode = "21000", IsTaxPayer = true, IsFiscal = true },
                Administrator = new UserRegistrationData { Name = "Ana Anić", Email = "ana@tvrtka.hr", Password = "tajna123", PosPin = "1111" },
                Location = new LocationRegistrationData { Name = "Caffe", Code = "1", City = "Split", ZipCode = "21000" },
                Terminal = new TerminalRegistrationData { Name = "Blagajna", Code = 1, NextInvoiceNumber = 1 }
            });
            var companyID = registered.CompanyID.Value;
            // Only the registration is stored locally, marked confirmed. The connection is closed
            // before the app opens the file.
            config.ConnectionWithLock.Insert(new Registration { CompanyID = companyID, LocationID = registered.LocationID.Value, TerminalID = registered.TerminalID.Value, RegistrationKey = registered.RegistrationKey, IsConfirmed = true });
            config.ConnectionWithLock.Close();
            var db = server.Services.GetRequiredService<Db>();
            lock (db)
            {
                // The company is confirmed on the server and given a CompanySetting row, which the
                // first sync is expected to download.
                var company = db.Company(companyID);
                company.IsConfirmed = true;
                db.Update(company);
                db.Add(new CompanySetting { CompanyID = companyID });
            }
            return companyID;
        }

        public async Task DisposeAsync()
        {
            // The app goes first, while the server still answers, and the server is disposed last.
            _driver.Dispose();
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            await _server.DisposeAsync();
        }

        /// <summary>
        /// A sync started on the UI thread, as the host's timer starts it.
        /// </summary>
        private SyncResult Sync() => _driver.OnUi(() => _sync.Sync()).GetAwaiter().GetResult();

        /// <summary>
        /// Resolved on each access, so the property follows the current driver after a restart.
        /// </summary>
        private SQLite.SQLiteConnectionWithLock Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        private List<string> TablesSynced()
        {
            var tables = new List<string>();
            // The returned list is filled as each table's download starts. It must be created
            // before the sync it observes.
            _driver.Resolve<IEventAggregator>().GetEvent<SyncTableStartedEvent>().Subscribe(tables.Add);
            return tables;
        }

        [Fact]
        public void The_first_sync_fills_the_empty_database_and_the_next_downloads_only_the_tables_the_server_changed()
        {
            // The first sync finds an empty database, so it downloads every table.
            Assert.Equal(SyncResult.Success, Sync());

            Assert.Equal("Tvrtka d.o.o.", Local.Table<Company>().Single().Name);
            Assert.Equal(_companyID, Local.Table<CompanySetting>().Single().CompanyID);
            Assert.Equal("Caffe", Local.Table<Location>().Single().Name);
            Assert.Equal("Blagajna", Local.Table<Terminal>().Single().Name);
            Assert.Equal("1111", Local.Table<User>().Single().PosPin);
            Assert.Single(Local.Table<UsersLocations>().ToList());
            // The taxes and credit cards are not seeded by this class; they come from the server's
            // own rows.
            Assert.Equal(6, Local.Table<Tax>().Count());
            Assert.Equal("Pića", Local.Table<ItemCategory>().Single().Name);
            Assert.Equal("kom", Local.Table<UnitOfMeasure>().Single().Name);
            Assert.Equal(new[] { "Kava", "Mlijeko" }, Local.Table<Item>().OrderBy(i => i.Code).ToList().Select(i => i.Name));
            Assert.Single(Local.Table<ItemPart>().ToList());
            Assert.Equal("Terasa", Local.Table<Tag>().Single().Name);
            Assert.Equal(5, Local.Table<CreditCard>().Count());
            // The customer seeded on the server arrives already marked as sent, so it will not be
            // uploaded back.
            Assert.True(Local.Table<Customer>().Single().IsSentToServer);
            Assert.Single(Local.Table<Certificate>().ToList());
            Assert.Equal(1, Local.Table<InvoiceCounter>().Single().NextNumber);
            Assert.Equal("Neplaćeno", Local.Table<Subscription>().Single().SubscriptionStatus);
            Assert.Single(Local.Table<CompanySubscription>().ToList());
            // The local table versions equal the server's after the first sync. The next sync
            // compares them to skip unchanged tables.
            Assert.Equal(_db.Versions(_companyID).Select(v => (v.TableName, v.Version)).OrderBy(v => v.TableName),
                Local.Table<TableVersion>().ToList().Select(v => (v.TableName, v.Version)).OrderBy(v => v.TableName));
            Assert.Equal("Tvrtka d.o.o.", _driver.Resolve<ISettings>().Company.Name);
            Assert.NotNull(_sync.LastSyncTime);

            lock (_db)
            {
                var coffee = _db.Table<ServerItem>().First(i => i.CompanyID == _companyID && i.Name == "Kava");
                coffee.RetailPrice = 1.8m;
                _db.Update(coffee);
            }
            var synced = TablesSynced();
            Assert.Equal(SyncResult.Success, Sync());
            // Changing one item's price raises only the Items version, so the second sync
            // downloads that one table.
            Assert.Equal(new[] { "Items" }, synced);
            Assert.Equal(1.8m, Local.Table<Item>().First(i => i.Name == "Kava").RetailPrice);
        }

        [Fact]
        public void An_invoice_made_offline_is_uploaded_once_and_gets_its_JIR_and_the_quotation_and_client_log_reach_the_server()
        {
            Sync();
            var clientID = Guid.NewGuid().ToString();
            // An invoice with its detail and tax line, plus a quotation, are inserted straight
            // into the local database as if they had been made offline.
            Local.Insert(new Invoice { ClientID = clientID, CompanyID = _companyID, InvoiceNumber = 7, InvoiceNumberFormated = "7/1/1", InsertTime = DateTimeOffset.Now, IsFiscal = true, TotalAmount = 3m, NetAmount = 2.4m });
            Local.Insert(new InvoiceDetail { ClientInvoiceID = clientID, ItemID = 1, ItemName = "Kava", Quantity = 2, Price = 1.5m, TotalAmount = 3m });
            Local.Insert(new InvoiceTax { ClientInvoiceID = clientID, TaxType = "PDV", TaxPercent = 25, BaseAmount = 2.4m, TaxAmount = 0.6m });
            Local.Insert(new Quotation { ClientID = "Q-" + clientID, CompanyID = _companyID, QuotationNumber = 3, InsertTime = DateTimeOffset.Now, TotalAmount = 3m });
            Local.Insert(new QuotationDetail { ClientQuotationID = "Q-" + clientID, ItemName = "Kava", Quantity = 2, Price = 1.5m, TotalAmount = 3m });
            _driver.Resolve<ILogService>().LogWarning("Račun izdan bez veze");

            Assert.Equal(SyncResult.Success, Sync());
            var local = Local.Table<Invoice>().Single();
            Assert.True(local.IsSentToServer);
            Assert.True(Guid.TryParse(local.JIR, out _));
            // The counter moves past the uploaded invoice number: 7 becomes 8. The quotation
            // counter likewise goes from 3 to 4.
            Assert.Equal(8, Local.Table<InvoiceCounter>().Single().NextNumber);
            Assert.True(Local.Table<Quotation>().Single().IsSentToServer);
            Assert.Equal(4, Local.Table<QuotationCounters>().Single().NextNumber);

            // Marking the invoice dirty makes the next sync send it again. The server still keeps
            // one invoice with the same JIR and a single detail, so the resend adds no duplicate.
            _sync.MarkDirty(clientID);
            Assert.Equal(SyncResult.Success, Sync());
            Assert.Empty(Local.Table<DirtyList>().ToList());
            lock (_db)
            {
                var stored = _db.Table<Invoice>().Single(i => i.ClientID == clientID);
                Assert.Equal(local.JIR, stored.JIR);
                Assert.Single(_db.Table<InvoiceDetail>().Where(d => d.InvoiceID == stored.ID).ToList());
                Assert.Equal(_companyID, _db.Table<ClientLog>().Single(l => l.Message == "Račun izdan bez veze").CompanyID);
            }
        }

        [Fact]
        public async Task With_the_server_down_a_sync_fails_with_the_offline_result_and_a_message()
        {
            var results = new List<SyncResult>();
            // The results published by every sync are collected, including the failing one.
            _driver.Resolve<IEventAggregator>().GetEvent<SyncEvent>().Subscribe(results.Add);
            Assert.Equal(SyncResult.Success, Sync());
            Assert.Equal(NetworkStatus.Online, _driver.Resolve<IApplicationManager>().NetworkStatus);
            await _server.StopAsync();

            // GetAwaiter().GetResult() rethrows the task's own exception rather than an
            // AggregateException, so the SyncException is caught directly.
            var error = Assert.Throws<SyncException>(() => Sync());

            // A sync that cannot reach the server records and publishes DataOutOdDate and switches
            // the app to offline. It sets the message that the exception carries and clears
            // IsRunning.
            Assert.Equal(SyncResult.DataOutOdDate, _sync.LastSyncResult);
            Assert.Equal(new[] { SyncResult.Success, SyncResult.DataOutOdDate }, results);
            Assert.Equal(NetworkStatus.Offline, _driver.Resolve<IApplicationManager>().NetworkStatus);
            Assert.StartsWith("Poslužitelj nije dostupan", _sync.SyncErrorMessage);
            Assert.Equal(_sync.SyncErrorMessage, error.Message);
            Assert.False(_sync.IsRunning);
        }

        [Fact]
        public void A_notification_and_a_special_offer_put_on_the_server_reach_the_terminal()
        {
            Sync();
            lock (_db)
            {
                _db.Insert(new Notification { ID = 1, Message = "Nova verzija", IsActive = true, NotificationTypeID = NotificationType.UrgentNotification, CreatedOn = DateTimeOffset.Now });
                var item = _db.Table<ServerItem>().First(i => i.CompanyID == _companyID && i.Name == "Kava");
                // The offer has been valid since yesterday on every day of the week, and it gives
                // Kava 20 % off.
                _db.Insert(new SpecialOffer { ID = 1, CompanyID = _companyID, Name = "Sretni sat", ValidFrom = DateTimeOffset.Now.AddDays(-1), DayOfWeekMask = "1111111" });
                _db.Insert(new SpecialOfferItems { SpecialOfferID = 1, ItemID = item.ID, DiscountPercent = 20 });
            }
            var synced = TablesSynced();

            Assert.Equal(SyncResult.Success, Sync());

            // The two tables are sorted because the test does not rely on the order they sync in.
            Assert.Equal(new[] { "Notifications", "SpecialOffers" }, synced.OrderBy(t => t));
            Assert.Equal("Nova verzija", Local.Table<Notification>().Single().Message);
            Assert.Equal(20, Local.Table<SpecialOfferItems>().Single().DiscountPercent);
            var offers = _driver.Resolve<ISpecialOfferManager>();
            // The offer manager's list may fill after Sync returns, so the test polls it for up to
            // 5 seconds.
            SpinWait.SpinUntil(() => offers.SpecialOffers.Count == 1, 5000);
            Assert.Equal("Sretni sat", offers.SpecialOffers.Single().Name);
        }

        [Fact]
        public void After_an_upgrade_that_asks_for_a_resync_the_app_starts_on_the_euro_page_resyncs_everything_and_restarts()
        {
            Sync();
            // With the items deleted and ForceResync set, only a full resync after the restart can
            // bring the items back.
            Local.DeleteAll<Item>();
            var registration = Local.Table<Registration>().Single();
            registration.ForceResync = true;
            Local.Update(registration);
            _driver.Dispose();
            _driver = Host.Start(_folder);

            // The flag is cleared once the forced resync finishes, which should happen within 10
            // seconds of the start.
            Assert.True(SpinWait.SpinUntil(() => !Local.Table<Registration>().Single().ForceResync, 10000));
            Assert.Equal(2, Local.Table<Item>().Count());
            // By then the app has left EuroSyncPage, and the driver has recorded no errors.
            Assert.DoesNotContain("EuroSyncPage", _driver.Show());
            Assert.Empty(_driver.Errors);
        }
    }
}
