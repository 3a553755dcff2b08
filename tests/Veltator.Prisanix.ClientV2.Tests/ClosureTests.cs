/*
 * Issues invoices from the terminal, then checks the turnover screen, the closure and the closures
 * report against the screen, the printed slips and the server. Issue is the shared step: it taps
 * an item, optionally switches the payment to a card, and issues the invoice. Seed extends the
 * base company data before the tests run. Api calls the client on the UI thread and waits for the
 * result, so server totals can be compared with the local invoice and tax rows.
 */
using System;
using System.Linq;
using PosServer;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The terminal's turnover, its closure and the closures' report, on invoices
    /// issued from the terminal of TerminalTestBase; Sendvič is made of two Kruh, and the company's
    /// closure report type asks for the material report.
    /// </summary>
    public class ClosureTests : TerminalTestBase
    {
        /// <summary>
        /// Sendvič is looked up by name, so it must already exist in db when Seed runs.
        /// </summary>
        protected override void Seed(Db db, int companyID, int unitID)
        {
            AddCertificate(db, companyID);
            var bread = db.Add(new ServerItem { CompanyID = companyID, Name = "Kruh", Code = "90", RetailPrice = 1m, TaxGroupID = 1, UnitOfMeasureID = unitID, ItemTypeID = 2 });
            db.Add(new ItemPart { ItemID = db.Table<ServerItem>().First(i => i.Name == "Sendvič").ID, PartID = bread.ID, Quantity = 2 });
            db.Execute("UPDATE CompanySettings SET TerminalClosuresReportTypeID = 2 WHERE CompanyID = ?", companyID);
        }

        /// <summary>
        /// Without a payment method the invoice keeps its default, which the turnover shows as
        /// cash.
        /// </summary>
        private void Issue(string item, string paymentMethod = null)
        {
            _driver.Tap(item + "#2");
            if (paymentMethod != null)
            {
                _driver.Tap("Opcije računa");
                _driver.Type("paymentMethod", paymentMethod);
                _driver.Type("creditCard", "Visa");
                _driver.Tap("Prihvati");
            }
            _driver.Tap("Račun");
        }

        [Fact]
        public void The_turnover_shows_today_s_invoices_by_payment_method_with_the_deposit_and_prints_them()
        {
            Issue("Kava");
            Issue("Sendvič", "Kartica");
            _driver.Tap("Promet blagajne");
            _driver.Type("deposit", "50");
            _driver.Tap("Dodaj polog");

            var screen = _driver.Show();
            // Kava 1,20 in cash plus Sendvič 3,50 by card plus the deposit of 50 gives 54,70.
            Assert.Contains("Izdanih računa: 2", screen);
            Assert.Contains("Računi: 1/1/1 - 2/1/1", screen);
            Assert.Contains("Gotovina: 1,20 €", screen);
            Assert.Contains("Kartice: 3,50 €", screen);
            Assert.Contains("UKUPNO + POLOG: 54,70 €", screen);
            _driver.Tap("Ispis");
            var slip = Prints().Last();
            Assert.Contains("Promet blagajne", slip);
            Assert.Contains("Polog", slip);
        }

        [Fact]
        public void A_deposit_typed_with_a_dot_reads_the_dot_as_the_decimal_separator()
        {
            _driver.Tap("Promet blagajne");
            _driver.Type("deposit", "12.5");
            _driver.Tap("Dodaj polog");
            // Even in the Croatian culture, "12.5" gives 12,50, not 125.
            Assert.Contains("UKUPNO + POLOG: 12,50 €", _driver.Show());
        }

        [Fact]
        public void The_closure_uploads_shows_and_prints_the_shift_by_tax_and_item_with_its_material_use()
        {
            Issue("Kava");
            Issue("Sendvič", "Kartica");
            _driver.Tap("Zaključenje blagajne");
            var screen = _driver.Show();
            Assert.Contains("Izdanih računa: 2", screen);
            Assert.Contains("Sendvič", screen);
            Assert.Contains("Transakcijski: 0,00 €", screen);
            Assert.Contains("[M] - Zaključenje smjene i utrošak materijala", screen);
            // Z chooses the shift-only closure in the picker, and M switches back to the one with
            // material use.
            _driver.Key("Z");
            Assert.Contains("Picker \"[Z] - Zaključenje smjene\"", _driver.Show());
            _driver.Key("M");
            _driver.Tap("Zaključi");

            lock (Server)
                Assert.Single(Server.Table<TerminalClosure>().ToList());
            var prints = Prints();
            // Both invoices are at 25 %, so the gross 4,70 splits into a base of 3,76 and tax of
            // 0,94.
            Assert.Matches("PDV +25 +3,76 +0,94", prints.Single(x => x.Contains("NAČINI PLAĆANJA")));
            // Kava counts once, and the single Sendvič adds its two Kruh.
            Assert.Matches("Kava +1Kruh +2", prints.Single(x => x.Contains("utrošak materijala")));
            Assert.DoesNotContain("Zaključi", _driver.Show());
        }

        [Fact]
        public void The_closures_report_lists_the_month_s_closures_reprints_one_with_its_material_use_and_takes_a_period()
        {
            Issue("Sendvič");
            _driver.Tap("Zaključenje blagajne");
            _driver.Tap("Zaključi");
            _driver.Tap("Izvještaji");
            _driver.Tap("Zaključenja blagajne");
            var screen = _driver.Show();
            Assert.Contains("Ana Anić", screen);
            Assert.Contains("3,50 €", screen);
            lock (Server)
                Assert.Contains(Server.Table<TerminalClosure>().Single().ClosureTime.ToCroatianTime().ToString("d.M.yyyy. H:mm"), screen);

            // Only slips printed after this point are counted. A reprint gives the closure slip
            // and the material slip.
            var printed = Prints().Length;
            _driver.Tap("Ispis");
            var prints = Prints().Skip(printed).ToList();
            Assert.Equal(2, prints.Count);
            Assert.Contains(prints, x => x.Contains("NAČINI PLAĆANJA") && x.Contains("Sendvič"));
            Assert.Contains(prints, x => x.Contains("utrošak materijala") && x.Contains("Kruh"));

            _driver.Tap("Odaberi razdoblje");
            _driver.Tap("Prošli mjesec");
            _driver.Tap("Prikaži");
            screen = _driver.Show();
            // No closure falls in last month, so the empty-period message replaces the list.
            Assert.Contains("Nema zaključenja u odabranom razdoblju", screen);
            Assert.DoesNotContain("Ana Anić", screen);
        }

        [Fact]
        public async System.Threading.Tasks.Task Invoices_that_can_t_be_uploaded_keep_the_terminal_from_closing()
        {
            var url = _server.Urls.First();
            // With the server down, the Kava invoice stays unsent, so the closure must be refused.
            await _server.DisposeAsync();
            Issue("Kava");
            _driver.Tap("Zaključenje blagajne");
            Assert.Contains("Zaključenje nije moguće", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("Zaključi", _driver.Show());

            // Starts the server again at the same address and data folder, so the check below
            // reads the same database.
            _server = PosServer.Program.Start(url, System.IO.Path.Combine(_folder, "server"));
            lock (Server)
                Assert.Empty(Server.Table<TerminalClosure>().ToList());
        }

        /// <summary>
        /// Runs the client call on the UI thread and blocks on its task.
        /// </summary>
        private T Api<T>(Func<IPosClient, System.Threading.Tasks.Task<T>> call) => _driver.OnUi(() => call(_driver.Resolve<IPosClient>())).GetAwaiter().GetResult();

        [Fact]
        public void Each_closure_sums_by_payment_method_and_tax_the_invoices_since_the_one_before()
        {
            Issue("Kava");
            Issue("Sendvič", "Kartica");
            _driver.Tap("Zaključenje blagajne");
            _driver.Tap("Zaključi");
            Issue("Čaj");
            Issue("Čaj");
            _driver.Tap("Zaključenje blagajne");
            _driver.Tap("Zaključi");

            var today = DateTimeOffsetExtensions.CurrentCroatianTime().Date;
            var closures = Api(c => c.GetTerminalClosuresListAsync(today, today));
            // The list comes newest first: two Čaj at 1,20 make 2,40, and Kava 1,20 plus Sendvič
            // 3,50 make 4,70.
            Assert.Equal(new decimal?[] { 2.4m, 4.7m }, closures.Select(x => x.TotalAmount));
            // Pairs each closure with its invoice numbers: the second closure covers 3 and 4, the
            // first covers 1 and 2.
            foreach (var (closure, numbers) in closures.Zip(new[] { new[] { 3, 4 }, new[] { 1, 2 } }))
            {
                var summary = Api(c => c.GetTerminalClosureSummaryAsync(closure.ID, closure.ClosureTime));
                var invoices = Local.Table<Invoice>().ToList().Where(x => numbers.Contains(x.InvoiceNumber)).ToList();
                var taxes = Local.Table<InvoiceTax>().ToList().Where(x => invoices.Any(i => i.ClientID == x.ClientInvoiceID)).ToList();
                Assert.Equal((numbers[0], numbers[1], invoices.Count), (summary.FirstInvoiceNumber.Value, summary.LastInvoiceNumber.Value, summary.InvoiceCount.Value));
                Assert.Equal(invoices.Where(x => x.PaymentMethodID == PaymentMethod.Cash).Sum(x => x.TotalAmount), summary.CashAmount);
                Assert.Equal(invoices.Where(x => x.PaymentMethodID == PaymentMethod.Card).Sum(x => x.TotalAmount), summary.CardAmount);
                // The server's tax summaries must add up to the local InvoiceTax rows of the same
                // invoices.
                Assert.Equal((taxes.Sum(x => x.BaseAmount), taxes.Sum(x => x.TaxAmount)), (summary.TaxSummaries.Sum(x => x.TaxBase.Value), summary.TaxSummaries.Sum(x => x.Total.Value)));
            }
        }
    }
}
