/*
 * Starts the program through Host on a temporary data folder and checks startup on an empty
 * database, PIN logon against a prepared database, and the question asked on close. Each test
 * builds its own driver with using, so it is disposed before Dispose deletes the folder. The
 * assembly attribute makes every test in the assembly run one at a time.
 */
using System;
using System.IO;
using UwpHost;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The program started as UwpHost starts it, on a data folder of its own.
    /// </summary>
    public class AppStartTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh folder, deleted
        /// recursively afterwards.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-app").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void On_an_empty_data_folder_the_database_is_created_and_the_Welcome_page_offers_its_choices()
        {
            using var driver = Host.Start(_folder);

            var screen = driver.Show();
            Assert.Contains("Page WelcomeScreenPage", screen);
            Assert.Contains("Registracija", screen);
            Assert.Contains("Prijava", screen);
            Assert.Contains("Demo", screen);
            Assert.DoesNotContain("Nadogradnja", screen);
            // SQLite's user_version must already equal the current schema version on first start.
            Assert.Equal(DatabaseUpdates.CurrentDatabaseVersion, driver.Resolve<IDatabaseConfig>().ConnectionWithLock.ExecuteScalar<int>("PRAGMA user_version"));
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void A_cashier_logs_on_with_the_PIN_of_an_active_user_only()
        {
            // The database is built and filled before the host starts, so it opens registered and
            // with these two users.
            var config = new DatabaseConfig { AppDataLocation = _folder, DatabaseName = "Prisanix.db3", LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion };
            new DatabaseHelper(config).CreateDatabase();
            config.ConnectionWithLock.Insert(new Registration { CompanyID = 1, LocationID = 2, TerminalID = 3, RegistrationKey = "key", IsConfirmed = true });
            config.ConnectionWithLock.Insert(new User { ID = 10, Name = "Ana", PosPin = "1234", IsActive = true, IsAdmin = true });
            config.ConnectionWithLock.Insert(new User { ID = 11, Name = "Ivo", PosPin = "5555", IsActive = false });
            config.ConnectionWithLock.Close();

            using var driver = Host.Start(_folder);
            var settings = driver.Resolve<ISettings>();
            var changes = 0;
            // Counts logon changes, including the ones that clear the user. Three LogOnUser calls
            // give 3.
            driver.Resolve<IEventAggregator>().GetEvent<UserLoginChangedEvent>().Subscribe(() => changes++);

            Assert.Equal(3, settings.Registration.TerminalID);
            settings.LogOnUser("1234");
            Assert.Equal("Ana", settings.User.Name);
            // An administrator's id goes with the admin calls to the server.
            Assert.Equal(10, driver.Resolve<IPosClient>().AdminUserID);
            // An unknown PIN logs the current user out and clears the administrator id. The
            // inactive Ivo's PIN is refused in the same way.
            settings.LogOnUser("0000");
            Assert.Null(settings.User);
            Assert.Null(driver.Resolve<IPosClient>().AdminUserID);
            settings.LogOnUser("5555");
            Assert.Null(settings.User);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void Closing_with_an_invoice_not_yet_sent_asks_first()
        {
            using var driver = Host.Start(_folder);
            driver.Resolve<IDatabaseConfig>().ConnectionWithLock.Insert(new Invoice { ClientID = "a", IsSentToServer = false });

            // Close returns false while the question about the unsent invoice is open. Answering
            // "Ne" keeps the program running, and "Da" on a second close exits.
            Assert.False(driver.Close());
            Assert.Contains("nisu poslani na server", driver.Show());
            driver.Answer("Ne");
            Assert.False(driver.Exited);

            driver.Close();
            driver.Answer("Da");
            Assert.True(driver.Exited);
        }
    }
}
