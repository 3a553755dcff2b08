/*
 * Drives the terminal's reports menu through the test driver, which taps controls by their text
 * and dumps the current screen as text for the assertions to search. The tests check three things:
 * opening a report page and coming back, the rules of the period dialog, and a print attempted
 * while the server is stopped. The driver and the server come from TerminalTestBase, which builds
 * them before each test.
 */
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The reports menu from the terminal's quick menu and the period dialog that its
    /// reports without a page ask first.
    /// </summary>
    public class ReportsMenuTests : TerminalTestBase
    {
        [Fact]
        public void The_reports_menu_opens_a_report_and_goes_back_to_the_terminal()
        {
            _driver.Tap("Izvještaji");
            // The menu's entries appear as list lines in the dump, so finding one entry shows that
            // the menu is open.
            Assert.Contains("- \"Zaključenja blagajne\"", _driver.Show());
            _driver.Tap("Lista artikala");
            Assert.Contains("Page InventoryReportPage", _driver.Show());

            _driver.Tap("Povratak na blagajnu");
            // The back button's label is gone from the screen, so the report page has closed. The
            // terminal's item list still holds Kava.
            Assert.DoesNotContain("Povratak na blagajnu", _driver.Show());
            Assert.Contains("Kava", Items);
        }

        [Fact]
        public void The_period_is_one_year_from_2013_on_and_a_preset_fills_the_dates()
        {
            _driver.Tap("Izvještaji");
            _driver.Tap("Financijski promet po danima");
            _driver.Tap("Prošli mjesec");
            // The preset fills the start date with the first day of the previous month. For
            // example, a test run in March 2025 expects "01.02.2025.".
            var lastMonth = System.DateTime.Today.AddMonths(-1);
            Assert.Contains($"Entry \"01.{lastMonth:MM.yyyy}.\"", _driver.Show());

            _driver.Type("startDate", "05.03.2025.");
            _driver.Type("endDate", "05.03.2026.");
            _driver.Tap("Prikaži");
            // These two dates span two calendar years, so the dialog refuses them. Typing dates by
            // hand also clears the preset radio button.
            Assert.Contains("Početni i završni datum moraju biti u istoj godini", _driver.Show());
            Assert.Contains("RadioButton ( ) \"Prošli mjesec\"", _driver.Show());

            _driver.Type("startDate", "05.03.2012.");
            _driver.Type("endDate", "01.01.2011.");
            _driver.Tap("Prikaži");
            // A start date before 2013 is moved up to 01.01.2013.
            Assert.Contains("Entry \"01.01.2013.\"", _driver.Show());
        }

        [Fact]
        public async System.Threading.Tasks.Task With_the_server_down_a_report_print_says_so_and_the_app_stays()
        {
            _driver.Tap("Izvještaji");
            _driver.Tap("Prodaja po artiklima");
            // The server stops after the report page is open, so only the print request meets the
            // dead connection.
            await _server.StopAsync();
            _driver.Tap("Ispis");
            Assert.Contains(Common.MagicStrings.CannotConnectToServer, _driver.Show());
            // Answering the error dialog leaves the app on the same report page, not on an error
            // screen.
            _driver.Answer("U redu");
            Assert.Contains("Page SaleSummaryByItemReportPage", _driver.Show());
        }
    }
}
