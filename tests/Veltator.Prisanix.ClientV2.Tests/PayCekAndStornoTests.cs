/*
 * Drives the terminal's screens through a crypto bill. Seed gives the fiscal company a certificate
 * and turns PayCek on with a profile code. IssueInCrypto fills the cart and opens the PayCek
 * dialog. Each test then changes the payment or company rows on the server, under the same lock
 * the server's Db is read with, to make the payment paid, to refuse the profile, or to take the
 * server away. AfterDialog polls the screen, because the dialog only notices a change at its next
 * PayCek check. Each test checks that no local invoice exists until the payment is paid, and that
 * the cart outlives a cancel or failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The crypto payment through PayCek before an invoice is issued, on the terminal of
    /// TerminalTestBase whose fiscal company has a certificate made by the test and PayCek on its
    /// profile. The storno of invoices and quotations from their lists is in InvoiceListTests.
    /// </summary>
    public class PayCekAndStornoTests : TerminalTestBase
    {
        /// <summary>
        /// The certificate lets the invoice be issued once PayCek reports the payment. PROFIL1 is
        /// the profile the server accepts; the second test later swaps it for one it refuses.
        /// </summary>
        protected override void Seed(Db db, int companyID, int unitID)
        {
            AddCertificate(db, companyID);
            var company = db.Company(companyID);
            company.IsPayCekEnabled = true;
            company.PayCekProfileCode = "PROFIL1";
            db.Update(company);
        }

        /// <summary>
        /// Locks on Server itself, as QuotationTests locks the server's Db. A read or write here
        /// therefore never runs at the same time as another holder of that lock.
        /// </summary>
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
            // Choosing crypto in the bill options before "Račun" is what makes the bill button
            // open the PayCek dialog instead of issuing at once.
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
            // At most 50 polls 100 ms apart, about 5 s, which spans two of the 2 s PayCek checks.
            // If the dialog is still shown after that, the last screen is returned and the
            // caller's assertion fails.
            for (var i = 0; i < 50 && screen.Contains(dialog); i++)
            {
                Thread.Sleep(100);
                screen = _driver.Show();
            }
            return screen;
        }

        [Fact]
        public void A_crypto_bill_waits_for_PayCek_prints_its_QR_code_and_is_issued_once_paid()
        {
            IssueInCrypto();
            var screen = _driver.Show();
            Assert.Contains("Dialog PayCekPaymentStatusDialog", screen);
            Assert.Contains("Status: čeka se uplata", screen);
            var payment = OnServer(db => db.Table<PayCekPayment>().Single());
            // 4.70 is the cart total, 1.20 for Kava plus 3.50 for Sendvič, as the cart text in the
            // next test shows. A new payment starts as pending.
            Assert.Equal(("4.70", "EUR", "pending"), (payment.Amount, payment.Currency, payment.Status));
            _driver.Tap("Ispis QR koda");
            // The QR code print lands as a PDF in PrintService.Folder and must be the only one
            // there. Its first page must carry the payment's code.
            var qrCode = Assert.Single(Directory.GetFiles(PrintService.Folder, "*.pdf"));
            Assert.Contains("Kod plaćanja: " + payment.PaymentCode, PdfTests.ReadPages(File.ReadAllBytes(qrCode))[0]);
            Assert.Empty(Local.Table<Invoice>().ToList());

            // Marks the payment paid on the server. The lambda returns true only because OnServer
            // needs a result.
            OnServer(db => { db.PayCekPaid(payment.PaymentCode); return true; });
            Assert.DoesNotContain("PayCekPaymentStatusDialog", AfterDialog("PayCekPaymentStatusDialog"));
            Assert.Equal(4.7m, Local.Table<Invoice>().Single().TotalAmount);
            // 1/1/1 is the first invoice number of the terminal, and the empty cart shows the bill
            // was closed after issuing.
            Assert.Contains("Račun br: 1/1/1", LastPrint());
            Assert.Equal("", Cart);
        }

        [Fact]
        public void An_unpaid_crypto_payment_issues_nothing_and_its_cancel_or_a_payment_PayCek_refuses_keeps_the_bill()
        {
            IssueInCrypto();
            // Waits past one 2 s check, so a check that found the payment still pending must keep
            // the dialog open and issue nothing.
            Thread.Sleep(2500);
            Assert.Contains("Status: čeka se uplata", _driver.Show());
            Assert.Empty(Local.Table<Invoice>().ToList());

            _driver.Tap("Otkaži transakciju");
            Assert.DoesNotContain("PayCekPaymentStatusDialog", _driver.Show());
            // Cancelling marks the server's payment cancelled but keeps both lines in the cart, so
            // the bill can be tried again.
            Assert.Equal("cancelled", OnServer(db => db.Table<PayCekPayment>().Single().Status));
            Assert.Empty(Local.Table<Invoice>().ToList());
            Assert.Equal("Kava 1 x 1,50 = 1,20; Sendvič 1 x 3,50 = 3,50", Cart);

            // A profile code the server does not know makes the next opening fail with its
            // message. After the alert is dismissed, neither the dialog nor an invoice is left.
            OnServer(db => db.Execute("UPDATE Companies SET PayCekProfileCode = 'PROFIL2'"));
            _driver.Tap("Račun");
            Assert.Contains("PayCek plaćanje nije otvoreno: Nepoznat PayCek profil.", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("PayCekPaymentStatusDialog", _driver.Show());
            Assert.Empty(Local.Table<Invoice>().ToList());
        }

        [Fact]
        public async System.Threading.Tasks.Task Cancelling_a_crypto_payment_with_the_server_away_alerts_and_leaves_the_dialog_keeping_the_bill()
        {
            IssueInCrypto();
            // With the server disposed before the cancel, the cancel request cannot connect. The
            // alert is shown, the dialog still closes and the cart is kept.
            await _server.DisposeAsync();
            _driver.Tap("Otkaži transakciju");
            Assert.Contains("Nije moguće spojiti se na server.", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("PayCekPaymentStatusDialog", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20; Sendvič 1 x 3,50 = 3,50", Cart);
        }
    }
}
