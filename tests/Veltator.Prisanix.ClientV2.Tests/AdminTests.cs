/*
 * Drives the terminal's mini-admin through its UI and checks each change twice: on the server
 * database and on what the terminal shows after returning to it. Tests that change server data
 * directly call Sync before looking at the screen, so the terminal sees the new rows. Every read
 * or write of Server is done inside lock (Server). Server rows are filtered by CompanyID, which is
 * read from the terminal's settings. Restart lets a single test switch between two data folders
 * that are registered as devices of the same company.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.DataAccess;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The mini-admin from the terminal of TerminalTestBase, whose default user
    /// Ana is the company's administrator.
    /// </summary>
    public class AdminTests : TerminalTestBase
    {
        /// <summary>
        /// Read from the live settings on every use, so it always matches the company the running
        /// terminal belongs to.
        /// </summary>
        private int CompanyID => _driver.Resolve<ISettings>().Company.ID;

        /// <summary>
        /// Assumes the terminal page is showing, because the quick menu opens from there.
        /// </summary>
        private void OpenAdmin(string section)
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            _driver.Tap(section);
        }

        [Fact]
        public void The_admin_menu_opens_from_the_quick_menu_and_the_empty_items_tab_goes_back_to_the_terminal_has_no_certificates_for_a_demo_company_and_no_sections_offline()
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            var screen = _driver.Show();
            Assert.Contains("- \"Artikli\"", screen);
            Assert.Contains("- \"FINA certifikati\"", screen);
            Assert.Contains("- \"Web administracija\"", screen);
            _driver.Tap("Povratak na blagajnu");
            Assert.Contains("Page TerminalPage", _driver.Show());

            // The company is flagged as a demo directly on the server. After Sync, the admin menu
            // must swap FINA certifikati for Pretplate.
            lock (Server)
            {
                var company = Server.Table<ServerCompany>().ToList().Last();
                company.IsDemo = true;
                Server.Update(company);
            }
            Sync();
            _driver.Tap("Administracija");
            screen = _driver.Show();
            Assert.Contains("- \"Pretplate\"", screen);
            Assert.DoesNotContain("FINA certifikati", screen);

            _driver.Tap("Povratak na blagajnu");
            // Removes every server item of this company. After Sync the terminal's items tab is
            // empty and offers the admin interface link tapped next, which opens on Artikli.
            lock (Server)
                Server.Table<ServerItem>().Where(i => i.CompanyID == CompanyID).ToList().ForEach(i => Server.Delete(i));
            Sync();
            _driver.Tap("administracijskog sučelja");
            Assert.Contains("- \"Artikli\"", _driver.Show());
            // OnUi takes a lambda that returns a result, so this one returns an unused 0. Going
            // offline must make the Kategorije section refuse to open.
            _driver.OnUi(() => { _driver.Resolve<IEventAggregator>().GetEvent<NetworkConnectivityEvent>().Publish(NetworkStatus.Offline); return 0; });
            _driver.Tap("Kategorije");
            Assert.Contains("Ova stranica dostupna je samo uz vezu na internet.", _driver.Show());
            _driver.Answer("U redu");
        }
    
        [Fact]
        public void Invoice_tags_are_added_renamed_and_deleted_on_the_server_and_the_invoice_options_offer_them()
        {
            OpenAdmin("Oznake računa");
            _driver.Tap("Nova oznaka računa");
            // Enter with an empty name must show the required-name message and save nothing. The
            // same form then takes "Sajam".
            _driver.Key("Enter");
            Assert.Contains("Obavezan unos naziva oznake!", _driver.Show());
            _driver.Type("Naziv oznake", "Sajam");
            _driver.Key("Enter");
            _driver.Tap("Nova oznaka računa");
            _driver.Type("Naziv oznake", "Štand");
            // Saves the same way Enter does, through the button.
            _driver.Tap("[ENTER] Spremi");
            _driver.Tap("Sajam");
            _driver.Type("Naziv oznake", "Sajam knjiga");
            _driver.Tap("[ENTER] Spremi");
            _driver.Tap("Štand");
            _driver.Tap("Obriši");
            _driver.Answer("Da");

            var screen = _driver.Show();
            Assert.Contains("- \"Sajam knjiga\"", screen);
            Assert.DoesNotContain("Štand", screen);
            // A deleted tag stays on the server with IsDeleted set. The renamed "Sajam" keeps its
            // row, so it is listed first, as "Sajam knjiga, Štand (obrisana)".
            lock (Server)
                Assert.Equal("Sajam knjiga, Štand (obrisana)", string.Join(", ", Server.Table<Tag>().ToList().Where(t => t.CompanyID == CompanyID).Select(t => t.Name + (t.IsDeleted ? " (obrisana)" : ""))));
            _driver.Tap("Povratak na blagajnu");
            _driver.Tap("Čaj#2");
            _driver.Tap("Opcije računa");
            // The "sa" prefix must offer only the remaining tag; the deleted "Štand" is no longer
            // a choice.
            _driver.Type("Dodaj oznaku", "sa");
            _driver.Tap("Sajam knjiga");
            _driver.Key("End");
            // Terminal state is read on the UI thread. The invoice must carry exactly one tag.
            Assert.Equal("Sajam knjiga", _driver.OnUi(() => Terminal.CurrentInvoiceOptions.Tags.Single().Name));
        }
    
        [Fact]
        public void Categories_are_searched_added_changed_and_deleted_on_the_server_and_the_terminal_shows_them()
        {
            OpenAdmin("Kategorije");
            _driver.Tap("Nova kategorija");
            _driver.Type("Naziv kategorije", "Kolači");
            _driver.Key("Enter");
            // A category is not saved until a tax group is chosen.
            Assert.Contains("Obavezan odabir porezne grupe!", _driver.Show());
            _driver.Type("Porezna grupa", "PDV 13 %");
            _driver.Key("Enter");
            // Opens the existing category and renames it. The delete is refused because the
            // category has items, and the later Enter saves the rename.
            _driver.Tap("Hrana | PDV 25 %");
            _driver.Type("Naziv kategorije", "Topla hrana");
            _driver.Tap("Obriši");
            _driver.Answer("Da");
            Assert.Contains("Kategorija sadrži artikle i ne može se obrisati.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Enter");
            _driver.Type("sbSearch", "kol");
            // Gives the search time to apply before the screen is read.
            Thread.Sleep(1500);
            var screen = _driver.Show();
            Assert.Contains("- \"Kolači | PDV 13 %\"", screen);
            Assert.DoesNotContain("Pića", screen);
            lock (Server)
                Assert.Equal("Kolači, Pića, Topla hrana", string.Join(", ", Server.Table<ItemCategory>().ToList().Where(c => c.CompanyID == CompanyID).Select(c => c.Name).OrderBy(n => n)));

            _driver.Tap("Povratak na blagajnu");
            screen = _driver.Show();
            Assert.Contains("- \"Kolači\"", screen);
            Assert.Contains("- \"Topla hrana\"", screen);
        }
    
        [Fact]
        public void Clearing_the_categories_search_lists_each_category_once()
        {
            OpenAdmin("Kategorije");
            _driver.Type("sbSearch", "pi");
            Thread.Sleep(1500);
            _driver.Type("sbSearch", "");
            Thread.Sleep(1500);
            // After filtering and clearing the search, the category line must appear exactly once,
            // not repeated.
            Assert.Single(_driver.Show().Split('\n'), x => x.Trim() == "- \"Hrana | PDV 25 %\"");
        }

        [Fact]
        public void Units_of_measure_are_added_changed_and_deleted_on_the_server_and_locally_and_one_in_use_is_kept()
        {
            OpenAdmin("Jedinice mjere");
            _driver.Tap("Nova jedinica mjere");
            _driver.Type("Oznaka", "l");
            _driver.Type("Opis", "litra");
            _driver.Key("Enter");
            _driver.Tap("Nova jedinica mjere");
            _driver.Type("Oznaka", "kg");
            // "kg" is saved with no description.
            _driver.Key("Enter");
            // Adds a description to "kom". Its delete is refused because items use it, and Enter
            // then saves the description.
            _driver.Tap("kom");
            _driver.Type("Opis", "komad");
            _driver.Tap("Obriši");
            _driver.Answer("Da");
            Assert.Contains("Jedinica mjere koristi se na artiklima i ne može se obrisati.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Enter");
            _driver.Tap("kg");
            _driver.Tap("Obriši");
            _driver.Answer("Da");

            Assert.Contains("- \"kom | komad\"", _driver.Show());
            // The local database must match the server: "kg" is gone from both, and "kom" now has
            // its description.
            var local = _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;
            Assert.Equal("kom komad, l litra", string.Join(", ", local.Table<UnitOfMeasure>().ToList().Select(u => u.Name + " " + u.Description).OrderBy(n => n)));
            lock (Server)
                Assert.Equal("kom komad, l litra", string.Join(", ", Server.Table<UnitOfMeasure>().ToList().Where(u => u.CompanyID == CompanyID).Select(u => u.Name + " " + u.Description).OrderBy(n => n)));
        }
    
        [Fact]
        public void Items_and_the_parts_of_a_composite_item_are_saved_and_deleted_on_the_server_and_the_terminal_shows_them()
        {
            OpenAdmin("Artikli");
            _driver.Tap("Novi artikl");
            _driver.Type("Tip artikla", "Složeni artikl");
            _driver.Type("Naziv artikla", "Doručak");
            _driver.Type("Cijena", "4,50");
            _driver.Type("Jedinica mjere", "kom");
            _driver.Type("Kategorija", "Hrana");
            // Ticked, the item takes its tax group from the chosen category "Hrana". The test
            // further down shows the same box without a category fails.
            _driver.Tap("chkCategoryTaxGroup");
            // No quantity is typed for Kava, so its part is stored with quantity 1. Sendvič's part
            // gets 2.
            _driver.Type("Dio", "Kava");
            _driver.Tap("Spremi dio");
            _driver.Type("Dio", "Sendvič");
            _driver.Type("Količina dijela", "2");
            _driver.Tap("Spremi dio");
            _driver.Key("Enter");
            // Changes Čaj's price to 1,40, which the terminal must show after returning.
            _driver.Tap("2 | Roba | Čaj | Pića | 1,20 €#2");
            _driver.Type("Cijena", "1,40");
            _driver.Key("Enter");
            // The delete is refused because Sendvič is now a part of Doručak.
            _driver.Tap("10 | Roba | Sendvič | Hrana | 3,50 €#2");
            _driver.Tap("Obriši");
            _driver.Answer("Da");
            Assert.Contains("Artikl je dio složenog artikla i ne može se obrisati.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Escape");

            ServerItem breakfast;
            lock (Server)
            {
                breakfast = Server.Table<ServerItem>().Single(i => i.Name == "Doručak");
                // The composite item is stored with type 3, the price parsed from "4,50" and tax
                // group 1.
                Assert.Equal((3, 4.5m, 1), (breakfast.ItemTypeID, breakfast.RetailPrice, breakfast.TaxGroupID));
                Assert.Equal(new[] { 1m, 2m }, Server.Table<ItemPart>().Where(p => p.ItemID == breakfast.ID).ToList().OrderBy(p => p.Quantity).Select(p => p.Quantity));
            }
            _driver.Tap("Povratak na blagajnu");
            Assert.Equal("Čaj, Doručak, Kava, Sendvič", Items);
            Assert.Contains("Čaj | Šifra: 2 | 1,40 €", _driver.Show());

            OpenAdmin("Artikli");
            _driver.Tap("Složeni artikl | Doručak | Hrana | 4,50 €#2");
            _driver.Tap("Obriši");
            _driver.Answer("Da");
            lock (Server)
                Assert.Empty(Server.Table<ItemPart>().Where(p => p.ItemID == breakfast.ID).ToList());
            // The part rows reach the local database later than the server, so this polls for up
            // to five seconds until none remain.
            Assert.True(SpinWait.SpinUntil(() => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<ItemPart>().Count() == 0, 5000));
            _driver.Tap("Povratak na blagajnu");
            Assert.Equal("Čaj, Kava, Sendvič", Items);
        }
    
        [Fact]
        public void An_item_taking_its_tax_group_from_no_category_needs_a_tax_group()
        {
            OpenAdmin("Artikli");
            _driver.Tap("Novi artikl");
            _driver.Type("Naziv artikla", "Sok");
            _driver.Type("Cijena", "2,00");
            _driver.Type("Jedinica mjere", "kom");
            // The box is ticked with no category chosen, so there is nothing to take a tax group
            // from and saving must fail.
            _driver.Tap("chkCategoryTaxGroup");
            _driver.Key("Enter");
            Assert.Contains("Obavezan odabir porezne grupe!", _driver.Show());
            lock (Server)
                Assert.Empty(Server.Table<ServerItem>().Where(i => i.Name == "Sok").ToList());
        }

        [Fact]
        public void A_price_changed_in_the_mini_admin_reaches_a_second_device_of_the_company_at_its_next_sync()
        {
            // The second device copies the company, location and terminal of this one.
            var first = _driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<Registration>().Single();
            var second = Directory.CreateDirectory(Path.Combine(_folder, "second")).FullName;
            // Creates an empty database at the current version in a separate folder.
            var config = new DatabaseConfig { AppDataLocation = second, DatabaseName = "Prisanix.db3", LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion };
            new DatabaseHelper(config).CreateDatabase();
            var key = Guid.NewGuid().ToString("N");
            lock (Server)
                Server.Insert(new PosServer.Device { RegistrationKey = key, CompanyID = first.CompanyID, LocationID = first.LocationID, TerminalID = first.TerminalID, Created = DateTimeOffset.Now });
            config.ConnectionWithLock.Insert(new Registration { CompanyID = first.CompanyID, LocationID = first.LocationID, TerminalID = first.TerminalID, RegistrationKey = key, IsConfirmed = true });
            // Closes this connection before Restart opens the same database file.
            config.ConnectionWithLock.Close();
            Restart(second);
            Sync();
            Assert.Contains("Sendvič | Šifra: 10 | 3,50 €", _driver.Show());

            // Back on the first device the price is changed to 3,80. The second device only shows
            // it after its own Sync.
            Restart(_folder);
            Sync();
            OpenAdmin("Artikli");
            _driver.Tap("10 | Roba | Sendvič | Hrana | 3,50 €#2");
            _driver.Type("Cijena", "3,80");
            _driver.Key("Enter");
            Restart(second);
            Sync();
            Assert.Contains("Sendvič | Šifra: 10 | 3,80 €", _driver.Show());
        }

        [Fact]
        public async Task The_server_refuses_an_admin_change_without_the_id_of_an_active_administrator_of_the_company()
        {
            // Waits for startup to settle before reading the administrator id that was set at
            // logon.
            _driver.WaitIdle();
            var client = _driver.Resolve<IPosClient>();
            var admin = client.AdminUserID;
            Assert.NotNull(admin);
            int cashier;
            lock (Server)
                cashier = Server.Add(new ServerUser { CompanyID = CompanyID, Name = "Ivo", PosPin = "2222", IsActive = true }).ID;
            foreach (var user in new int?[] { null, cashier, admin })
            {
                client.SetAdminUserID(user);
                var answer = await client.Admin_InsertTagAsync(new TagEditData { Name = "Sajam" });
                // Only the administrator's id is accepted. Null and the cashier both get the error
                // message.
                Assert.Equal(user == admin ? (false, null) : (true, "Za ovu radnju potrebna su administratorska prava."), (answer.Error, answer.Message));
            }
            lock (Server)
                Assert.Single(Server.Table<Tag>().Where(t => t.CompanyID == CompanyID).ToList());
        }

        /// <summary>
        /// Closes the program and starts it again on the data folder of a device.
        /// </summary>
        private void Restart(string folder)
        {
            // Errors from the instance being closed fail the test here, before Dispose, rather
            // than being carried into the next start.
            Assert.Empty(_driver.Errors);
            _driver.Dispose();
            _driver = Host.Start(folder);
        }
    }
}
