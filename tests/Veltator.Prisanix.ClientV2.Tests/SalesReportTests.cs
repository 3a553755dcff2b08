/*
 * Issues three invoices on the terminal and moves their server timestamps to a fixed Croatian time
 * today. It then checks the server's sales reports on screen, in the printed text and through
 * IPosClient directly. The amounts trace as follows. Invoice 1 is 2 × Kava at 1,20 plus Sendvič at
 * 3,50, giving 5,90. Invoice 2 is Čaj at 1,20, and its storno (invoice 3) is −1,20. The period
 * total is therefore 5,90. Its tax is 0,48 on Kava at 25 % plus 0,40 on Sendvič at 13 %, giving
 * 0,88.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Prism.Services.Dialogs;
using PosServer;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The server's sales reports on invoices issued from the terminal of
    /// TerminalTestBase, whose fiscal company has a certificate made by the test and sells Sendvič
    /// at 13 % PDV (Kava and Čaj at 25 %).
    /// </summary>
    public class SalesReportTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            AddCertificate(db, companyID);
            // Tax group 2 gives Sendvič the second rate, so the tax recapitulation has two lines
            // to check.
            db.Execute("UPDATE Items SET TaxGroupID = 2 WHERE Name = 'Sendvič'");
        }

        /// <summary>
        /// Two Kava and a Sendvič on one invoice, Čaj on a second, and the second cancelled by its
        /// storno (through InvoiceStornoDialog, as the list of server invoices opens it).
        /// </summary>
        private void IssueInvoices()
        {
            // Two taps on the same item put quantity 2 on one line. Each "Račun" then closes the
            // current order as one invoice.
            _driver.Tap("Kava#2");
            _driver.Tap("Kava#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Račun");
            _driver.Tap("Čaj#2");
            _driver.Tap("Račun");
            // Invoice numbers start at 1 on this terminal, so the Čaj invoice is number 2.
            var tea = Local.Table<Invoice>().Single(x => x.InvoiceNumber == 2);
            // The storno dialog opens on the UI thread for invoice 2. Pressing End finishes it,
            // and a non-null result means the storno was made as invoice 3.
            var storno = _driver.OnUi(() => _driver.Resolve<IDialogService>().ShowDialogAsync<InvoiceStornoDialog, Invoice>(Terminal, tea, true, 450));
            _driver.Key("End");
            Assert.NotNull(storno.Result);
            // All three invoices are set to noon today, Croatian time. This keeps them inside
            // today's report periods whatever hour the test runs.
            for (var number = 1; number <= 3; number++)
                MoveOnServer(number, DateTime.Today.AddHours(12));
        }

        /// <summary>
        /// The invoice of that number on the server made at that Croatian time, so that the
        /// machine's today (the client's periods) is its day whatever the time of the test.
        /// </summary>
        private void MoveOnServer(int number, DateTime croatianTime)
        {
            var db = _server.Services.GetRequiredService<Db>();
            // Every test access to the server's Db takes this lock, so the update does not
            // interleave with the running server's own use of it.
            lock (db)
            {
                var invoice = db.Table<Invoice>().Single(x => x.InvoiceNumber == number);
                // The wall-clock time is paired with the Europe/Zagreb offset that holds at that
                // moment. For example, noon in July becomes 12:00 +02:00 and noon in January
                // becomes 12:00 +01:00.
                invoice.InsertTime = new DateTimeOffset(DateTime.SpecifyKind(croatianTime, DateTimeKind.Unspecified), TimeZoneInfo.FindSystemTimeZoneById("Europe/Zagreb").GetUtcOffset(croatianTime));
                db.Update(invoice);
            }
        }

        [Fact]
        public void Sales_by_item_are_listed_for_the_period_and_printed()
        {
            IssueInvoices();
            _driver.Tap("Izvještaji");
            _driver.Tap("Prodaja po artiklima");
            var screen = _driver.Show();
            // With no period chosen, the page starts at the first of the current month.
            Assert.Contains($"Label \"Od 01.{DateTime.Today:MM.yyyy}.\"", screen);
            // Čaj nets to zero because its storno takes the quantity and amount back out. Removing
            // the carriage returns lets the three-line expectation match whatever line endings the
            // dump uses.
            Assert.Contains("- \"Čaj | 0,00 | 0,00 €\"\n  - \"Kava | 2,00 | 2,40 €\"\n  - \"Sendvič | 1,00 | 3,50 €\"", screen.Replace("\r", ""));
            _driver.Tap("Ispis");
            var print = LastPrint();
            Assert.Contains("Prodaja po artiklima", print);
            Assert.Matches(@"Kava +2 +2,40", print);
            // The print's total is 2,40 + 3,50 + 0,00 = 5,90.
            Assert.Matches(@"UKUPNO +5,90", print);

            _driver.Tap("Razdoblje");
            _driver.Tap("Prošli mjesec");
            _driver.Tap("Prikaži");
            screen = _driver.Show();
            // Every invoice was moved to today, so last month's period has no rows.
            Assert.Contains("Label \"Nema pronađenih stavki\"", screen);
            Assert.DoesNotContain("Kava", screen);
        }

        [Fact]
        public void The_tax_recapitulation_lists_base_and_tax_by_rate_and_prints_them()
        {
            IssueInvoices();
            _driver.Tap("Izvještaji");
            _driver.Tap("Rekapitulacija po porezima");
            var screen = _driver.Show();
            // Sendvič's 3,50 at 13 % splits into a base of 3,10 and tax of 0,40. Kava's 2,40 at 25
            // % splits into 1,92 and 0,48. Čaj cancels out.
            Assert.Contains("- \"PDV 13% | 0,40 € | 3,10 €\"", screen);
            Assert.Contains("- \"PDV 25% | 0,48 € | 1,92 €\"", screen);
            _driver.Tap("Ispis");
            var print = LastPrint();
            Assert.Contains("Rekapitulacija po porezima", print);
            Assert.Matches(@"PDV 13% +0,40 +3,10", print);
            // On this print, UKUPNO is the tax total: 0,40 + 0,48 = 0,88.
            Assert.Matches(@"UKUPNO +0,88", print);
        }

        [Fact]
        public void The_turnover_by_day_asks_the_period_and_prints_a_line_a_day()
        {
            IssueInvoices();
            _driver.Tap("Izvještaji");
            _driver.Tap("Financijski promet po danima");
            // This report has no page, so the period dialog opens first and "Prikaži" prints at
            // once.
            Assert.Contains("Dialog DateIntervalDialog", _driver.Show());
            _driver.Tap("Danas");
            _driver.Tap("Prikaži");
            var print = LastPrint();
            Assert.Contains("Financijski promet po danima", print);
            // One line per day: today's date, then the tax 0,88 and the total 5,90.
            Assert.Matches($@"{DateTime.Today:dd\.MM\.yy\.} +0,88 +5,90", print);
        }

        [Fact]
        public void The_sums_by_item_day_and_tax_equal_the_invoices_a_storno_nets_out_and_the_period_holds_whole_Croatian_days()
        {
            IssueInvoices();
            var posClient = _driver.Resolve<IPosClient>();
            // Ask runs one client call on the UI thread and blocks for its answer. The period runs
            // from today plus fromDay to today plus toDay, each taken as midnight with the Utc
            // kind. The defaults cover today alone.
            T Ask<T>(Func<DateTimeOffset, DateTimeOffset, Task<T>> report, int fromDay = 0, int toDay = 0) => _driver.OnUi(() => report(DateTime.SpecifyKind(DateTime.Today.AddDays(fromDay), DateTimeKind.Utc), DateTime.SpecifyKind(DateTime.Today.AddDays(toDay), DateTimeKind.Utc))).Result;
            // The local sums include the storno: 5,90 + 1,20 − 1,20 = 5,90.
            var total = Local.Table<Invoice>().ToList().Sum(x => x.TotalAmount);
            var tax = Local.Table<InvoiceTax>().ToList().Sum(x => x.TaxAmount);

            var byItem = Ask(posClient.GetSaleSummaryByItemsAsync);
            Assert.Equal((5.9m, 5.9m), (total, byItem.Sum(x => x.TotalAmount.Value)));
            Assert.Equal((0m, 0m), (byItem.Single(x => x.Name == "Čaj").TotalQuantity, byItem.Single(x => x.Name == "Čaj").TotalAmount));
            var byTax = Ask(posClient.GetSimplifiedTaxRecapitulationAsync);
            // Per rate, the base plus the tax gives the gross amount, so the two sums must equal
            // the invoices' tax and total.
            Assert.Equal((tax, total), (byTax.Sum(x => x.TaxAmount.Value), byTax.Sum(x => x.TaxAmount.Value + x.TaxBase.Value)));
            var byDay = Assert.Single(Ask(posClient.GetSaleSummaryByDaysAsync));
            Assert.Equal((DateTime.Today, total, tax, 100m), (byDay.Day.Value.Date, byDay.TotalAmount, byDay.TaxAmount, byDay.PercentTotal));
            // Page 2 of size 2 over Čaj, Kava and Sendvič holds only Sendvič. Total still counts
            // all 3 items.
            var page = Ask((from, to) => posClient.GetSaleSummaryByItemsPagedAsync(from, to, 2, 2));
            Assert.Equal((3, "Sendvič"), (page.Total, page.Data.Single().Name));

            // Invoice 1 moves to 00:30 today and the storno to 23:30 yesterday, one hour apart
            // across midnight. Today then holds invoices 1 and 2 (5,90 + 1,20 = 7,10), and
            // yesterday holds only the storno (−1,20).
            MoveOnServer(1, DateTime.Today.AddMinutes(30));
            MoveOnServer(3, DateTime.Today.AddMinutes(-30));
            Assert.Equal(7.1m, Ask(posClient.GetSaleSummaryByDaysAsync).Single().TotalAmount);
            Assert.Equal(("Čaj", -1m, -1.2m), Ask(posClient.GetSaleSummaryByItemsAsync, -1, -1).Select(x => (x.Name, x.TotalQuantity.Value, x.TotalAmount.Value)).Single());
            Assert.Equal(new[] { -1.2m, 7.1m }, Ask(posClient.GetSaleSummaryByDaysAsync, -1).Select(x => x.TotalAmount.Value));
            // Tomorrow's period holds nothing, so the recapitulation comes back empty rather than
            // with zero lines.
            Assert.Empty(Ask(posClient.GetSimplifiedTaxRecapitulationAsync, 1, 1));
        }
    }
}
