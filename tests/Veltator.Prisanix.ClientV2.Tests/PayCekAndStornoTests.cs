using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Prism.Services.Dialogs;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Quotations;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The crypto payment through PayCek before an invoice is issued (job 22) and the storno of
    /// invoices (job 23) and quotations (job 26), on the terminal of TerminalTestBase whose fiscal
    /// company has a certificate made by the test and PayCek on its profile. The lists of server
    /// invoices and quotations (issue 14) are not here: the tests open InvoiceStornoDialog through
    /// the app's dialog service and cancel quotations through IQuotationService and IPosClient,
    /// as those lists do.
    /// </summary>
    public class PayCekAndStornoTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            db.Add(new ServerCertificate { CompanyID = companyID, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddYears(1), PrivateKey = RSA.Create(2048).ExportPkcs8PrivateKeyPem() });
            var company = db.Company(companyID);
            company.IsPayCekEnabled = true;
            company.PayCekProfileCode = "PROFIL1";
            db.Update(company);
        }

        private SQLite.SQLiteConnectionWithLock Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        private Db Server => _server.Services.GetRequiredService<Db>();

        private T OnServer<T>(Func<Db, T> read)
        {
            lock (Server)
                return read(Server);
        }

        /// <summary>
        /// Kava and Sendvič paid in crypto: "Račun" opens the PayCek dialog.
        /// </summary>
        private void IssueInCrypto()
        {
            _driver.Tap("Kava#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije računa");
            _driver.Tap("cryptoPayment");
            _driver.Tap("Prihvati");
            _driver.Tap("Račun");
        }

        /// <summary>
        /// The screen once the dialog has closed (PayCek is asked every 2 s).
        /// </summary>
        private string AfterDialog(string dialog)
        {
            var screen = _driver.Show();
            for (var i = 0; i < 50 && screen.Contains(dialog); i++)
            {
                Thread.Sleep(100);
                screen = _driver.Show();
            }
            return screen;
        }

        /// <summary>
        /// InvoiceStornoDialog with the invoice, as a list row opens it; the task ends with the
        /// dialog's result.
        /// </summary>
        private Task<Invoice> OpenStornoDialog(Invoice invoice) => _driver.OnUi(() => _driver.Resolve<IDialogService>().ShowDialogAsync<InvoiceStornoDialog, Invoice>(Terminal, invoice, true, 450));

        internal static string LastPrint()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(852).GetString(File.ReadAllBytes(Directory.GetFiles(PrintService.Folder, "*.txt").OrderBy(x => x).Last()));
        }

        [Fact]
        public void A_crypto_bill_waits_for_PayCek_prints_its_QR_code_and_is_issued_once_paid()
        {
            IssueInCrypto();
            var screen = _driver.Show();
            Assert.Contains("Dialog PayCekPaymentStatusDialog", screen);
            Assert.Contains("Status: čeka se uplata", screen);
            var payment = OnServer(db => db.Table<PayCekPayment>().Single());
            Assert.Equal(("4.70", "EUR", "pending"), (payment.Amount, payment.Currency, payment.Status));
            _driver.Tap("Ispis QR koda");
            var qrCode = Assert.Single(Directory.GetFiles(PrintService.Folder, "*.pdf"));
            Assert.Contains("Kod plaćanja: " + payment.PaymentCode, PdfTests.ReadPages(File.ReadAllBytes(qrCode))[0]);
            Assert.Empty(Local.Table<Invoice>().ToList());

            OnServer(db => { db.PayCekPaid(payment.PaymentCode); return true; });
            Assert.DoesNotContain("PayCekPaymentStatusDialog", AfterDialog("PayCekPaymentStatusDialog"));
            Assert.Equal(4.7m, Local.Table<Invoice>().Single().TotalAmount);
            Assert.Contains("Račun br: 1/1/1", LastPrint());
            Assert.Equal("", Cart);
        }

        [Fact]
        public void An_unpaid_crypto_payment_issues_nothing_and_its_cancel_or_a_payment_PayCek_refuses_keeps_the_bill()
        {
            IssueInCrypto();
            Thread.Sleep(2500);
            Assert.Contains("Status: čeka se uplata", _driver.Show());
            Assert.Empty(Local.Table<Invoice>().ToList());

            _driver.Tap("Otkaži transakciju");
            Assert.DoesNotContain("PayCekPaymentStatusDialog", _driver.Show());
            Assert.Equal("cancelled", OnServer(db => db.Table<PayCekPayment>().Single().Status));
            Assert.Empty(Local.Table<Invoice>().ToList());
            Assert.Equal("Kava 1 x 1,50 = 1,20; Sendvič 1 x 3,50 = 3,50", Cart);

            OnServer(db => db.Execute("UPDATE Companies SET PayCekProfileCode = 'PROFIL2'"));
            _driver.Tap("Račun");
            Assert.Contains("PayCek plaćanje nije otvoreno: Nepoznat PayCek profil.", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("PayCekPaymentStatusDialog", _driver.Show());
            Assert.Empty(Local.Table<Invoice>().ToList());
        }

        [Fact]
        public void A_local_invoice_is_cancelled_through_the_storno_dialog_its_storno_printed_and_both_uploaded()
        {
            _driver.Tap("Sendvič#2");
            _driver.Tap("Račun");
            var original = Local.Table<Invoice>().Single();

            var result = OpenStornoDialog(original);
            var screen = _driver.Show();
            Assert.Contains("Stornirati račun?", screen);
            Assert.Contains("Label \"1/1/1\"", screen);
            Assert.Contains("Label \"3,50 €\"", screen);
            _driver.Key("End");

            var storno = result.Result;
            Assert.Equal((-3.5m, original.ClientID, "2/1/1"), (storno.TotalAmount, storno.StornoReferenceClientID, storno.InvoiceNumberFormated));
            Assert.Equal(1, Local.Table<Invoice>().Single(x => x.ClientID == original.ClientID).Storno);
            Assert.Contains("Račun br: 2/1/1", LastPrint());
            var uploaded = OnServer(db => db.Table<Invoice>().ToList());
            Assert.Equal(1, uploaded.Single(x => x.ClientID == original.ClientID).Storno);
            Assert.Equal(uploaded.Single(x => x.ClientID == original.ClientID).ID, uploaded.Single(x => x.ClientID == storno.ClientID).StornoReferenceID);
        }

        [Fact]
        public void An_invoice_only_on_the_server_is_cancelled_from_the_server_copy_and_a_cancelled_one_is_refused()
        {
            _driver.Tap("Sendvič#2");
            _driver.Tap("Račun");
            var issued = Local.Table<Invoice>().Single();
            foreach (var table in new[] { "Invoices", "InvoiceDetails", "InvoiceTaxes", "InvoiceTags" })
                Local.Execute("DELETE FROM " + table);
            var row = OnServer(db => db.Table<Invoice>().Single());
            var listed = new Invoice { ID = row.ID, ClientID = row.ClientID, InvoiceNumberFormated = row.InvoiceNumberFormated, InsertTime = row.InsertTime, TotalAmount = row.TotalAmount };

            var result = OpenStornoDialog(listed);
            _driver.Tap("Storniraj");
            var storno = result.Result;
            Assert.Equal((-3.5m, issued.ClientID, "2/1/1"), (storno.TotalAmount, storno.StornoReferenceClientID, storno.InvoiceNumberFormated));
            Assert.Equal(-1m, Local.Table<InvoiceDetail>().Single(x => x.ClientInvoiceID == storno.ClientID).Quantity);
            Assert.Equal((1, row.ID), OnServer(db => (db.Find<Invoice>(row.ID).Storno, db.Table<Invoice>().Single(x => x.ClientID == storno.ClientID).StornoReferenceID)));

            result = OpenStornoDialog(listed);
            _driver.Tap("Storniraj");
            Assert.Contains("Račun 1/1/1 je već storniran ili je i sam storno.", _driver.Show());
            _driver.Answer("U redu");
            _driver.Key("Escape");
            Assert.Null(result.Result);
            Assert.Equal(2, OnServer(db => db.Table<Invoice>().Count()));
        }

        [Fact]
        public void A_local_quotation_and_one_only_on_the_server_are_cancelled_and_the_server_refuses_a_second_storno()
        {
            _driver.OnUi(() =>
            {
                _driver.Resolve<IApplicationManager>().LocalAppSettings.UseQuotations = true;
                _driver.Resolve<IEventAggregator>().GetEvent<ClientConfigurationChangedEvent>().Publish();
                return true;
            });
            _driver.Tap("swTerminalMode");
            _driver.Tap("Kava#2");
            _driver.Tap("Ponuda");
            _driver.Tap("Čaj#2");
            _driver.Tap("Ponuda");
            var quotations = Local.Table<Quotation>().OrderBy(x => x.QuotationNumber).ToList();
            Assert.Equal(2, quotations.Count);

            _driver.OnUi(() => _driver.Resolve<IQuotationService>().StornoAsync(quotations[0].ClientID)).Wait();
            Assert.Equal(1, Local.Table<Quotation>().Single(x => x.ClientID == quotations[0].ClientID).Storno);
            Assert.Equal(1, OnServer(db => db.Table<Quotation>().Single(x => x.ClientID == quotations[0].ClientID).Storno));

            var onServer = OnServer(db => db.Table<Quotation>().Single(x => x.ClientID == quotations[1].ClientID));
            var posClient = _driver.Resolve<IPosClient>();
            var userID = _driver.Resolve<ISettings>().User.ID;
            _driver.OnUi(() => posClient.StornoQuotationAsync(onServer.ID, userID)).Wait();
            var cancelled = OnServer(db => db.Find<ServerQuotation>(onServer.ID));
            Assert.Equal((1, userID), (cancelled.Storno, cancelled.StornoUserID));
            var info = _driver.OnUi(() => posClient.GetQuotationInfoDataAsync(onServer.ID)).Result;
            Assert.Equal((1, "Tvrtka d.o.o.", "Čaj"), (info.Storno, info.CompanyName, info.Details.Single().ItemName));

            var refused = Assert.Throws<AggregateException>(() => _driver.OnUi(() => posClient.StornoQuotationAsync(onServer.ID, userID)).Wait());
            Assert.Equal(409, Assert.IsType<ApiException>(refused.InnerException).StatusCode);
        }
    }
}
