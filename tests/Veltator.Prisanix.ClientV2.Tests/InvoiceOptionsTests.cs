using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Prism.Services.Dialogs;
using PosServer;
using UwpHost;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Jobs 19 and 20, the terminal's invoice options and residence tax dialogs, opened as the
    /// terminal opens them on a registered device whose first sync brought a customer, a tag and
    /// the company's settings (buyer data required on R1/R2, PayCek on).
    /// </summary>
    public class InvoiceOptionsTests : IAsyncLifetime
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-options").FullName;
        private WebApplication _server;
        private Db _db;
        private Driver _driver;

        public async Task InitializeAsync()
        {
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            _db = _server.Services.GetRequiredService<Db>();
            var companyID = await SyncTests.RegisterDevice(_server, _folder);
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
            lock (_db)
            {
                var company = _db.Company(companyID);
                company.IsPayCekEnabled = true;
                _db.Update(company);
                _db.Execute("UPDATE CompanySettings SET RequireR1R2BuyerInfo = 1 WHERE CompanyID = ?", companyID);
                _db.Add(new Tag { CompanyID = companyID, Name = "Terasa", InsertTime = DateTimeOffset.Now });
                var customer = _db.Add(new Customer { CompanyID = companyID, Name = "Kupac d.o.o.", OIB = "12345678903", Address = "Riva 2", ZipCode = "21000", City = "Split" });
                customer.ID = customer.LocalID;
                _db.Update(customer);
            }
            _driver = Host.Start(_folder);
            Sync();
            // Until the terminal page is built, the dialogs open over a plain page where it will be.
            _driver.OnUi(() =>
            {
                if ((Application.Current.MainPage as NavigationPage)?.CurrentPage == null)
                    Application.Current.MainPage = new NavigationPage(new ContentPage { Title = "Blagajna" });
                return true;
            });
        }

        public async Task DisposeAsync()
        {
            _driver.Dispose();
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            await _server.DisposeAsync();
        }

        private void Sync() => Assert.Equal(SyncResult.Success, _driver.OnUi(() => _driver.Resolve<ISynchronization>().Sync()).GetAwaiter().GetResult());

        private SQLite.SQLiteConnectionWithLock Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        private Task<T> Open<TDialog, T>(T parameter) => _driver.OnUi(() => _driver.Resolve<IDialogService>().ShowDialogAsync<TDialog, T>(this, parameter, cancelable: true, widthRequest: 500));

        private static T Result<T>(Task<T> dialog)
        {
            Assert.True(dialog.Wait(5000));
            return dialog.Result;
        }

        [Fact]
        public void An_R1_invoice_asks_for_the_buyer_data_and_a_new_buyer_is_uploaded_by_the_next_sync()
        {
            var dialog = Open<InvoiceOptionsDialog, InvoiceOptions>(new InvoiceOptions { TotalAmount = 20m, TerminalDocumentAmount = 20m });
            _driver.Type("invoiceType", "R1");
            _driver.Tap("Prihvati");
            Assert.Contains("Molimo unesite kupca za R1/R2 račun!", _driver.Show());

            _driver.Type("Naziv kupca", "Novi kupac d.o.o.");
            _driver.Type("OIB", "12345678902");
            _driver.Tap("Prihvati");
            var screen = _driver.Show();
            Assert.Contains("OIB nije valjan!", screen);
            Assert.Contains("Molimo unesite adresu kupca!", screen);
            _driver.Type("OIB", "69435151530");
            _driver.Type("Adresa", "Put 3");
            _driver.Type("Poštanski broj", "21450");
            _driver.Type("Mjesto", "Hvar");
            _driver.Type("paymentMethod", "Transakcijski račun");
            _driver.Tap("Prihvati");

            var options = Result(dialog);
            Assert.Equal(InvoiceType.Proforma, options.InvoiceType);
            Assert.Equal(PaymentMethod.Transaction, options.PaymentMethod);
            Assert.Equal("Novi kupac d.o.o.", options.Customer.Name);
            Assert.False(Local.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").IsSentToServer);
            Sync();
            Assert.True(Local.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").IsSentToServer);
            lock (_db)
                Assert.Equal("69435151530", _db.Table<Customer>().Single(c => c.Name == "Novi kupac d.o.o.").OIB);
            Assert.Empty(_driver.Errors);
        }
        [Fact]
        public void The_buyer_is_picked_from_the_customers_it_suggests_and_the_tag_card_crypto_due_date_and_comment_come_back()
        {
            var dueDate = DateTimeOffsetExtensions.CurrentCroatianTime().Date.AddDays(15);
            var dialog = Open<InvoiceOptionsDialog, InvoiceOptions>(new InvoiceOptions { TotalAmount = 20m, TerminalDocumentAmount = 20m });
            _driver.Type("Naziv kupca", "kup");
            _driver.Tap("Kupac d.o.o.");
            Assert.Contains("Entry \"12345678903\" () [customerOib]", _driver.Show());
            _driver.Type("Dodaj oznaku", "te");
            _driver.Tap("Terasa");
            _driver.Type("paymentMethod", "Kartica");
            _driver.Type("creditCard", "Maestro");
            _driver.Tap("hasPaymentDueDate");
            _driver.Type("paymentDueDate", dueDate.ToString("d.M.yyyy."));
            _driver.Type("comment", "Plaćeno na recepciji");
            _driver.Tap("cryptoPayment");
            _driver.Key("End");

            var options = Result(dialog);
            Assert.Equal("12345678903", options.Customer.OIB);
            Assert.Single(Local.Table<Customer>().ToList());
            Assert.Equal("Terasa", options.Tags.Single().Name);
            Assert.Equal((PaymentMethod.Card, "Maestro"), (options.PaymentMethod, options.CreditCardString));
            Assert.Equal(dueDate, options.PaymentDueDate);
            Assert.Null(options.DeliveryDate);
            Assert.Equal("Plaćeno na recepciji", options.Comment);
            Assert.Equal(CryptoCurrency.PayCek, options.CryptoCurrency);
            Assert.Empty(_driver.Errors);
        }

        [Fact]
        public void The_whole_bill_discount_stays_within_the_total_and_is_closed_to_a_bill_whose_lines_have_their_own()
        {
            var dialog = Open<InvoiceOptionsDialog, InvoiceOptions>(new InvoiceOptions { TotalAmount = 20m, TerminalDocumentAmount = 20m });
            _driver.Type("discountPercent", "150");
            var screen = _driver.Show();
            Assert.Contains("Entry \"100\" () [discountPercent]", screen);
            Assert.Contains("Entry \"20\" () [discountAmount]", screen);
            _driver.Type("discountAmount", "5");
            screen = _driver.Show();
            Assert.Contains("Entry \"25\" () [discountPercent]", screen);
            Assert.Contains("Za platiti: 15,00", screen);
            _driver.Key("End");
            var options = Result(dialog);
            Assert.Equal((25m, 5m, 15m), (options.DiscountPercent, options.DiscountAmount, options.AmountWithDiscount));
            Assert.True(options.DiscountWasIncreasedFromZero);

            dialog = Open<InvoiceOptionsDialog, InvoiceOptions>(new InvoiceOptions { TotalAmount = 20m, TerminalDocumentAmount = 18m, ItemsHaveIndividualDiscounts = true });
            screen = _driver.Show();
            Assert.Contains("Stavke računa imaju pojedinačne popuste.", screen);
            Assert.Contains("Entry \"0\" () (disabled) [discountPercent]", screen);
            _driver.Key("Escape");
            Assert.Null(Result(dialog));
            Assert.Empty(_driver.Errors);
        }

        [Fact]
        public void Residence_tax_comes_back_with_the_persons_the_nights_and_its_message()
        {
            var arrival = DateTimeOffsetExtensions.CurrentCroatianTime().Date.AddDays(1);
            var dialog = Open<ResidenceTaxDialog, ResidenceTax>(new ResidenceTax());
            Assert.Contains("Odaberite datum dolaska", _driver.Show());
            _driver.Tap("+");
            _driver.Tap("+#2");
            _driver.Type("startDate", arrival.ToString("dd.MM.yyyy."));
            _driver.Type("endDate", arrival.AddDays(3).ToString("d.M.yyyy"));
            var screen = _driver.Show();
            Assert.Contains($"Boravišna pristojba obračunata za 2 odrasle osobe i 1 dijete za 3 dana ({arrival:dd.MM.yyyy.} - {arrival.AddDays(3):dd.MM.yyyy.})", screen);
            Assert.DoesNotContain("Odaberite datum", screen);
            _driver.Tap("includeMessageInEnglish");
            _driver.Key("Enter");

            var tax = Result(dialog);
            Assert.Equal((2, 1, 3), (tax.NumberOfAdults, tax.NumberOfChildren, tax.NumberOfDays));
            Assert.EndsWith($" / Residence tax calculated for 2 adults and 1 child for 3 days ({arrival:dd.MM.yyyy.} - {arrival.AddDays(3):dd.MM.yyyy.})", tax.Message);
            Assert.Empty(_driver.Errors);
        }

        [Fact]
        public void A_departure_before_the_arrival_moves_the_arrival_before_it_and_dates_past_a_year_are_clamped()
        {
            var today = DateTimeOffsetExtensions.CurrentCroatianTime().Date;
            var dialog = Open<ResidenceTaxDialog, ResidenceTax>(new ResidenceTax());
            _driver.Type("startDate", today.AddDays(5).ToString("dd.MM.yyyy."));
            _driver.Type("endDate", today.AddDays(2).ToString("dd.MM.yyyy."));
            _driver.Key("End");
            Assert.Contains($"Entry \"{today.AddDays(1):dd.MM.yyyy.}\" (dd.mm.gggg.) [startDate]", _driver.Show());
            Assert.False(dialog.IsCompleted);

            _driver.Type("startDate", today.AddYears(-3).ToString("dd.MM.yyyy."));
            _driver.Type("endDate", today.AddYears(2).ToString("dd.MM.yyyy."));
            _driver.Tap("Dodaj na račun");
            var tax = Result(dialog);
            Assert.Equal((today.AddYears(-1), today.AddYears(1)), (tax.StartDate, tax.EndDate));
            Assert.Empty(_driver.Errors);
        }
    }
}
