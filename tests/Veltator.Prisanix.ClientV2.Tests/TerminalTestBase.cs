using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using Prism.Events;
using UwpHost;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.Sync;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The desktop terminal from the program's start, on a registered device
    /// (SyncTests.RegisterDevice) whose company's items its first sync brought: Kava (code 1,
    /// barcode 3850001, 20 % off by the special offer "Jutarnja kava") and Čaj (code 2) in "Pića",
    /// Sendvič (code 10) in "Hrana", and an unread notification; the administrator Ana (PIN 1111)
    /// is the default user. Seed adds a test class's own server data before that sync.
    /// </summary>
    public abstract class TerminalTestBase : IAsyncLifetime
    {
        protected readonly string _folder = Directory.CreateTempSubdirectory("prisanix-terminal").FullName;
        protected WebApplication _server;
        protected Driver _driver;

        public async Task InitializeAsync()
        {
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            var companyID = await SyncTests.RegisterDevice(_server, _folder);
            var db = _server.Services.GetRequiredService<Db>();
            lock (db)
            {
                var drinks = db.Add(new ItemCategory { CompanyID = companyID, Name = "Pića", TaxGroupID = 1 });
                var food = db.Add(new ItemCategory { CompanyID = companyID, Name = "Hrana", TaxGroupID = 1 });
                var unit = db.Add(new UnitOfMeasure { CompanyID = companyID, Name = "kom" });
                var coffee = db.Add(new ServerItem { CompanyID = companyID, Name = "Kava", Code = "1", Barcode = "3850001", RetailPrice = 1.5m, CategoryID = drinks.ID, TaxGroupID = 1, UnitOfMeasureID = unit.ID, ItemTypeID = 1 });
                db.Add(new ServerItem { CompanyID = companyID, Name = "Čaj", Code = "2", RetailPrice = 1.2m, CategoryID = drinks.ID, TaxGroupID = 1, UnitOfMeasureID = unit.ID, ItemTypeID = 1 });
                db.Add(new ServerItem { CompanyID = companyID, Name = "Sendvič", Code = "10", RetailPrice = 3.5m, CategoryID = food.ID, TaxGroupID = 1, UnitOfMeasureID = unit.ID, ItemTypeID = 1 });
                var offer = db.Add(new SpecialOffer { CompanyID = companyID, Name = "Jutarnja kava", ValidFrom = DateTimeOffset.Now.AddDays(-1), DayOfWeekMask = "1111111", isActive = true });
                db.Add(new SpecialOfferItems { SpecialOfferID = offer.ID.Value, ItemID = coffee.ID, DiscountPercent = 20 });
                db.Add(new Notification { ID = 1, Message = "Nova verzija", IsActive = true, CreatedOn = DateTimeOffset.Now });
                Seed(db, companyID, unit.ID);
            }
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
            _driver = Host.Start(_folder);
            Sync();
        }

        protected virtual void Seed(Db db, int companyID, int unitID) { }

        /// <summary>
        /// A certificate made by the test, so that the company's invoices get their protection code.
        /// </summary>
        protected static void AddCertificate(Db db, int companyID) =>
            db.Add(new ServerCertificate { CompanyID = companyID, ValidFrom = DateTimeOffset.Now.AddDays(-1), ValidTo = DateTimeOffset.Now.AddYears(1), PrivateKey = RSA.Create(2048).ExportPkcs8PrivateKeyPem() });

        /// <summary>
        /// The prints so far, oldest first, read as the printer's code page reads them, without
        /// their line breaks (the JIR and ZKI lines break at the printer's width).
        /// </summary>
        protected static string[] Prints()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Directory.Exists(PrintService.Folder) ? Directory.GetFiles(PrintService.Folder).OrderBy(x => x).Select(x => Encoding.GetEncoding(852).GetString(File.ReadAllBytes(x)).Replace(Environment.NewLine, "")).ToArray() : new string[0];
        }

        /// <summary>
        /// The last POS print, read as the printer's code page reads it.
        /// </summary>
        protected static string LastPrint()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(852).GetString(File.ReadAllBytes(Directory.GetFiles(PrintService.Folder, "*.txt").OrderBy(x => x).Last()));
        }

        /// <summary>
        /// Quotations in use and the terminal in quotation mode.
        /// </summary>
        protected void QuotationMode()
        {
            _driver.OnUi(() =>
            {
                _driver.Resolve<IApplicationManager>().LocalAppSettings.UseQuotations = true;
                _driver.Resolve<IEventAggregator>().GetEvent<ClientConfigurationChangedEvent>().Publish();
                return true;
            });
            _driver.Tap("swTerminalMode");
        }

        protected Db Server => _server.Services.GetRequiredService<Db>();

        protected SQLite.SQLiteConnectionWithLock Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        public async Task DisposeAsync()
        {
            Assert.Empty(_driver.Errors);
            _driver.Dispose();
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            await _server.DisposeAsync();
        }

        protected void Sync() => Assert.Equal(SyncResult.Success, _driver.OnUi(() => _driver.Resolve<ISynchronization>().Sync()).GetAwaiter().GetResult());

        protected static TerminalPageViewModel Terminal => (TerminalPageViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext;

        protected string Items => _driver.OnUi(() => string.Join(", ", Terminal.Items.Select(x => x.Name)));

        protected string Cart => _driver.OnUi(() => string.Join("; ", Terminal.TerminalList.Select(x => $"{x.Name} {x.Quantity:0.###} x {x.Price:0.00} = {x.Amount:0.00}")));
    }
}
