/*
 * Changes the terminal's settings and the printer's settings through their dialogs. It then reads
 * the results from the terminal's screen and views, from the local LocalAppSetting row and from
 * the newest ClientConfiguration row the server stored. The validator test skips the dialog and
 * validates the view model directly against each bound. The last test closes the app and starts it
 * on a new database registered to the same terminal. This shows that settings saved from the first
 * database come down at that database's first sync.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The terminal's settings and the printer's from the terminal's side menu.
    /// </summary>
    public class SettingsTests : TerminalTestBase
    {
        /// <summary>
        /// Reads the first LocalAppSetting row on the UI thread through the app's own locked
        /// connection. The selector picks the values a test compares.
        /// </summary>
        private T Local<T>(Func<LocalAppSetting, T> value) => _driver.OnUi(() => value(_driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<LocalAppSetting>().First()));

        private ClientConfiguration ServerConfiguration()
        {
            var db = _server.Services.GetRequiredService<Db>();
            lock (db)
                return db.Table<ClientConfiguration>().OrderByDescending(x => x.RowID).FirstOrDefault();
        }

        [Fact]
        public void The_settings_change_the_terminal_at_once_and_go_to_the_server()
        {
            _driver.Tap("Postavke");
            _driver.Type("numberOfItemColumns", "4");
            _driver.Tap("showCategories");
            _driver.Type("itemSelectionMode", "Unos količine");
            // The delay label shows seconds while the setting stores milliseconds. One tap gives
            // 1,1 on screen, which is stored as 1100.
            _driver.Tap("+");
            Assert.Contains("Label \"1,1\"", _driver.Show());
            _driver.Tap("useTables");
            _driver.Type("numberOfTables", "5");
            // End closes the dialog, which applies the changes to the terminal and sends them to
            // the server.
            _driver.Key("End");

            var screen = _driver.Show();
            Assert.DoesNotContain("SettingsDialog", screen);
            Assert.Contains("- \"Stolovi\"", screen);
            // The terminal's item grid is found by name on the navigation page's current page. Its
            // span is the column count just typed.
            var items = _driver.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage.FindByName<CollectionView>("cvItems"));
            Assert.Equal((4, false), _driver.OnUi(() => (((GridItemsLayout)items.ItemsLayout).Span, Terminal.ShowCategories)));
            Assert.Equal((ItemSelectionMode.Quantity, 1100, 5), Local(x => (x.ItemSelectionMode, x.SearchDelay, x.NumberOfTables)));
            // In quantity mode, tapping an item opens TerminalItemDialog to ask for a quantity
            // instead of adding the item at once.
            _driver.Tap("Čaj#2");
            Assert.Contains("Dialog TerminalItemDialog", _driver.Show());
            var server = ServerConfiguration();
            // The server stores the tables setting as UseDesks and NumberOfDesks.
            Assert.Equal((true, 5, 1100, false), (server.UseDesks, server.NumberOfDesks, server.SearchDelay, server.ShowCategories));
        }

        [Fact]
        public void The_printer_settings_print_a_test_page_and_are_saved_as_the_default_printer()
        {
            _driver.Tap("Postavke ispisa");
            Assert.Contains("RadioButton (x) \"POS printer (traka)\"", _driver.Show());
            _driver.Tap("POS printer (traka)");
            Assert.Single(_driver.Show().Split('\n'), line => line.Contains("[BoldOff]"));
            // The "(integrated)" entry prints to a folder. It is saved with the device id "prints"
            // and the name without the prefix.
            _driver.Type("printer", "(integrated) Ispis u mapu prints");
            _driver.Type("LineWidth", "40");
            // Codes are written as comma-separated parts. In the print, 27 becomes the ESC
            // character, E stays a letter and 1 becomes the byte 0x01.
            _driver.Type("BoldOn", "27,E,1");
            _driver.Tap("Probni ispis");
            // The test page is the only file in the print folder at this point, so Single finds
            // it.
            var print = Directory.GetFiles(PrintService.Folder).Single();
            Assert.EndsWith("Probni ispis.txt", print);
            // The file is read with code page 852 so that the Croatian letters in the text match.
            var text = File.ReadAllText(print, Encoding.GetEncoding(852));
            Assert.Contains("PODEŠAVANJE PRINTERA", text);
            Assert.Contains("\u001bE\u0001BOLD", text);
            // A dashed rule exactly 40 characters wide shows that the line width was applied.
            // TrimEnd drops any carriage return before the comparison.
            Assert.Contains(new string('-', 40), text.Split('\n').Select(x => x.TrimEnd()));

            _driver.Tap("Spremi");
            Assert.DoesNotContain("PrintSettingsDialog", _driver.Show());
            Assert.True(_driver.Resolve<IPrintService>().GetDefaultPrinterAndSettings(out var printer, out var setting));
            Assert.Equal(("prints", PrintFormat.pos, 40, "27,E,1"), (printer.DeviceID, setting.PrintFormat, setting.LineWidth.Value, setting.BoldOn));
            // On the server, format 0 stands for the POS format saved above, and the width and
            // printer name travel with it.
            Assert.Equal((0, 40, "Ispis u mapu prints"), (ServerConfiguration().PrintFormat, ServerConfiguration().PosLineWidth, ServerConfiguration().PrinterName));
        }

        /// <summary>
        /// Margins (page printing) 5-100, the line width (POS printing) 22-99, a printer always,
        /// and for POS none that prints to PDF.
        /// </summary>
        [Fact]
        public void The_print_settings_validator_keeps_margins_and_line_width_within_their_bounds()
        {
            var viewModel = _driver.OnUi(() => _driver.Resolve<PrintSettingsDialogViewModel>());
            var setting = viewModel.Parameter.PrinterSetting;
            var validator = new PrintSettingsDialogViewModelValidator();
            // Distinct keeps a message once even when several fields report it. An empty string
            // means the view model is valid.
            string Errors() => string.Join("; ", validator.Validate(viewModel).Errors.Select(x => x.ErrorMessage).Distinct());
            setting.PrinterName = null;
            setting.PrintFormat = PrintFormat.pdf;
            Assert.Equal("Molimo odaberite printer", Errors());
            setting.PrinterName = "Ispis u PDF u mapu prints";
            // Both bounds are inclusive: 5 and 100 pass, while 4, 101 and 0 fail.
            foreach (var (margin, valid) in new[] { (4, false), (5, true), (100, true), (101, false), (0, false) })
            {
                setting.TopMargin = margin;
                Assert.Equal(valid ? "" : "Unesite broj između 5 i 100 za marginu", Errors());
            }
            // TopMargin is still 0 from the loop, yet only the PDF error appears, because margins
            // are checked for page printing alone.
            setting.PrintFormat = PrintFormat.pos;
            Assert.Equal("Ispis u PDF nije podržan za beskonačnu traku", Errors());
            setting.PrinterName = "Ispis u mapu prints";
            // A null width is reported with its own message instead of the range message.
            foreach (var (width, error) in new (int?, string)[] { (21, "Unesite vrijednost između 22 i 99"), (22, ""), (99, ""), (100, "Unesite vrijednost između 22 i 99"), (null, "Broj znakova ne smije biti prazan!") })
            {
                setting.LineWidth = width;
                Assert.Equal(error, Errors());
            }
        }

        [Fact]
        public void A_second_device_of_the_terminal_takes_the_settings_saved_on_the_first_at_its_first_sync()
        {
            _driver.Tap("Postavke");
            _driver.Tap("useQuotations");
            _driver.Tap("useTables");
            _driver.Key("End");
            // The registration is copied before Dispose closes the first app, which reuses the
            // same server-side terminal.
            var registration = _driver.OnUi(() => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Table<Registration>().First());
            _driver.Dispose();

            var folder = Directory.CreateDirectory(Path.Combine(_folder, "second")).FullName;
            // The second database uses the same file name and current version as the app would, in
            // its own folder.
            var config = new DatabaseConfig { AppDataLocation = folder, DatabaseName = "Prisanix.db3", LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion };
            new DatabaseHelper(config).CreateDatabase();
            config.ConnectionWithLock.Insert(new Registration { CompanyID = registration.CompanyID, LocationID = registration.LocationID, TerminalID = registration.TerminalID, RegistrationKey = registration.RegistrationKey, IsConfirmed = true });
            // The connection is closed before the app starts on that folder.
            config.ConnectionWithLock.Close();
            _driver = Host.Start(folder);
            // Before its first sync, the new device still has the default value.
            Assert.False(Local(x => x.UseQuotations));
            Sync();
            Assert.True(Local(x => x.UseQuotations));
            // The application manager's in-memory settings change as well as the database row. The
            // tables menu appears without a restart.
            Assert.True(_driver.OnUi(() => _driver.Resolve<IApplicationManager>().LocalAppSettings.UseQuotations));
            Assert.Contains("- \"Stolovi\"", _driver.Show());
        }
    }
}
