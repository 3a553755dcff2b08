using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;
using Xunit.Abstractions;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The mini-admin's company sections (jobs 47, 49-53) from the terminal of TerminalTestBase,
    /// whose default user Ana is the company's administrator. The server also holds Marko, a
    /// cashier of a location that is archived, so that the device doesn't know it.
    /// </summary>
    public class AdminCompanyTests : TerminalTestBase
    {
        private readonly ITestOutputHelper _out;
        public AdminCompanyTests(ITestOutputHelper o) { _out = o; }

        private Db ServerDb => _server.Services.GetRequiredService<Db>();

        private SQLite.SQLiteConnection Local => _driver.Resolve<IDatabaseConfig>().ConnectionWithLock;

        protected override void Seed(Db db, int companyID, int unitID)
        {
            var archived = db.Add(new Location { CompanyID = companyID, Code = "9", Name = "Stari dućan", Archived = true });
            var marko = db.Add(new ServerUser { CompanyID = companyID, Name = "Marko Marić", OIB = "12345678903", PosPin = "3333", TerminalCode = "MM", IsActive = true });
            db.Add(new UsersLocations { UserID = marko.ID, LocationID = archived.ID, Role = "Blagajnik" });
        }

        /// <summary>
        /// The screen once it shows the text: a save waits a second on the server's answer.
        /// </summary>
        private string Until(string text)
        {
            for (var i = 0; i < 50 && !_driver.Show().Contains(text); i++)
                System.Threading.Thread.Sleep(100);
            return _driver.Show();
        }

        private void Open(string section)
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            _driver.Tap(section);
        }

        [Fact]
        public void A_new_cashier_is_saved_on_the_server_and_locally_and_the_edited_administrator_is_logged_on_again()
        {
            Open("Korisnici");
            _driver.Tap("Novi korisnik");
            _driver.Type("ceUserName", "Ivo Ivić");
            _driver.Type("ceOIB", "69435151530");
            _driver.Type("ceTerminalCode", "II");
            _driver.Type("cePosPin", "2222");
            _driver.Tap("Spremi");
            Assert.Contains("Ivo Ivić | (1) Caffe", Until("Ivo Ivić | (1) Caffe"));
            int id;
            lock (ServerDb)
            {
                var ivo = ServerDb.Table<ServerUser>().Single(u => u.Name == "Ivo Ivić");
                Assert.Null(ivo.Username);
                Assert.Null(ivo.PasswordHash);
                id = ivo.ID;
                Assert.Single(ServerDb.Table<UsersLocations>().Where(ul => ul.UserID == id));
            }
            Assert.Equal("2222", Local.Find<User>(id).PosPin);
            Assert.Single(Local.Table<UsersLocations>().Where(ul => ul.UserID == id));

            _driver.Tap("Ana Anić (administrator)");
            _driver.Type("ceUserName", "Ana Horvat");
            _driver.Type("ceOIB", "11111111119");
            _driver.Type("ceTerminalCode", "AH");
            _driver.Tap("Spremi");
            Until("Ana Horvat (administrator)");
            _driver.Tap("Povratak na blagajnu");
            Assert.Contains("Operater: Ana Horvat", _driver.Show());
        }

        [Fact]
        public void An_administrator_can_neither_disable_themselves_nor_drop_the_current_location_and_a_user_of_an_unknown_location_is_locked()
        {
            Open("Korisnici");
            _driver.Tap("Ana Anić (administrator)");
            _driver.Tap("chkIsActive");
            Assert.Contains("Ne možete samome sebi onemogućiti rad.", _driver.Show());
            _driver.Answer("U redu");
            Assert.Contains("CheckBox [x] [chkIsActive]", _driver.Show());
            _driver.Tap("(1) Caffe#2");
            Assert.Contains("Ne možete samome sebi ukloniti pravo rada na trenutnoj lokaciji.", _driver.Show());
            _driver.Answer("OK");
            _driver.Tap("Odustani");

            _driver.Tap("Marko Marić");
            Assert.Contains("Izmjena korisnika nije moguća.", _driver.Show());
            _driver.Answer("U redu");
            Assert.DoesNotContain("Dialog", _driver.Show());
        }
    }
}
