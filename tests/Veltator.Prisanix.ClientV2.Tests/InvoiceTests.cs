/*
 * Issues invoices through the UI driver of a running terminal and checks the results: the local
 * database, the server's database and the files in the print folder. Seed gives the fiscal company
 * a certificate made from the test's own RSA key. Because of that, Zki can recompute the
 * protection code that the client should have produced and compare it. The server's database is
 * read under a lock on it, since the running server uses the same object. The tests cover cash and
 * card invoices, a table bill, a special offer, an offline invoice and a PDF preview with a
 * storno.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Issuing invoices from the terminal of TerminalTestBase, whose fiscal
    /// company has a certificate made by the test; the receipts land in prints/.
    /// </summary>
    public class InvoiceTests : TerminalTestBase
    {
        /// <summary>
        /// A new 2048-bit key for each test instance. Seed and Zki must use this same key.
        /// </summary>
        private readonly RSA _key = RSA.Create(2048);

        protected override void Seed(Db db, int companyID, int unitID)
        {
            // The certificate is valid from a day before the test to a year after it, so it is in
            // force when an invoice is issued.
            db.Add(new ServerCertificate { CompanyID = companyID, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddYears(1), PrivateKey = _key.ExportPkcs8PrivateKeyPem() });
        }

        /// <summary>
        /// Croatian fiscalization's ZKI, made here from the test's key.
        /// </summary>
        private string Zki(Invoice invoice)
        {
            // Formats the total with the invariant culture so it always has a decimal point,
            // whatever the current culture is. The time is turned into Croatian local time first.
            var text = $"69696969694{invoice.InsertTime.ToCroatianTime():dd.MM.yyyy HH:mm:ss}{invoice.InvoiceNumber}11{invoice.TotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)}";
            // Signs the UTF-8 text with RSA using SHA-1 and PKCS#1 v1.5 padding. It then takes the
            // MD5 of the signature as lowercase hex.
            return Convert.ToHexString(MD5.HashData(_key.SignData(Encoding.UTF8.GetBytes(text), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))).ToLower();
        }

        [Fact]
        public void A_cash_and_an_R1_card_invoice_with_a_buyer_are_issued_fiscalized_uploaded_and_printed_and_the_terminal_is_cleared()
        {
            _driver.Tap("Kava#2");
            _driver.Tap("Kava#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Račun");
            // After the invoice is issued, the cart is cleared.
            Assert.Equal("", Cart);

            var cash = Local.Table<Invoice>().Single();
            // Two coffees and a sandwich give a total of 5,90. The two coffee taps merge into one
            // detail line, so there are two details, not three.
            Assert.Equal(("1/1/1", 5.9m, PaymentMethod.Cash, true), (cash.InvoiceNumberFormated, cash.TotalAmount, cash.PaymentMethodID, cash.IsSentToServer));
            Assert.Equal(Zki(cash), cash.ProtectionCode);
            Assert.Equal(2, Local.Table<InvoiceDetail>().Count(x => x.ClientInvoiceID == cash.ClientID));
            // With one tax rate there is one tax row: 4,72 × 1,25 = 5,90.
            Assert.Equal((4.72m, 1.18m), Local.Table<InvoiceTax>().ToList().Select(x => (x.BaseAmount, x.TaxAmount)).Single());
            lock (Server)
                Assert.Equal(cash.JIR, Server.Table<Invoice>().Single().JIR);
            var receipt = Assert.Single(Prints());
            Assert.Contains("Račun br: 1/1/1", receipt);
            Assert.Contains($"JIR: {cash.JIR}", receipt);
            Assert.Contains($"ZKI: {cash.ProtectionCode}", receipt);
            // The QR amount is the total in cents, so 5,90 becomes 590.
            Assert.Contains($"https://porezna.gov.hr/rn?zki={cash.ProtectionCode}&datv={cash.InsertTime.ToCroatianTime():yyyyMMdd_HHmm}&izn=590", receipt);

            _driver.Tap("Čaj#2");
            // The invoice options set type R1, a buyer, payment by card and the card brand before
            // the invoice is issued.
            _driver.Tap("Opcije računa");
            _driver.Type("invoiceType", "R1");
            _driver.Type("Naziv kupca", "Kupac d.o.o.");
            _driver.Type("OIB", "69435151530");
            _driver.Type("paymentMethod", "Kartica");
            _driver.Type("creditCard", "Visa");
            _driver.Tap("Prihvati");
            _driver.Tap("Račun");

            var card = Local.Table<Invoice>().Single(x => x.InvoiceNumber == 2);
            // The stored InvoiceType is "Proforma", while the receipt below is headed as an R1
            // invoice.
            Assert.Equal(("Proforma", "Kupac d.o.o.", "69435151530", PaymentMethod.Card), (card.InvoiceType, card.CustomerName, card.CustomerOIB, card.PaymentMethodID));
            receipt = Prints().Last();
            Assert.Contains("R1 račun br: 2/1/1", receipt);
            Assert.Contains("OIB: 69435151530", receipt);
            Assert.Contains("Način plaćanja: Kartica (Visa)", receipt);
            Assert.Contains($"JIR: {card.JIR}", receipt);
        }

        [Fact]
        public void A_table_whose_bill_was_issued_stays_empty()
        {
            // Turns on tables in the settings, then adds a coffee to table 2 and issues the bill
            // there.
            _driver.Tap("Postavke");
            _driver.Tap("useTables");
            _driver.Key("End");
            _driver.Tap("Kava#2");
            _driver.Key("Digit2");
            _driver.Answer("U redu");
            _driver.Key("Digit2");
            _driver.Tap("Račun");
            _driver.Tap("Stolovi");
            // After the bill is issued, table 2 shows a total of 0,00 in the table list.
            Assert.Contains("Stol 2: 0,00]", _driver.Show());
            _driver.Answer("Odustani od promjena");
            _driver.Key("Digit2");
            Assert.Equal("", Cart);
            // Opening the table again shows an empty cart, and still only one invoice exists.
            Assert.Single(Local.Table<Invoice>().ToList());
        }

        [Fact]
        public void The_special_offer_of_an_invoiced_line_reaches_the_local_database_and_the_server()
        {
            _driver.Tap("Kava#2");
            _driver.Tap("Račun");
            Assert.Equal("", Cart);
            var offerID = Local.Table<SpecialOffer>().Single().ID;
            // The one special offer's ID is carried to the invoice line both locally and on the
            // server.
            Assert.Equal(offerID, Local.Table<InvoiceDetail>().Single().SpecialOfferID);
            lock (Server)
                Assert.Equal(offerID, Server.Table<InvoiceDetail>().Single().SpecialOfferID);
        }

        [Fact]
        public async System.Threading.Tasks.Task An_invoice_issued_offline_keeps_its_number_and_gets_its_JIR_from_the_next_sync()
        {
            // Keeps the server's address so a new server can start on the same URL and the client
            // reaches it without any change.
            var url = _server.Urls.First();
            await _server.DisposeAsync();
            _driver.Tap("Čaj#2");
            _driver.Tap("Račun");

            var invoice = Local.Table<Invoice>().Single();
            // Offline, the invoice still gets its number and its ZKI. It has no JIR and is marked
            // to be sent later.
            Assert.Equal(("1/1/1", null, true, false), (invoice.InvoiceNumberFormated, invoice.JIR, invoice.IsSentLater, invoice.IsSentToServer));
            Assert.Equal(Zki(invoice), invoice.ProtectionCode);
            Assert.Contains("JIR: -", Assert.Single(Prints()));

            // The new server uses the same data folder, so it keeps what the first server had
            // stored.
            _server = PosServer.Program.Start(url, Path.Combine(_folder, "server"));
            Sync();
            invoice = Local.Table<Invoice>().Single();
            Assert.True(invoice.IsSentToServer);
            lock (Server)
            {
                var uploaded = Server.Table<Invoice>().Single();
                // After upload, the server holds the invoice with the same number, the sent-later
                // flag and the JIR that the sync brought back to the client.
                Assert.Equal((1, true, invoice.JIR), (uploaded.InvoiceNumber, uploaded.IsSentLater, uploaded.JIR));
                Assert.NotNull(uploaded.JIR);
            }
        }

        [Fact]
        public void The_preview_of_a_PDF_receipt_prints_shares_saves_and_cancels_it_by_a_printed_storno_and_the_drawer_opens_for_cash()
        {
            // Chooses the integrated PDF printer with a print preview, so issuing shows the
            // preview instead of printing.
            _driver.Tap("Postavke ispisa");
            _driver.Tap("Printer (stranica)");
            _driver.Type("printer", "(integrated) Ispis u PDF u mapu prints");
            _driver.Tap("printPreview");
            _driver.Tap("Spremi");
            _driver.Tap("Kava#2");
            _driver.Tap("Račun");
            var screen = _driver.Show();
            Assert.Contains("Račun 1/1/1", screen);
            Assert.Empty(Prints());

            _driver.Tap("printButton");
            _driver.Tap("shareButton");
            _driver.Tap("saveButton");
            Assert.Contains("je snimljen.", _driver.Show());
            _driver.Answer("OK");
            var files = Directory.GetFiles(PrintService.Folder).OrderBy(x => x).ToArray();
            // Print, share and save each write one PDF. Files are compared in name order.
            Assert.Equal(new[] { ".pdf", ".pdf", ".pdf" }, files.Select(Path.GetExtension));
            Assert.All(files, x => Assert.StartsWith("%PDF", File.ReadAllText(x)));

            _driver.Tap("stornoButton");
            // Confirming the storno issues invoice 2: it has minus one coffee, totals -1,20 and
            // refers to the original, which is marked with Storno 1.
            _driver.Answer("Da");
            var original = Local.Table<Invoice>().Single(x => x.InvoiceNumber == 1);
            var storno = Local.Table<Invoice>().Single(x => x.InvoiceNumber == 2);
            Assert.Equal((1, -1.2m, original.ClientID, -1m), (original.Storno, storno.TotalAmount, storno.StornoReferenceClientID, Local.Table<InvoiceDetail>().Single(x => x.ClientInvoiceID == storno.ClientID).Quantity));
            // The storno's tax row is the original's with the opposite sign: -0,96 base and -0,24
            // tax.
            Assert.Equal((-0.96m, -0.24m), Local.Table<InvoiceTax>().ToList().Where(x => x.ClientInvoiceID == storno.ClientID).Select(x => (x.BaseAmount, x.TaxAmount)).Single());
            lock (Server)
            {
                var serverOriginal = Server.Table<Invoice>().Single(x => x.InvoiceNumber == 1);
                // On the server, the storno refers to the original by the server's own ID, not by
                // the client ID.
                Assert.Equal((1, serverOriginal.ID), (serverOriginal.Storno, Server.Table<Invoice>().Single(x => x.InvoiceNumber == 2).StornoReferenceID));
            }
            files = Directory.GetFiles(PrintService.Folder).OrderBy(x => x).ToArray();
            Assert.Equal(5, files.Length);
            Assert.Equal(".pdf", Path.GetExtension(files[3]));
            // The storno adds a PDF and one more file. As the test name says, that last file is
            // the drawer command for the cash payment.
            Assert.Equal(new byte[] { 27, 112, 0, 60, 240 }, File.ReadAllBytes(files[4]));
            // Once an invoice is cancelled, its preview offers no storno button.
            Assert.DoesNotContain("stornoButton", _driver.Show());
        }
    }
}
