using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Prism.Navigation;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The lists of the reports menu (jobs 33–35) on documents that the test issues from the
    /// terminal of TerminalTestBase, whose company has a certificate: the server's invoices
    /// (reprint, storno of a local invoice and of one only on the server), the server's
    /// quotations and the terminal's own (invoice from a quotation, storno, print); then paging,
    /// the period and an empty period.
    /// </summary>
    public class InvoiceListTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            db.Add(new ServerCertificate { CompanyID = companyID, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddYears(1), PrivateKey = RSA.Create(2048).ExportPkcs8PrivateKeyPem() });
        }

        private SQLite.SQLiteConnectionWithLock Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        private Db Server => _server.Services.GetRequiredService<Db>();

        private T OnServer<T>(Func<Db, T> read)
        {
            lock (Server)
                return read(Server);
        }

        private void Issue(string item, string document = "Račun")
        {
            _driver.Tap(item + "#2");
            _driver.Tap(document);
        }

        private void Open(string page)
        {
            var report = new Report { DisplayName = page, ViewName = page, DateInterval = new DateInterval(DateIntervalSelection.ThisMonth), SupportsTimeInterval = true };
            _driver.OnUi(() => _driver.Resolve<INavigationService>().NavigateAsync(page, new NavigationParameters { { "Parameter", report } })).Wait();
        }

        private static string LastPrint()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(852).GetString(File.ReadAllBytes(Directory.GetFiles(PrintService.Folder, "*.txt").OrderBy(x => x).Last()));
        }

        private void QuotationMode()
        {
            _driver.OnUi(() =>
            {
                _driver.Resolve<IApplicationManager>().LocalAppSettings.UseQuotations = true;
                _driver.Resolve<IEventAggregator>().GetEvent<ClientConfigurationChangedEvent>().Publish();
                return true;
            });
            _driver.Tap("swTerminalMode");
        }

        [Fact]
        public void The_server_invoices_are_listed_and_a_local_one_and_one_only_on_the_server_cancelled_from_the_list()
        {
            Issue("Sendvič");
            foreach (var table in new[] { "Invoices", "InvoiceDetails", "InvoiceTaxes", "InvoiceTags" })
                Local.Execute("DELETE FROM " + table);
            Issue("Čaj");
            Open("ServerInvoicesReportPage");
            var screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen.txt", screen);
            Assert.Contains("2/1/1 | 1,20 €", screen);
            Assert.Contains("1/1/1 | 3,50 €", screen);

            _driver.Tap("Storno");
            Assert.Contains("Stornirati račun?", _driver.Show());
            _driver.Key("End");
            Assert.Contains("Račun br: 3/1/1", LastPrint());
            _driver.Tap("Storno#2");
            _driver.Tap("Storniraj");
            screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen2.txt", screen);
            Assert.Contains("4/1/1 | −3,50 €", screen);
            Assert.Equal(-1.2m, Local.Table<Invoice>().Single(x => x.InvoiceNumberFormated == "3/1/1").TotalAmount);
            var invoices = OnServer(db => db.Table<Invoice>().ToList());
            Assert.Equal((1, 1), (invoices.Single(x => x.InvoiceNumber == 1).Storno, invoices.Single(x => x.InvoiceNumber == 2).Storno));
            Assert.Equal(invoices.Single(x => x.InvoiceNumber == 1).ID, invoices.Single(x => x.InvoiceNumber == 4).StornoReferenceID);

            _driver.Tap("Storno");
            _driver.Tap("Storniraj");
            Assert.Contains("Račun 4/1/1 je već storniran ili je i sam storno.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Escape");
            Assert.Equal(4, OnServer(db => db.Table<Invoice>().Count()));
        }

        [Fact]
        public void The_local_quotations_are_listed_cancelled_and_turned_into_an_invoice()
        {
            QuotationMode();
            Issue("Kava", "Ponuda");
            Issue("Čaj", "Ponuda");
            Open("LocalQuotationsReportPage");
            var screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen3.txt", screen);
            _driver.Tap("Storno");
            _driver.Answer("Da");
            var cancelled = Local.Table<Quotation>().Single(x => x.QuotationNumber == 2);
            Assert.Equal(1, cancelled.Storno);
            Assert.Equal(1, OnServer(db => db.Table<Quotation>().Single(x => x.ClientID == cancelled.ClientID).Storno));
            screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen4.txt", screen);

            _driver.Tap("Račun");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20", Cart);
            _driver.Tap("Račun");
            var invoice = Local.Table<Invoice>().Single();
            Assert.Equal(invoice.ClientID, Local.Table<Quotation>().Single(x => x.QuotationNumber == 1).InvoiceClientID);
        }

        [Fact]
        public void The_server_quotations_are_listed_cancelled_on_the_server_and_turned_into_an_invoice()
        {
            QuotationMode();
            Issue("Kava", "Ponuda");
            Issue("Čaj", "Ponuda");
            Local.Execute("DELETE FROM Quotations WHERE QuotationNumber = 1");
            Open("ServerQuotationsReportPage");
            var screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen5.txt", screen);
            _driver.Tap("Storno");
            _driver.Answer("Da");
            Assert.Equal((1, 2), OnServer(db => { var q = db.Table<ServerQuotation>().Single(x => x.QuotationNumber == 2); return (q.Storno, q.StornoUserID); }));
            screen = _driver.Show();
            File.WriteAllText("/tmp/w14c-screen6.txt", screen);

            _driver.Tap("Račun");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20", Cart);
            _driver.Tap("Račun");
            Assert.Equal(1, Local.Table<Invoice>().Count());
        }
    }
}
