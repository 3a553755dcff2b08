/*
 * Seeds Mlijeko, a composite Bijela kava made of Kava and Mlijeko, and the tag Terasa on the
 * server. It then sells through the terminal and syncs the invoices up. The tests check the stock,
 * item list and tag turnover reports on screen, in printed text files and in PDFs the server
 * renders. They also call IPosClient's paged stock and PDF report methods directly. Every print
 * lands in PrintService.Folder, where the newest file is read back.
 */
using System;
using System.IO;
using System.Linq;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The stock levels, the item and price list and the server's PDF report of
    /// the turnover by tag, opened from the reports menu on the terminal of
    /// TerminalTestBase, whose company also has Mlijeko and the composite Bijela kava (Kava and
    /// 0,2 Mlijeko), the tag Terasa and a certificate made by the test.
    /// </summary>
    public class StockReportTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            AddCertificate(db, companyID);
            var drinks = db.Table<ItemCategory>().Single(c => c.CompanyID == companyID && c.Name == "Pića").ID;
            var milk = db.Add(new ServerItem { CompanyID = companyID, Name = "Mlijeko", Code = "3", RetailPrice = 0.5m, CategoryID = drinks, TaxGroupID = 1, UnitOfMeasureID = unitID, ItemTypeID = 1 });
            var latte = db.Add(new ServerItem { CompanyID = companyID, Name = "Bijela kava", Code = "4", RetailPrice = 2m, CategoryID = drinks, TaxGroupID = 1, UnitOfMeasureID = unitID, ItemTypeID = 3 });
            // One Bijela kava takes out 1 Kava and 0,2 Mlijeko, so two of them take out Kava 2 and
            // Mlijeko 0,4.
            db.Add(new ItemPart { ItemID = latte.ID, PartID = db.Table<ServerItem>().Single(i => i.Name == "Kava").ID, Quantity = 1 });
            db.Add(new ItemPart { ItemID = latte.ID, PartID = milk.ID, Quantity = 0.2m });
            db.Add(new Tag { CompanyID = companyID, Name = "Terasa", InsertTime = DateTimeOffset.Now });
        }

        private IPosClient Client => _driver.Resolve<IPosClient>();

        /// <summary>
        /// Two Bijela kava and a Čaj, issued and uploaded.
        /// </summary>
        private void Sell()
        {
            _driver.Tap("Bijela kava#2");
            _driver.Tap("Bijela kava#2");
            _driver.Tap("Čaj#2");
            _driver.Tap("Račun");
            // The sync uploads the invoice, so the server's stock and reports include it.
            Sync();
        }

        /// <summary>
        /// Takes the last matching file name in ordinal order within the print folder.
        /// </summary>
        private static string LastPrint(string extension) => Directory.GetFiles(PrintService.Folder, "*" + extension).OrderBy(x => x).Last();

        /// <summary>
        /// The report opened from the reports menu: the screen it shows.
        /// </summary>
        private string Open(string report)
        {
            _driver.Tap("Izvještaji");
            _driver.Tap(report);
            return _driver.Show();
        }

        /// <summary>
        /// The report page's print, read as the printer's code page reads it.
        /// </summary>
        private string Print()
        {
            _driver.Tap("Ispiši izvještaj");
            return LastPrint();
        }

        [Fact]
        public void The_stock_levels_show_and_print_what_the_sales_took_out()
        {
            Sell();
            var screen = Open("Stanje zaliha");
            // The screen writes negative stock with a minus sign (U+2212), while the print uses a
            // plain hyphen.
            Assert.Contains("- \"1 | Kava | kom | −2,00\"", screen);
            Assert.Contains("- \"3 | Mlijeko | kom | −0,40\"", screen);
            // The composite item has no stock line of its own, and Čaj's single sale leaves −1.
            Assert.Contains("- \"2 | Čaj | kom | −1,00\"", screen);

            var print = Print();
            Assert.Contains("Stanje zaliha", print);
            // Sendvič is still listed at 0 although nothing was sold.
            Assert.Matches(@"Kava +kom +-2\r?\nMlijeko +kom +-0,4\r?\nSendvič +kom +0", print);
        }

        [Fact]
        public void The_item_list_shows_and_prints_the_local_items_with_their_taxes_and_prices()
        {
            Assert.Contains("- \"4 | Složeni artikl | Bijela kava | PDV 25% | 2,00 €\"", Open("Lista artikala"));

            var print = Print();
            Assert.Contains("Lista artikala", print);
            // In the print, each item name sits on its own line, with its tax and price indented
            // on the next line.
            Assert.Matches(@"Bijela kava\r?\n +PDV 25 +2,00\r?\nČaj\r?\n +PDV 25 +1,20", print);
        }

        [Fact]
        public void The_turnover_by_tag_for_the_period_comes_from_the_server_as_a_PDF_in_the_preview_and_prints_and_a_report_page_prints_through_the_preview_too()
        {
            // The Sendvič invoice gets the tag Terasa. The tag is found by typing "te" into the
            // tag search and tapping the result, then End closes the options.
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije računa");
            _driver.Type("Dodaj oznaku", "te");
            _driver.Tap("Terasa");
            _driver.Key("End");
            _driver.Tap("Račun");
            // This second invoice has no tag: 2 × 2,00 + 1,20 = 5,20 under "Bez oznake".
            Sell();
            _driver.Tap("Postavke ispisa");
            // With preview on, prints open InvoiceViewerPdfDialog first and are printed from
            // there.
            _driver.Tap("printPreview");
            _driver.Type("printer", "(integrated) Ispis u mapu prints");
            _driver.Tap("Spremi");

            Open("Promet po oznakama");
            _driver.Tap("Prikaži");
            Assert.Contains("Dialog InvoiceViewerPdfDialog", _driver.Show());
            _driver.Tap("printButton");
            var text = PdfTests.ReadPages(File.ReadAllBytes(LastPrint(".pdf")))[0];
            Assert.Contains("Promet po oznakama", text);
            // The default period runs from the first of the month to today, with dates written
            // without leading zeros.
            Assert.Contains($"Razdoblje: 1.{DateTime.Today:M.yyyy.} - {DateTime.Today:d.M.yyyy.}", text);
            Assert.Matches(@"Terasa +1 +3,50 EUR", text);
            Assert.Matches(@"Bez oznake +1 +5,20 EUR", text);

            // Escape closes the preview. The item list's print then also goes through the preview,
            // not straight to the printer.
            _driver.Key("Escape");
            _driver.Tap("Lista artikala");
            _driver.Tap("Ispiši izvještaj");
            Assert.Contains("Dialog InvoiceViewerPdfDialog", _driver.Show());
        }

        [Fact]
        public void Stock_is_paged_with_its_total_lists_goods_only_and_a_composite_item_takes_out_its_parts()
        {
            Sell();
            var first = Client.GetInventoryStatusPagedAsync(1, 3).Result;
            var second = Client.GetInventoryStatusPagedAsync(2, 3).Result;
            // Four goods across pages of size 3: the first page holds 3 rows, the second 1, and
            // both report Total 4.
            Assert.Equal((4, 4, 3), (first.Total.Value, second.Total.Value, first.Data.Count));
            var rows = first.Data.Concat(second.Data).ToList();
            // Rows come sorted by name and the composite item is absent. Invariant formatting
            // keeps the decimal point fixed.
            Assert.Equal("Čaj -1, Kava -2, Mlijeko -0.4, Sendvič 0", string.Join(", ", rows.Select(r => $"{r.ItemName} {r.ItemsTotal.Value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)}")));
            // Kava's 2 out of all items out (2 + 1 + 0,4 = 3,4) is 58,82 %.
            Assert.Equal((2m, 58.82m), (rows[1].ItemsOut.Value, rows[1].PercentOfTotalOut.Value));
            Assert.Equal(rows.Select(r => r.ItemName), Client.GetInventoryStatusAsync().Result.Select(r => r.ItemName));
        }

        [Fact]
        public void An_unknown_PDF_report_is_refused_with_its_message_and_the_turnover_by_tag_keeps_to_the_period()
        {
            Sell();
            // Today is taken in Croatian time, so the period matches the server's days.
            var today = DateTimeOffsetExtensions.CurrentCroatianTime().Date;
            var unknown = Client.GetPdfReportAsync("Nepostojeći", today, today).Result;
            // An unknown report name comes back as an error status with a message and no PDF, not
            // as a thrown exception.
            Assert.Equal(("Error", "Izvještaj 'Nepostojeći' ne postoji.", null), (unknown.Status, unknown.ErrorMessage, unknown.Report));
            var yesterday = Client.GetPdfReportAsync("TurnoverByTags", today.AddDays(-1), today.AddDays(-1)).Result;
            // The sales were made today, so yesterday's PDF has no untagged row.
            Assert.DoesNotContain("Bez oznake", PdfTests.ReadPages(yesterday.Report)[0]);
            Assert.Matches(@"Bez oznake +1 +5,20 EUR", PdfTests.ReadPages(Client.GetPdfReportAsync("TurnoverByTags", today, today).Result.Report)[0]);
        }
    }
}
