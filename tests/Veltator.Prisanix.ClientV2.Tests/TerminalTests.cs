/*
 * Integration tests of selling on the desktop terminal set up by TerminalTestBase. Each test
 * drives the UI through _driver by typing into named fields, pressing keys, tapping texts and
 * answering dialogs. It checks the screen text, the cart string in the form "name quantity x price
 * = amount", the invoice total, or settings stored in the local SQLite database. Some tests change
 * server data under a lock on its Db and sync to bring the change over. Others publish the
 * program's events on the UI thread to stand for sync or server messages.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Selling on the desktop terminal from the program's start, on the
    /// items and device of TerminalTestBase.
    /// </summary>
    public class TerminalTests : TerminalTestBase
    {
        [Fact]
        public void Items_are_found_by_name_without_diacritics_and_added_by_Enter_and_tap_and_lines_are_changed_and_deleted()
        {
            // "caj" must find Čaj without its diacritic. The pause gives the search time to run
            // before the screen is read.
            _driver.Type("sbSearchUWP", "caj");
            Thread.Sleep(1500);
            var screen = _driver.Show();
            Assert.Contains("Čaj | Šifra: 2 | 1,20 €", screen);
            Assert.DoesNotContain("Sendvič", screen);
            // Enter adds the item found. Clearing the search afterwards brings all items back for
            // the taps.
            _driver.Key("Enter");
            _driver.Type("sbSearchUWP", "");
            _driver.Tap("Sendvič#2");
            // A second tap on the same item raises that line's quantity to 2 instead of adding a
            // line.
            _driver.Tap("Sendvič#2");
            Assert.Equal("Čaj 1 x 1,20 = 1,20; Sendvič 2 x 3,50 = 7,00", Cart);

            // Tapping the quantity 2 opens the quantity entry for the Sendvič line.
            _driver.Tap("2");
            _driver.Type("entryCurrency", "0");
            _driver.Key("Enter");
            Assert.Contains("Količina ne može biti 0!", _driver.Show());
            _driver.Type("entryCurrency", "3");
            _driver.Key("Enter");
            // 3 x 3.50 = 10.50, plus 1.20 for Čaj, gives 11.70.
            Assert.Equal("Čaj 1 x 1,20 = 1,20; Sendvič 3 x 3,50 = 10,50", Cart);
            Assert.Equal(11.70m, _driver.OnUi(() => Terminal.InvoiceAmount));

            // Delete removes the line that was just edited, leaving Čaj.
            _driver.Key("Delete");
            Assert.Equal("Čaj 1 x 1,20 = 1,20", Cart);
            _driver.Tap("Obriši sve");
            // Clearing the bill asks first and only clears after "Da".
            _driver.Answer("Da");
            Assert.Equal("", Cart);
        }

        [Fact]
        public void Items_gathered_in_multiple_add_mode_go_on_the_bill_together_and_a_line_takes_a_discount()
        {
            _driver.Tap("Višestruki unos");
            _driver.Tap("Čaj#2");
            _driver.Tap("Čaj#2");
            _driver.Tap("Sendvič#2");
            // Gathered taps do not touch the cart yet.
            Assert.Equal("", Cart);
            Assert.Contains("Odabrano: 3", _driver.Show());
            _driver.Tap("Dodaj odabrane");
            // The two Čaj taps become one line with quantity 2.
            Assert.Equal("Čaj 2 x 1,20 = 2,40; Sendvič 1 x 3,50 = 3,50", Cart);
            Assert.Contains("Odabrano: 0", _driver.Show());

            _driver.Tap("Sendvič | 3,50");
            _driver.Type("popustPostotak", "10");
            _driver.Key("End");
            // 10 % off 3.50 is 0.35, so the line is 3.15 and the bill is 2.40 + 3.15 = 5.55.
            Assert.Equal("Čaj 2 x 1,20 = 2,40; Sendvič 1 x 3,50 = 3,15", Cart);
            Assert.Equal(5.55m, _driver.OnUi(() => Terminal.InvoiceAmount));
        }

        [Fact]
        public void Categories_and_the_sort_buttons_order_the_items_and_the_sort_order_is_kept()
        {
            // A category shows only its items; "Svi artikli" shows all of them ordered by name.
            _driver.Tap("Hrana");
            Assert.Equal("Sendvič", Items);
            _driver.Tap("Svi artikli");
            Assert.Equal("Čaj, Kava, Sendvič", Items);
            // The button switches to code order, 1, 2, 10. The other sort button then appears, and
            // the order is stored in the local settings.
            _driver.Tap("bntSortNaziv");
            Assert.Equal("Kava, Čaj, Sendvič", Items);
            Assert.Contains("btnSortSifra", _driver.Show());
            Assert.Equal("Code", _driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<LocalAppSetting>().First().ItemSortOrder);
        }

        [Fact]
        public void When_the_selection_mode_asks_for_the_price_the_item_dialog_adds_the_line_and_marks_what_was_changed()
        {
            // In this mode a tap opens the line dialog instead of adding the line directly.
            _driver.OnUi(() => _driver.Resolve<IApplicationManager>().LocalAppSettings.ItemSelectionMode = ItemSelectionMode.Price);
            _driver.Tap("Čaj#2");
            Assert.Contains("Dodavanje stavke na račun", _driver.Show());
            _driver.Type("artikl", "Čaj s limunom");
            _driver.Type("cijena", "2");
            _driver.Key("End");
            Assert.Equal("Čaj s limunom 1 x 2,00 = 2,00", Cart);
            // An asterisk marks each value that was changed from the item's own.
            Assert.Contains("* Čaj s limunom | * 2,00", _driver.Show());
        }

        [Fact]
        public void The_side_menu_keeps_its_state_shows_unread_notifications_changes_the_cashier_by_PIN_and_switches_to_quotations()
        {
            var screen = _driver.Show();
            Assert.Contains("Operater: Ana Anić", screen);
            // The one unread notification seeded by TerminalTestBase.
            Assert.Contains("- \"1 | Obavijesti\"", screen);
            _driver.Tap("hamburger");
            // The menu's open state is stored in the local settings.
            Assert.True(_driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<LocalAppSetting>().First().IsSideMenuOpen);

            _driver.Tap("Odjava");
            // A wrong PIN is refused with a message, and Ana's PIN 1111 signs her back in.
            _driver.Type("entryPassword", "0000");
            _driver.Key("Enter");
            Assert.Contains("Pogrešan PIN!", _driver.Show());
            _driver.Type("entryPassword", "1111");
            _driver.Key("Enter");
            Assert.Contains("Operater: Ana Anić", _driver.Show());
            Assert.Equal("Ana Anić", _driver.Resolve<ISettings>().User.Name);

            // The quotation switch stays hidden until quotations are enabled and the configuration
            // change is announced.
            Assert.DoesNotContain("swTerminalMode", _driver.Show());
            _driver.OnUi(() =>
            {
                _driver.Resolve<IApplicationManager>().LocalAppSettings.UseQuotations = true;
                _driver.Resolve<IEventAggregator>().GetEvent<ClientConfigurationChangedEvent>().Publish();
                return true;
            });
            _driver.Tap("swTerminalMode");
            Assert.Contains("Label \"PONUDA\"", _driver.Show());
            Assert.Equal(TerminalModeType.Quote, _driver.Resolve<IApplicationManager>().TerminalMode);
        }

        [Fact]
        public void A_scanned_barcode_and_the_one_exact_barcode_hit_of_a_search_add_the_item()
        {
            _driver.OnUi(() => _driver.Resolve<IApplicationManager>().LocalAppSettings.UseBarcode = true);
            foreach (var digit in "3850001")
                _driver.Key("Digit" + digit);
            _driver.Key("Enter");
            Assert.Equal("Kava 1 x 1,50 = 1,20", Cart);

            // A barcode typed into the search adds the item on its one exact barcode hit, raising
            // Kava to 2 (2.40) and clearing the search.
            _driver.Type("sbSearchUWP", "3850001");
            _driver.Key("Enter");
            Assert.Equal("Kava 2 x 1,50 = 2,40", Cart);
            Assert.Contains("SearchBar \"\"", _driver.Show());

            // Enter on a search that had already run, with no barcode hit, leaves the next search
            // to run as typed.
            _driver.Type("sbSearchUWP", "xyz");
            Thread.Sleep(1500);
            _driver.Key("Enter");
            _driver.Type("sbSearchUWP", "caj");
            Thread.Sleep(1500);
            Assert.Contains("Čaj | Šifra: 2 | 1,20 €", _driver.Show());
            // A stray digit is forgotten after the scanner's quiet interval, so Enter adds the item
            // picked in the list.
            _driver.Key("Digit9");
            // A wait longer than the scanner's quiet interval.
            Thread.Sleep(5000);
            _driver.Key("Enter");
            Assert.Equal("Kava 2 x 1,50 = 2,40; Čaj 1 x 1,20 = 1,20", Cart);
        }

        [Fact]
        public void A_special_offer_prices_the_card_and_the_new_line()
        {
            // The card already shows Kava's price after its 20 % offer: 1.50 x 0.8 = 1.20.
            Assert.Contains("Kava | Šifra: 1 | 1,20 €", _driver.Show());
            _driver.Tap("Kava#2");
            var line = _driver.OnUi(() => Terminal.TerminalList.Single());
            Assert.True(line.HasSpecialOffer);
            // The line keeps the list price and carries the offer as its discount percent.
            Assert.Equal((1.5m, 20m, 1.2m), (line.Price, line.DiscountPercent, line.Amount));

            var db = _server.Services.GetRequiredService<Db>();
            lock (db)
            {
                var coffee = db.Table<ServerItem>().Single(x => x.Name == "Kava");
                var offer = db.Add(new SpecialOffer { CompanyID = coffee.CompanyID, Name = "Sretni sat", ValidFrom = DateTimeOffset.Now.AddDays(-1), DayOfWeekMask = "1111111", isActive = true });
                db.Add(new SpecialOfferItems { SpecialOfferID = offer.ID.Value, ItemID = coffee.ID, DiscountPercent = 50 });
            }
            Sync();
            // After the sync adds a second offer at 50 %, the card is expected to show 1.50 x 0.5
            // = 0.75.
            Assert.Contains("Kava | Šifra: 1 | 0,75 €", _driver.Show());
            Assert.Empty(_driver.Errors);
        }

        [Fact]
        public void Two_reloads_of_the_special_offers_at_once_publish_whole_offers()
        {
            _driver.OnUi(() =>
            {
                var finished = _driver.Resolve<IEventAggregator>().GetEvent<SyncTableFinishedEvent>();
                // Two finished tables in a row start two reloads of the offers. The card must
                // still show the whole 20 % offer, with no errors.
                finished.Publish("Items");
                finished.Publish("SpecialOffers");
                return true;
            });
            Assert.Contains("Kava | Šifra: 1 | 1,20 €", _driver.Show());
            Assert.Empty(_driver.Errors);
        }

        [Fact]
        public async Task A_terminal_that_the_server_disabled_stops_selling_and_issuing_and_says_so_also_after_a_restart_offline()
        {
            _driver.Tap("Čaj#2");
            _driver.Tap("Kava#2");
            var db = _server.Services.GetRequiredService<Db>();
            lock (db)
            {
                var terminal = db.Find<Terminal>(_driver.Resolve<ISettings>().Registration.TerminalID);
                terminal.IsEnabled = false;
                db.Update(terminal);
            }
            // The sync result is not checked here, unlike in the Sync helper.
            _driver.OnUi(() => _driver.Resolve<ISynchronization>().Sync()).GetAwaiter().GetResult();

            Assert.Contains("Blagajna je onemogućena: prodaja nije moguća.", _driver.Show());
            // On a disabled terminal the tap adds nothing, so Čaj stays at quantity 1. Delete
            // still removes the other line.
            _driver.Tap("Čaj#2");
            _driver.Key("Delete");
            Assert.Equal("Čaj 1 x 1,20 = 1,20", Cart);
            Assert.Contains("Button \"Račun\" (disabled)", _driver.Show());

            await _server.StopAsync();
            _driver.Dispose();
            // The restarted host has no server to reach and still shows the disabled message.
            _driver = Host.Start(_folder);
            Assert.Contains("Blagajna je onemogućena: prodaja nije moguća.", _driver.Show());
        }

        [Fact]
        public void The_clock_warning_shows_the_server_time_in_the_device_time()
        {
            var now = DateTimeOffset.Now;
            _driver.OnUi(() =>
            {
                // The server's time is given in UTC, two hours ahead. The message must show both
                // times in the device's local time.
                _driver.Resolve<IEventAggregator>().GetEvent<ServerTimeErrorEvent>().Publish((now.AddHours(2).ToUniversalTime(), now, false));
                return true;
            });
            Assert.Contains($"Vrijeme na uređaju ({now:d.M.yyyy. H:mm}) razlikuje se od vremena na serveru ({now.AddHours(2):d.M.yyyy. H:mm}).", _driver.Show());
        }

        [Fact]
        public void A_subscription_ending_within_a_week_is_announced_with_its_date()
        {
            var end = DateTimeOffset.Now.AddDays(3);
            lock (Server)
            {
                // The last subscription row on the server gets an end three days away, inside the
                // one-week window.
                var subscription = Server.Table<Subscription>().ToList().Last();
                subscription.ValidTo = end;
                Server.Update(subscription);
            }
            Sync();
            // The announced date is the end date in Croatian time.
            Assert.Contains("\"Pretplata ističe " + end.ToCroatianTimeOffset().ToString("d.M.yyyy.") + "\"", _driver.Show());
        }

        [Fact]
        public void The_platform_energy_saver_shows_the_battery_indicator()
        {
            // Run returns the screen text after the platform command.
            Assert.Contains("Label \"Baterija\"", _driver.Run("energysaver On"));
            Assert.DoesNotContain("Baterija", _driver.Run("energysaver Off"));
        }

        [Fact]
        public void Switching_tables_keeps_each_bill()
        {
            _driver.OnUi(() => _driver.Resolve<IApplicationManager>().LocalAppSettings.UseTables = true);
            _driver.Tap("Čaj#2");
            // With tables on, a digit key picks a table. After the confirmation, the current bill
            // stays with table 1 and the cart starts empty.
            _driver.Key("Digit1");
            _driver.Answer("U redu");
            Assert.Equal("", Cart);
            _driver.Tap("Sendvič#2");
            _driver.Key("Digit2");
            _driver.Answer("U redu");

            // Going back to table 1 restores its Čaj line.
            _driver.Key("Digit1");
            Assert.Equal("Čaj 1 x 1,20 = 1,20", Cart);
            _driver.Tap("Kava#2");
            // Switching to table 2 keeps Kava on table 1's bill.
            _driver.Key("Digit2");
            Assert.Equal("Sendvič 1 x 3,50 = 3,50", Cart);
            _driver.Key("Digit1");
            // Kava is shown at 1.20 because of its 20 % offer.
            Assert.Equal("Čaj 1 x 1,20 = 1,20; Kava 1 x 1,50 = 1,20", Cart);
            Assert.Contains("Stol 1", _driver.Show());
        }
    }
}
