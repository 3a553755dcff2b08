/*
 * Drives quotation mode on the terminal. Seed turns on quotation fiscalization, and
 * AddDeviceCertificate writes a private key valid one day either side of now into the local
 * Certificate table, which issuing needs. The tests issue quotations and check the local rows and
 * the number counter. They then turn a quotation into an invoice, from the preview or from the
 * local quotations report, and check the links between the two locally and on the server.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Quotations on the terminal of TerminalTestBase, with quotations in use and the
    /// preview on: a quotation issued in quotation mode, then an invoice made from it through the
    /// preview's operation. The company fiscalizes its quotations and has no certificate until the
    /// test gives the device one: no quotation is issued without it.
    /// </summary>
    public class QuotationTests : TerminalTestBase
    {
        /// <summary>
        /// With quotations fiscalized, issuing needs a certificate, as the first test's refusal
        /// shows, and the quotation gets a ZKI and a JIR.
        /// </summary>
        protected override void Seed(Db db, int companyID, int unitID)
        {
            var company = db.Company(companyID);
            company.FiscalizeQuotations = 1;
            db.Update(company);
        }

        private void AddDeviceCertificate()
        {
            // The key is disposed once exported; only its PKCS#8 PEM and the validity window are
            // stored.
            using (var key = RSA.Create(2048))
                Local.Insert(new Certificate { ID = 1, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddDays(1), PrivateKey = key.ExportPkcs8PrivateKeyPem() });
        }

        [Fact]
        public void A_quotation_is_issued_printed_and_uploaded_and_its_preview_turns_it_into_an_invoice_linked_both_ways()
        {
            // Turning the preview on in the local printer settings makes issuing show the preview
            // with its print and invoice buttons.
            Local.Execute("UPDATE PrinterSettings SET PrintPreview = 1");
            QuotationMode();
            _driver.Tap("Kava#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije ponude");
            _driver.Type("Naziv kupca", "Kupac d.o.o.");
            _driver.Tap("Prihvati");
            _driver.Tap("Ponuda");
            Assert.Contains("Nema važećeg certifikata", _driver.Show());
            _driver.Answer("U redu");
            // A refused quotation is not stored and takes no number: the counter's NextNumber
            // stays at 1, so the next issue gets 1/1/1.
            Assert.Equal(0, Local.Table<Quotation>().Count());
            Assert.Equal(1, Local.Table<QuotationCounters>().Single().NextNumber);
            AddDeviceCertificate();
            _driver.Tap("Ponuda");

            var quotation = Local.Table<Quotation>().Single();
            Assert.Equal(("1/1/1", 4.7m, "Kupac d.o.o.", true, true), (quotation.QuotationNumberFormatted, quotation.TotalAmount, quotation.CustomerName, quotation.IsSentToServer, quotation.IsFiscal));
            Assert.Matches("^[0-9a-f]{32}$", quotation.ProtectionCode);
            Assert.NotNull(quotation.JIR);
            Assert.Equal(2, Local.Table<QuotationDetail>().Count(x => x.ClientQuotationID == quotation.ClientID));
            Assert.Equal(0.94m, Local.Table<QuotationTax>().Single().TaxAmount);
            Assert.Contains("Ponuda 1/1/1", _driver.Show());
            _driver.Tap("printButton");
            // The print button writes a PDF to PrintService.Folder; "%PDF" is the start of every
            // PDF file.
            Assert.StartsWith("%PDF", File.ReadAllText(Assert.Single(Directory.GetFiles(PrintService.Folder, "*.pdf"))));

            // Making an invoice from the quotation loads its lines back into the cart and labels
            // the bill "Račun iz ponude".
            _driver.Tap("invoiceFromQuotationButton");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            Assert.Equal("Kava 1 x 1,50 = 1,20; Sendvič 1 x 3,50 = 3,50", Cart);
            _driver.Tap("Račun");
            _driver.Tap("closeButton");

            var invoice = Local.Table<Invoice>().Single();
            quotation = Local.Table<Quotation>().Single();
            // The invoice and quotation hold each other's ClientID, and the invoice takes the
            // buyer's name; 1/1/1 is the first invoice number, separate from the quotation's.
            Assert.Equal((quotation.ClientID, invoice.ClientID, "Kupac d.o.o.", "1/1/1"), (invoice.QuotationClientID, quotation.InvoiceClientID, invoice.CustomerName, invoice.InvoiceNumberFormated));
            Assert.False(quotation.CanShowInvoiceButton);
            Assert.DoesNotContain("Račun iz ponude", _driver.Show());
            var db = _server.Services.GetRequiredService<Db>();
            // Locked as OnServer does in PayCekAndStornoTests, so the read does not run at the
            // same time as another holder of the Db's lock.
            lock (db)
                Assert.Equal((invoice.ClientID, quotation.ClientID), (db.Table<Quotation>().Single().InvoiceClientID, db.Table<Invoice>().Single().QuotationClientID));
        }

        [Fact]
        public void A_quotation_s_buyer_and_discount_go_onto_it_and_its_total_only()
        {
            AddDeviceCertificate();
            QuotationMode();
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije ponude");
            _driver.Type("Naziv kupca", "Hotel Lipa d.o.o.");
            _driver.Type("discountPercent", "10");
            _driver.Tap("Prihvati");
            // 10% off 3.50 gives 3.50 - 0.35 = 3.15.
            Assert.Contains("Label \"3,15 €\"", _driver.Show());
            _driver.Tap("Ponuda");
            _driver.Tap("Sendvič#2");
            // The next quotation shows 3.50 again, so the discount and buyer are cleared once a
            // quotation is issued.
            Assert.Contains("Label \"3,50 €\"", _driver.Show());
            _driver.Tap("Ponuda");
            var quotations = Local.Table<Quotation>().OrderBy(x => x.QuotationNumber).ToList();
            // Ordered by quotation number, so the discounted one with its buyer comes first and
            // the second has no buyer.
            Assert.Equal(new[] { (3.15m, "Hotel Lipa d.o.o."), (3.5m, null) }, quotations.Select(x => (x.TotalAmount, x.CustomerName)));
        }

        [Fact]
        public void An_invoice_from_a_quotation_is_marked_once_its_lines_no_longer_match_the_quotation_s()
        {
            AddDeviceCertificate();
            QuotationMode();
            _driver.Tap("Sendvič#2");
            _driver.Tap("Ponuda");
            _driver.Tap("Izvještaji");
            _driver.Tap("Lokalne ponude");
            // "Račun" on the local quotations report starts an invoice from the quotation, as the
            // preview's button does.
            _driver.Tap("Račun");
            Assert.Contains("Label \"Račun iz ponude\"", _driver.Show());
            _driver.Tap("Sendvič#2");
            // Adding a line the quotation did not have prefixes the label with "* ".
            Assert.Contains("Label \"* Račun iz ponude\"", _driver.Show());
        }
    }
}
