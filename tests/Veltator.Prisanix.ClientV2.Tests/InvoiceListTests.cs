/*
 * Runs the reports menu's lists end to end through the UI driver of TerminalTestBase and checks
 * the results in both the terminal's database (Local) and the server's (Server). A test issues
 * documents by tapping an item and then the document button. It then changes the data on one side,
 * by deleting local rows, clearing IsSentToServer, or deleting or inserting server rows, so a list
 * has to show rows from one source or the other. Server reads go through OnServer, which holds a
 * lock on the Server object. Printing is checked by counting the text and PDF files in
 * PrintService.Folder.
 */
using System;
using System.IO;
using System.Linq;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The lists of the reports menu on documents that the test issues from the
    /// terminal of TerminalTestBase, whose company has a certificate: the server's invoices
    /// (reprint, print all, storno of one not yet sent and of one only on the server), the
    /// server's quotations and the terminal's own (invoice from a quotation, storno, print); then
    /// paging with the search by a tag, the period and an empty period.
    /// </summary>
    public class InvoiceListTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            // The only extra seeding is a certificate on the company.
            AddCertificate(db, companyID);
        }

        private T OnServer<T>(Func<Db, T> read)
        {
            // Reads hold a lock on the Server object so they don't overlap other code that locks
            // it the same way; InvoiceOptionsTests does the same.
            lock (Server)
                return read(Server);
        }

        private void Issue(string item, string document = "Račun")
        {
            // The "#2" suffix taps the second match of the text, as with "Ispis#2" further down.
            _driver.Tap(item + "#2");
            _driver.Tap(document);
        }

        /// <summary>
        /// The report of the reports menu (which opens on "Računi").
        /// </summary>
        private void Open(string report)
        {
            _driver.Tap("Izvještaji");
            // The reports menu opens on the invoice list, so its own entry is not tapped.
            if (report != "Računi")
                _driver.Tap(report);
        }

        [Fact]
        public void The_invoices_are_listed_reprinted_and_cancelled_when_only_on_the_server_or_not_yet_sent()
        {
            // Invoice 1 (Sendvič, 3,50) is issued and then all its local rows are deleted, so it
            // exists only on the server.
            Issue("Sendvič");
            foreach (var table in new[] { "Invoices", "InvoiceDetails", "InvoiceTaxes", "InvoiceTags" })
                Local.Execute("DELETE FROM " + table);
            // Invoice 2 (Čaj, 1,20) is marked unsent and deleted from the server, so it exists
            // only on the terminal. The list still shows both, with 2 on top.
            Issue("Čaj");
            Local.Execute("UPDATE Invoices SET IsSentToServer = 0");
            OnServer(db => db.Execute("DELETE FROM Invoices WHERE InvoiceNumber = 2"));
            Open("Računi");
            var screen = _driver.Show();
            Assert.Contains("Ukupno računa: 2", screen);
            Assert.Contains("2/1/1 | 1,20 €", screen);
            Assert.Contains("1/1/1 | 3,50 €", screen);
            // The first Ispis reprints invoice 2 and the second reprints invoice 1. That reprint
            // carries the JIR read from the server; line breaks are removed before the check, in
            // case the JIR is split across lines.
            _driver.Tap("Ispis");
            Assert.Contains("Račun br: 2/1/1", LastPrint());
            _driver.Tap("Ispis#2");
            var jir = OnServer(db => db.Table<Invoice>().Single(x => x.InvoiceNumber == 1).JIR);
            Assert.Contains("Račun br: 1/1/1", LastPrint());
            Assert.Contains("JIR: " + jir, LastPrint().Replace(Environment.NewLine, ""));
            _driver.Tap("printAllButton");
            // There are four text prints so far: two issued invoices and two reprints. Print all
            // adds the list's two rows, which makes 6.
            Assert.Equal(6, Directory.GetFiles(PrintService.Folder, "*.txt").Length);

            // Cancelling invoice 2, which was never sent, is confirmed with End and prints storno
            // invoice 3. Its local total is −1,20, the negative of invoice 2.
            _driver.Tap("Storno");
            Assert.Contains("Stornirati račun?", _driver.Show());
            _driver.Key("End");
            Assert.Contains("Račun br: 3/1/1", LastPrint());
            // Cancelling invoice 1, which exists only on the server, produces invoice 4 at −3,50.
            // On the server both originals end with Storno = 1, and invoice 4 points back to
            // invoice 1 through StornoReferenceID.
            _driver.Tap("Storno#2");
            _driver.Tap("Storniraj");
            Assert.Contains("4/1/1 | −3,50 €", _driver.Show());
            Assert.Equal(-1.2m, Local.Table<Invoice>().Single(x => x.InvoiceNumberFormated == "3/1/1").TotalAmount);
            var invoices = OnServer(db => db.Table<Invoice>().ToList());
            Assert.Equal((1, 1), (invoices.Single(x => x.InvoiceNumber == 1).Storno, invoices.Single(x => x.InvoiceNumber == 2).Storno));
            Assert.Equal(invoices.Single(x => x.InvoiceNumber == 1).ID, invoices.Single(x => x.InvoiceNumber == 4).StornoReferenceID);

            // The top row is now the storno invoice 4, which cannot be cancelled itself. The
            // refusal is acknowledged and the server still holds four invoices.
            _driver.Tap("Storno");
            _driver.Tap("Storniraj");
            Assert.Contains("Račun 4/1/1 je već storniran ili je i sam storno.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Escape");
            Assert.Equal(4, OnServer(db => db.Table<Invoice>().Count()));
        }

        [Fact]
        public void Print_all_right_after_a_search_prints_the_rows_found()
        {
            Issue("Kava");
            Issue("Sendvič");
            Open("Računi");
            // Searching for the amount 3,50 leaves only invoice 2. Print all prints just that row,
            // so the two issue prints plus one make 3.
            _driver.Type("sbSearch", "3,50");
            _driver.Tap("printAllButton");
            Assert.Equal(3, Directory.GetFiles(PrintService.Folder, "*.txt").Length);
            Assert.Contains("Račun br: 2/1/1", LastPrint());
        }

        [Fact]
        public void The_local_quotations_are_listed_cancelled_and_turned_into_an_invoice()
        {
            QuotationMode();
            Issue("Kava", "Ponuda");
            Issue("Čaj", "Ponuda");
            Open("Lokalne ponude");
            // The first Storno row is the newer quotation 2. Cancelling it sets Storno locally and
            // on the server copy, which is found there by ClientID.
            _driver.Tap("Storno");
            _driver.Answer("Da");
            var cancelled = Local.Table<Quotation>().Single(x => x.QuotationNumber == 2);
            Assert.Equal(1, cancelled.Storno);
            Assert.Equal(1, OnServer(db => db.Table<Quotation>().Single(x => x.ClientID == cancelled.ClientID).Storno));
            // The cancelled quotation's row now shows only the Ispis action.
            Assert.Contains("2/1/1 | 1,20 € |   | Ispis", _driver.Show());
            // Quotations print as PDF, so printing one adds one .pdf file.
            var printed = Directory.GetFiles(PrintService.Folder, "*.pdf").Length;
            _driver.Tap("Ispis#2");
            Assert.Equal(printed + 1, Directory.GetFiles(PrintService.Folder, "*.pdf").Length);

            // Račun on quotation 1 loads its lines into the cart under the "Račun iz ponude"
            // label. The second tap issues the invoice, and the quotation records that invoice's
            // ClientID in InvoiceClientID.
            _driver.Tap("Račun");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20", Cart);
            _driver.Tap("Račun");
            var invoice = Local.Table<Invoice>().Single();
            Assert.Equal(invoice.ClientID, Local.Table<Quotation>().Single(x => x.QuotationNumber == 1).InvoiceClientID);
        }

        [Fact]
        public void An_unsent_invoice_and_a_local_quotation_reprint_in_Croatian_time()
        {
            Issue("Čaj");
            Local.Execute("UPDATE Invoices SET IsSentToServer = 0");
            QuotationMode();
            Issue("Kava", "Ponuda");
            Open("Računi");
            _driver.Tap("Ispis");
            // The expected times go through ToCroatianTime and the same format string as the
            // prints, so a local invoice and a local quotation both have to print their InsertTime
            // in that zone. The quotation's text is read from the first page of the last PDF by
            // name.
            Assert.Contains(Local.Table<Invoice>().Single().InsertTime.ToCroatianTime().ToString("dd.MM.yyyy. HH:mm"), LastPrint());
            _driver.Tap("Lokalne ponude");
            _driver.Tap("Ispis");
            var time = Local.Table<Quotation>().Single().InsertTime.ToCroatianTime().ToString("dd.MM.yyyy. HH:mm");
            Assert.Contains("Vrijeme ponude: " + time, PdfTests.ReadPages(File.ReadAllBytes(Directory.GetFiles(PrintService.Folder, "*.pdf").OrderBy(x => x).Last()))[0]);
        }

        [Fact]
        public void A_quotation_cancelled_elsewhere_stays_cancelled_on_the_server_when_an_invoice_made_from_it_uploads_it()
        {
            QuotationMode();
            Issue("Kava", "Ponuda");
            // The quotation is cancelled on the server only, so the terminal still offers Račun
            // for it. Making the invoice must upload the invoice link without turning Storno back
            // to 0.
            OnServer(db => db.Execute("UPDATE Quotations SET Storno = 1, StornoTime = ?", DateTimeOffset.Now));
            Open("Lokalne ponude");
            _driver.Tap("Račun");
            _driver.Tap("Račun");
            var quotation = OnServer(db => db.Table<Quotation>().Single());
            Assert.Equal((1, Local.Table<Invoice>().Single().ClientID), (quotation.Storno, quotation.InvoiceClientID));
        }

        [Fact]
        public void The_server_quotations_are_listed_cancelled_on_the_server_and_turned_into_an_invoice()
        {
            QuotationMode();
            Issue("Kava", "Ponuda");
            Issue("Čaj", "Ponuda");
            // Deleting quotation 1 locally leaves it only on the server, so the server list
            // "Ponude" still counts two.
            Local.Execute("DELETE FROM Quotations WHERE QuotationNumber = 1");
            Open("Ponude");
            Assert.Contains("Label \"Ukupno: 2\"", _driver.Show());
            _driver.Tap("Storno");
            _driver.Answer("Da");
            // Cancelling from the server list sets Storno both on the ServerQuotation and on the
            // local copy of quotation 2.
            Assert.Equal((1, 1), (OnServer(db => db.Table<ServerQuotation>().Single(x => x.QuotationNumber == 2).Storno), Local.Table<Quotation>().Single().Storno));
            _driver.Tap("Ispis");
            Assert.Contains("Ponuda je stornirana", PdfTests.ReadPages(File.ReadAllBytes(Directory.GetFiles(PrintService.Folder, "*.pdf").OrderBy(x => x).Last()))[0]);

            // Making an invoice from quotation 1, which now exists only on the server, loads its
            // lines and issues invoice 1. When the list is reopened, that quotation's row offers
            // only Ispis.
            _driver.Tap("Račun");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20", Cart);
            _driver.Tap("Račun");
            Assert.Equal("1/1/1", Local.Table<Invoice>().Single().InvoiceNumberFormated);
            Open("Ponude");
            Assert.Contains("1/1/1 | 1,20 € |   | Ispis", _driver.Show());
        }

        /// <summary>
        /// Invoices on the server at the given times in the session's location.
        /// </summary>
        private void OnServerAt(params DateTimeOffset[] times)
        {
            // The invoices are written straight into the server table. The last session with a
            // terminal supplies the company, location and terminal, numbers follow the array order
            // from 1, and each total is 1.
            OnServer(db =>
            {
                var session = db.Table<Session>().ToList().Last(x => x.TerminalID > 0);
                for (var i = 0; i < times.Length; i++)
                    db.Insert(new Invoice { ClientID = Guid.NewGuid().ToString(), CompanyID = session.CompanyID, LocationID = session.LocationID, TerminalID = session.TerminalID, InvoiceNumber = i + 1, InvoiceNumberFormated = $"{i + 1}/1/1", InsertTime = times[i], TotalAmount = 1 });
                return true;
            });
        }

        /// <summary>
        /// Counts the list rows in the driver's screen text: lines that start with - " and contain
        /// the /1/1 numbering. For example, a line - "3/1/1 | 1,00 €" counts and a header line does
        /// not.
        /// </summary>
        private static int Rows(string screen) => screen.Split('\n').Count(x => x.TrimStart().StartsWith("- \"") && x.Contains("/1/1"));

        [Fact]
        public void The_invoices_come_a_page_of_fifty_at_a_time_up_to_the_last_and_are_found_by_their_tag()
        {
            // 52 invoices, one minute apart, with number 1 the newest. The header counts all 52,
            // but only the newest 50 are loaded, so 51 and 52 are not shown yet.
            OnServerAt(Enumerable.Range(0, 52).Select(i => DateTimeOffset.Now.AddMinutes(-i)).ToArray());
            Open("Računi");
            var screen = _driver.Show();
            Assert.Contains("Ukupno računa: 52", screen);
            Assert.Equal(50, Rows(screen));
            Assert.Contains("1/1/1 | 1,00 €", screen);
            Assert.DoesNotContain("51/1/1", screen);

            // The first threshold event loads the last two rows. A second one adds nothing because
            // all 52 are already loaded.
            _driver.OnUi(() => ListEnd(Application.Current.MainPage));
            Assert.Equal(52, Rows(_driver.Show()));
            _driver.OnUi(() => ListEnd(Application.Current.MainPage));
            Assert.Equal(52, Rows(_driver.Show()));

            // Invoice 51 gets the tag "Terasa" on the server. Searching for "terasa" in lower case
            // finds it, and its row shows the tag.
            OnServer(db =>
            {
                var tagged = db.Table<Invoice>().Single(x => x.InvoiceNumber == 51);
                db.Insert(new Tag { ID = 99, CompanyID = tagged.CompanyID, Name = "Terasa" });
                return db.Insert(new InvoiceTag { InvoiceID = tagged.ID, ClientInvoiceID = tagged.ClientID, TagID = 99 });
            });
            _driver.Type("sbSearch", "terasa");
            _driver.Tap("52/1/1");
            screen = _driver.Show();
            Assert.Equal(1, Rows(screen));
            Assert.Contains("51/1/1 | 1,00 € |      | Ispis | Storno | Terasa", screen);
        }

        /// <summary>
        /// The list's renderer reaching the end of the rows loaded.
        /// </summary>
        private static bool ListEnd(Element element)
        {
            (element as CollectionView)?.SendRemainingItemsThresholdReached();
            // Walks the element tree depth first and fires the threshold on every CollectionView
            // it meets. Every call returns true, because All over no children is true, so the walk
            // never stops early.
            return ((IElementController)element).LogicalChildren.All(ListEnd);
        }

        [Fact]
        public void The_period_takes_whole_days_and_an_empty_one_shows_the_reports_message()
        {
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // The first of this month at the Zagreb offset. Invoice 1 lands 30 minutes before it,
            // in last month, and invoice 2 lands 10 minutes after it, so the opening period shows
            // only invoice 2.
            var firstOfMonth = new DateTimeOffset(first, TimeZoneInfo.FindSystemTimeZoneById("Europe/Zagreb").GetUtcOffset(first));
            OnServerAt(firstOfMonth.AddMinutes(-30), firstOfMonth.AddMinutes(10));
            Open("Računi");
            var screen = _driver.Show();
            Assert.Equal(1, Rows(screen));
            Assert.Contains("2/1/1", screen);

            // Clearing the first Datum field and choosing Prošli mjesec switches to last month,
            // which holds only invoice 1.
            _driver.Type("Datum", "");
            _driver.Tap("Prošli mjesec");
            _driver.Key("End");
            screen = _driver.Show();
            Assert.Equal(1, Rows(screen));
            Assert.Contains("1/1/1", screen);

            // January 2013 holds no invoices, so the list has no rows and shows the empty-period
            // message instead.
            _driver.Type("Datum#2", "");
            _driver.Type("startDate", "01.01.2013.");
            _driver.Type("endDate", "31.01.2013.");
            _driver.Key("End");
            screen = _driver.Show();
            Assert.Equal(0, Rows(screen));
            Assert.Contains("Label \"Nema računa u odabranom razdoblju\"", screen);
        }
    }
}
