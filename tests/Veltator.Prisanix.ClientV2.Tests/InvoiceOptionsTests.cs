/*
 * Exercises the bill-options and residence-tax dialogs through the UI driver. Each test checks
 * both the screen and the InvoiceOptions the terminal keeps for the current bill, which Options
 * reads on the UI thread. Seed adds to the server the two tax items, the company settings that
 * point to them, a tag and one customer. Dates come from Today in Croatian time, so typed and
 * expected dates fall on the same day as the app's. The buyer test also calls Sync and then reads
 * the server to see the new customer arrive.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The bill's options and the residence tax from the terminal's buttons "Opcije računa" and "Boravišna pristojba", on
    /// the terminal of TerminalTestBase whose company also has a customer, a tag, PayCek and the
    /// settings: buyer data required on R1/R2, the residence-tax module with its items
    /// "Pristojba odrasli" (1,33) and "Pristojba djeca" (0,67).
    /// </summary>
    public class InvoiceOptionsTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            // Crypto payment is switched on for the company here; the second test selects it with
            // the cryptoPayment control.
            var company = db.Company(companyID);
            company.IsPayCekEnabled = true;
            db.Update(company);
            var adults = db.Add(new ServerItem { CompanyID = companyID, Name = "Pristojba odrasli", Code = "BP1", RetailPrice = 1.33m, TaxGroupID = 1, UnitOfMeasureID = unitID, ItemTypeID = 1 });
            var children = db.Add(new ServerItem { CompanyID = companyID, Name = "Pristojba djeca", Code = "BP2", RetailPrice = 0.67m, TaxGroupID = 1, UnitOfMeasureID = unitID, ItemTypeID = 1 });
            // The company settings store the IDs of the two new items, so the residence-tax dialog
            // adds exactly these items.
            db.Execute("UPDATE CompanySettings SET RequireR1R2BuyerInfo = 1, ResidenceTaxModule = 1, ResidenceTaxAdultsID = ?, ResidenceTaxChildrenID = ? WHERE CompanyID = ?", adults.ID, children.ID, companyID);
            db.Add(new Tag { CompanyID = companyID, Name = "Terasa", InsertTime = DateTimeOffset.Now });
            var customer = db.Add(new Customer { CompanyID = companyID, Name = "Kupac d.o.o.", OIB = "12345678903", Address = "Riva 2", ZipCode = "21000", City = "Split" });
            // ID is copied from the LocalID that the insert assigned, and the second Update stores
            // it.
            customer.ID = customer.LocalID;
            db.Update(customer);
        }

        /// <summary>
        /// Read on the UI thread through the driver, like the other Terminal reads in these tests.
        /// </summary>
        private InvoiceOptions Options => _driver.OnUi(() => Terminal.CurrentInvoiceOptions);

        /// <summary>
        /// Today's date in Croatian time rather than the machine's, so date arithmetic matches the
        /// dates the app shows.
        /// </summary>
        private static DateTime Today => DateTimeOffsetExtensions.CurrentCroatianTime().Date;

        [Fact]
        public void An_R1_bill_asks_for_the_buyer_shows_its_type_payment_and_discount_and_the_new_buyer_is_uploaded_by_the_next_sync()
        {
            _driver.Tap("Čaj#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije računa");
            _driver.Type("invoiceType", "R1");
            _driver.Tap("Prihvati");
            // RequireR1R2BuyerInfo is set, so accepting an R1 bill without a buyer is refused.
            Assert.Contains("Molimo unesite kupca za R1/R2 račun!", _driver.Show());
            _driver.Type("Naziv kupca", "Novi kupac d.o.o.");
            _driver.Type("OIB", "12345678902");
            _driver.Tap("Prihvati");
            var screen = _driver.Show();
            // The first OIB fails validation, while 69435151530 later passes; the missing address
            // is reported in the same pass.
            Assert.Contains("OIB nije valjan!", screen);
            Assert.Contains("Molimo unesite adresu kupca!", screen);
            _driver.Type("OIB", "69435151530");
            _driver.Type("Adresa", "Put 3");
            _driver.Type("Poštanski broj", "21450");
            _driver.Type("Mjesto", "Hvar");
            _driver.Type("paymentMethod", "Kartica");
            _driver.Type("creditCard", "Visa");
            _driver.Type("discountPercent", "10");
            _driver.Tap("Prihvati");

            screen = _driver.Show();
            // Čaj 1,20 plus Sendvič 3,50 makes 4,70. A 10 % discount is 0,47, which leaves 4,23 to
            // show.
            Assert.Contains("Label \"R1 račun, Kartica (Visa)\"", screen);
            Assert.Contains("Label \"4,23 €\"", screen);
            Assert.Equal((InvoiceType.Proforma, "Novi kupac d.o.o.", 0.47m), (Options.InvoiceType, Options.Customer.Name, Options.DiscountAmount));
            // The new buyer is stored locally as unsent. Sync uploads it and sets IsSentToServer,
            // and the server copy keeps its OIB.
            Assert.False(Local.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").IsSentToServer);
            Sync();
            Assert.True(Local.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").IsSentToServer);
            var db = _server.Services.GetRequiredService<Db>();
            // The server database object is locked for the read, as OnServer does in
            // InvoiceListTests.
            lock (db)
                Assert.Equal("69435151530", db.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").OIB);

            _driver.Tap("Opcije računa");
            // Switching to R2 keeps the card payment chosen before.
            _driver.Type("invoiceType", "R2");
            _driver.Key("End");
            Assert.Contains("Label \"R2 račun, Kartica (Visa)\"", _driver.Show());
        }

        [Fact]
        public void The_buyer_is_picked_from_the_customers_it_suggests_and_the_tag_card_crypto_due_date_and_comment_stay_with_the_bill()
        {
            var dueDate = Today.AddDays(15);
            _driver.Tap("Čaj#2");
            _driver.Tap("Opcije računa");
            // Typing part of the name suggests matching customers. Picking one fills in its OIB,
            // and no second customer row is created.
            _driver.Type("Naziv kupca", "kup");
            _driver.Tap("Kupac d.o.o.");
            Assert.Contains("Entry \"12345678903\" () [customerOib]", _driver.Show());
            _driver.Type("Dodaj oznaku", "te");
            _driver.Tap("Terasa");
            _driver.Type("paymentMethod", "Kartica");
            _driver.Type("creditCard", "Maestro");
            // hasPaymentDueDate turns the due date on. DeliveryDate is never set, so it stays
            // null.
            _driver.Tap("hasPaymentDueDate");
            _driver.Type("paymentDueDate", dueDate.ToString("d.M.yyyy."));
            _driver.Type("comment", "Plaćeno na recepciji");
            _driver.Tap("cryptoPayment");
            _driver.Key("End");

            Assert.Contains("Label \"Račun, Kartica (Maestro)\"", _driver.Show());
            var options = Options;
            Assert.Equal("12345678903", options.Customer.OIB);
            Assert.Single(Local.Table<Customer>().ToList());
            Assert.Equal("Terasa", options.Tags.Single().Name);
            Assert.Equal((PaymentMethod.Card, "Maestro"), (options.PaymentMethod, options.CreditCardString));
            Assert.Equal((dueDate, (DateTime?)null), (options.PaymentDueDate, options.DeliveryDate));
            Assert.Equal(("Plaćeno na recepciji", CryptoCurrency.PayCek), (options.Comment, options.CryptoCurrency));
        }

        [Fact]
        public void Residence_tax_adds_its_items_for_the_persons_times_the_nights_and_its_message_becomes_the_comment()
        {
            var arrival = Today.AddDays(1);
            _driver.Tap("Čaj#2");
            _driver.Tap("Boravišna pristojba");
            // Before any dates are entered, the dialog asks for the arrival date.
            Assert.Contains("Odaberite datum dolaska", _driver.Show());
            _driver.Tap("+");
            // After the two + taps, the message counts 2 adults and 1 child.
            _driver.Tap("+#2");
            _driver.Type("startDate", arrival.ToString("dd.MM.yyyy."));
            // Arrival to arrival + 3 days is 3 nights. The end date is typed without leading zeros
            // or a trailing dot and is still accepted.
            _driver.Type("endDate", arrival.AddDays(3).ToString("d.M.yyyy"));
            var message = $"Boravišna pristojba obračunata za 2 odrasle osobe i 1 dijete za 3 dana ({arrival:dd.MM.yyyy.} - {arrival.AddDays(3):dd.MM.yyyy.})";
            var screen = _driver.Show();
            Assert.Contains(message, screen);
            Assert.DoesNotContain("Odaberite datum", screen);
            _driver.Tap("includeMessageInEnglish");
            _driver.Key("Enter");

            // Quantities are persons times nights: adults 2 × 3 = 6 at 1,33 make 7,98, and
            // children 1 × 3 = 3 at 0,67 make 2,01. The bill is 1,20 + 7,98 + 2,01 = 11,19.
            Assert.Equal("Čaj 1 x 1,20 = 1,20; Pristojba odrasli 6 x 1,33 = 7,98; Pristojba djeca 3 x 0,67 = 2,01", Cart);
            // Only the two added lines are flagged IsResidenceTaxItem.
            Assert.Equal(new[] { false, true, true }, _driver.OnUi(() => Terminal.TerminalList.Select(x => x.IsResidenceTaxItem).ToArray()));
            Assert.Contains("Label \"11,19 €\"", _driver.Show());
            // With includeMessageInEnglish ticked, the comment is the local message, then " / ",
            // then the English version.
            Assert.Equal($"{message} / Residence tax calculated for 2 adults and 1 child for 3 days ({arrival:dd.MM.yyyy.} - {arrival.AddDays(3):dd.MM.yyyy.})", Options.Comment);
        }

        [Fact]
        public void Each_table_keeps_its_bills_options()
        {
            // Tables are switched on in the app settings; the keys Digit1 and Digit2 then select
            // tables 1 and 2.
            _driver.OnUi(() => _driver.Resolve<IApplicationManager>().LocalAppSettings.UseTables = true);
            _driver.Key("Digit1");
            _driver.Tap("Čaj#2");
            _driver.Tap("Opcije računa");
            _driver.Type("invoiceType", "R2");
            _driver.Type("Naziv kupca", "kup");
            _driver.Tap("Kupac d.o.o.");
            _driver.Key("End");
            _driver.Key("Digit2");
            // The R2 options set on table 1 don't appear on table 2 and are back when table 1 is
            // selected again.
            Assert.Contains("Label \"Račun, Gotovina\"", _driver.Show());
            _driver.Key("Digit1");
            Assert.Contains("Label \"R2 račun, Gotovina\"", _driver.Show());
        }

        /// <summary>
        /// The whole-bill discount: a percent past 100 and an amount past the total are capped,
        /// an amount gives its percent; the lines' own discounts (the special offer on Kava) close it.
        /// </summary>
        [Fact]
        public void The_whole_bill_discount_stays_within_the_total_and_is_closed_to_a_bill_whose_lines_have_their_own()
        {
            _driver.Tap("Sendvič#2");
            _driver.Tap("Sendvič#2");
            _driver.Tap("Opcije računa");
            // Two Sendvič at 3,50 make 7,00. 150 % is capped at 100 %, which leaves 0,00 to pay.
            _driver.Type("discountPercent", "150");
            var screen = _driver.Show();
            Assert.Contains("Entry \"100\" () [discountPercent]", screen);
            Assert.Contains("Za platiti: 0,00", screen);
            // An amount of 2 out of 7,00 is about 28.6 %, shown as 29, and leaves 5,00 to pay.
            _driver.Type("discountAmount", "2");
            screen = _driver.Show();
            Assert.Contains("Entry \"29\" () [discountPercent]", screen);
            Assert.Contains("Za platiti: 5,00", screen);
            _driver.Key("End");
            Assert.Contains("Label \"5,00 €\"", _driver.Show());
            Assert.Equal((2m, true), (Options.DiscountAmount, Options.DiscountWasIncreasedFromZero));

            // Kava has its own line discount, so once it is added the whole-bill discount field is
            // disabled and a notice is shown; Escape closes the dialog.
            _driver.Tap("Kava#2");
            _driver.Tap("Opcije računa");
            screen = _driver.Show();
            Assert.Contains("Stavke računa imaju pojedinačne popuste.", screen);
            Assert.Contains("(disabled) [discountPercent]", screen);
            _driver.Key("Escape");
            Assert.DoesNotContain("InvoiceOptionsDialog", _driver.Show());
        }

        /// <summary>
        /// The stay's dates: a departure before the arrival moves the arrival to the day before it
        /// and the dialog stays open; dates more than a year away are clamped to a year.
        /// </summary>
        [Fact]
        public void A_departure_before_the_arrival_moves_the_arrival_before_it_and_dates_past_a_year_are_clamped()
        {
            _driver.Tap("Boravišna pristojba");
            // The arrival is in 5 days and the departure in 2, so the arrival moves to the day
            // before the departure, Today + 1. The dialog stays open and nothing is added to the
            // cart.
            _driver.Type("startDate", Today.AddDays(5).ToString("dd.MM.yyyy."));
            _driver.Type("endDate", Today.AddDays(2).ToString("dd.MM.yyyy."));
            _driver.Key("End");
            Assert.Contains($"Entry \"{Today.AddDays(1):dd.MM.yyyy.}\" (dd.mm.gggg.) [startDate]", _driver.Show());
            Assert.Equal("", Cart);

            // Three years back and two years ahead are clamped to one year each way. The single
            // line's quantity is therefore the number of days from Today − 1 year to Today + 1
            // year, 730 or 731 when a leap day falls in between.
            _driver.Type("startDate", Today.AddYears(-3).ToString("dd.MM.yyyy."));
            _driver.Type("endDate", Today.AddYears(2).ToString("dd.MM.yyyy."));
            _driver.Tap("Dodaj na račun");
            Assert.Equal((Today.AddYears(1) - Today.AddYears(-1)).Days, _driver.OnUi(() => Terminal.TerminalList.Single().Quantity));
            Assert.EndsWith($"({Today.AddYears(-1):dd.MM.yyyy.} - {Today.AddYears(1):dd.MM.yyyy.})", Options.Comment);
        }
    }
}
