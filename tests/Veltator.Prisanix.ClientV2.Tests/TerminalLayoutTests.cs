/*
 * Integration tests for the terminal's layout per device idiom, which is chosen through
 * Host.IdiomVariable before the client host starts. The constructor starts a local PosServer and
 * registers a client device in a temporary folder. It adds the item Kava (1.50) to that device's
 * company and points the client at the server through PRISANIX_API_BASE_ADDRESS. Tests drive the
 * client's UI through the Driver and read its screen as text. The image test instead walks the
 * current page's logical tree and instantiates each list's item template against a made-up
 * TerminalItem. Dispose clears both environment variables, stops the server and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FFImageLoading.Forms;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The terminal's layouts on a tablet and on a phone (PRISANIX_IDIOM): a registered device
    /// whose company has items on the server.
    /// </summary>
    public class TerminalLayoutTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder, holding both the server's data and the
        /// client's.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-layout").FullName;
        private readonly WebApplication _server;

        public TerminalLayoutTests()
        {
            // Port 0 lets the operating system choose a free port; the real address is read back
            // from _server.Urls.
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_folder, "server"));
            var db = _server.Services.GetRequiredService<PosServer.Db>();
            Directory.CreateDirectory(Path.Combine(_folder, "client"));
            // A constructor cannot await, so the registration is waited for with Result.
            var companyID = SyncTests.RegisterDevice(_server, Path.Combine(_folder, "client")).Result;
            // Writes to the server's Db are done under a lock on it.
            lock (db)
                db.Add(new PosServer.ServerItem { CompanyID = companyID, Name = "Kava", Code = "1", RetailPrice = 1.5m, TaxGroupID = 1 });
            // The client reads this address when it starts, so it is set before any Host.Start.
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", _server.Urls.First());
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so both are cleared to keep the idiom and
            // address from reaching other tests.
            Environment.SetEnvironmentVariable(Host.IdiomVariable, null);
            Environment.SetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS", null);
            _server.DisposeAsync().AsTask().Wait();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The phone shows the bill on its own tab, the tablet beside the items.
        /// </summary>
        [Theory]
        [InlineData("Tablet", typeof(UI.Tablet.Pages.Terminal.TerminalPage))]
        [InlineData("Phone", typeof(UI.Phone.Pages.Terminal.TerminalPage))]
        public void The_terminal_opens_in_the_layout_of_the_idiom_a_tapped_item_goes_on_the_bill_and_a_long_press_asks_first(string idiom, Type layout)
        {
            // Must be set before Host.Start, which picks the layout from it.
            Environment.SetEnvironmentVariable(Host.IdiomVariable, idiom);
            using var driver = Host.Start(Path.Combine(_folder, "client"));
            // The items come with the first sync, as the host's timer starts it.
            driver.OnUi(() => driver.Resolve<ISynchronization>().Sync()).Wait();

            // A tap adds Kava as a line. The page type check then confirms that the idiom selected
            // the expected TerminalPage.
            driver.Tap("Kava#2");
            Assert.IsType(layout, driver.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
            // A long press asks for the line's price and quantity first.
            driver.Press("Kava");
            Assert.Contains("Dodavanje stavke na račun", driver.Show());
            // Escape closes the dialog without adding a line, so the bill still holds only the
            // tapped Kava.
            driver.Key("Escape");
            if (idiom == "Phone")
                driver.Tap("Račun");
            // One Kava at its price of 1.50 from the constructor.
            Assert.Contains("Label \"1,50 €\"", driver.Show());
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void The_tablet_shows_the_items_gathered_in_multiple_add_mode_and_adds_them_together()
        {
            Environment.SetEnvironmentVariable(Host.IdiomVariable, "Tablet");
            using var driver = Host.Start(Path.Combine(_folder, "client"));
            driver.OnUi(() => driver.Resolve<ISynchronization>().Sync()).Wait();

            // In multiple add mode, taps gather items instead of adding them; the counter shows
            // how many are gathered.
            driver.Tap("Višestruki unos");
            driver.Tap("Kava#2");
            driver.Tap("Kava#2");
            Assert.Contains("Odabrano: 2", driver.Show());
            driver.Tap("Dodaj odabrane");
            // Both taps land on the bill together, 2 x 1.50 = 3,00, and the counter goes back to
            // 0.
            Assert.Contains("Label \"3,00 €\"", driver.Show());
            Assert.Contains("Odabrano: 0", driver.Show());
            Assert.Empty(driver.Errors);
        }

        /// <summary>
        /// Each list of items or lines on the terminal shows an item's own image, and the
        /// placeholder for an item without one.
        /// </summary>
        [Theory]
        [InlineData("Desktop", 1)]
        [InlineData("Tablet", 1)]
        [InlineData("Phone", 3)]
        public void An_item_shows_its_image_and_one_without_an_image_the_placeholder(string idiom, int lists)
        {
            Environment.SetEnvironmentVariable(Host.IdiomVariable, idiom);
            using var driver = Host.Start(Path.Combine(_folder, "client"));
            // No sync is needed here, because the templates are filled with a made-up item rather
            // than server data.
            driver.WaitIdle();
            var pictures = Pictures(driver);
            if (idiom == "Phone")
            {
                driver.Tap("Račun");
                // Tuples compare element by element, so a list already found on the first tab is
                // not counted twice.
                pictures = pictures.Union(Pictures(driver)).ToList();
            }
            Assert.Equal(lists, pictures.Count);
            // With an image URI each row shows that file; without one it shows the placeholder.
            Assert.All(pictures, picture => Assert.Equal(("kava.png", "noImage.png"), (picture.Item2, picture.Item3)));
        }

        /// <summary>
        /// Keeps only lists whose row template has an image bound to HasImage, filling it once with
        /// an image and once without.
        /// </summary>
        private static List<(ItemsView, string, string)> Pictures(Driver driver) =>
            driver.OnUi(() => Tree(((NavigationPage)Application.Current.MainPage).CurrentPage).OfType<ItemsView>()
                .Select(list => (list, Picture(list, "kava.png"), Picture(list, null))).Where(picture => picture.Item2 != null).ToList());

        private static string Picture(ItemsView list, string imageUri)
        {
            // A template may produce a ViewCell wrapping the row or the row view itself; anything
            // else yields null.
            var content = list.ItemTemplate?.CreateContent();
            var row = (content as ViewCell)?.View ?? content as View;
            if (row == null)
                return null;
            row.BindingContext = new TerminalItem { Name = "Kava", ImageUri = imageUri };
            // SingleOrDefault requires at most one such image per row; a second one would throw.
            var image = Tree(row).OfType<CachedImage>().SingleOrDefault(x => x.Triggers.OfType<DataTrigger>().Any(trigger => ((Binding)trigger.Binding).Path == "HasImage"));
            // Returns "" when the image's source is not a file source, so that case is told apart
            // from having no image.
            return image == null ? null : (image.Source as FileImageSource)?.File ?? "";
        }

        /// <summary>
        /// Visits the element first and then its logical children, depth first.
        /// </summary>
        private static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));
    }
}
