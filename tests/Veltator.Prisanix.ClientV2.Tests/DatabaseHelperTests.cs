using System;
using System.IO;
using System.Linq;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class DatabaseHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own uniquely named
        /// folder and never shares a database file.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("prisanix-db").FullName;
        private readonly DatabaseConfig _config;

        public DatabaseHelperTests()
        {
            // LastDatabaseVersion is the version the helper upgrades to. The third test lowers it
            // to 15 so the upgrade stops there.
            _config = new DatabaseConfig { AppDataLocation = _folder, DatabaseName = "pos.db", LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion };
        }

        public void Dispose()
        {
            // The connection is closed first because deleting the folder while the database file
            // is still open would fail.
            _config.ConnectionWithLock.Close();
            Directory.Delete(_folder, true);
        }

        private int Version => _config.ConnectionWithLock.ExecuteScalar<int>("PRAGMA user_version");

        [Fact]
        public void A_new_file_is_built_at_the_last_version_with_its_default_settings()
        {
            // A brand-new file needs no upgrade, so no resync is asked for and the call returns
            // false.
            Assert.False(new DatabaseHelper(_config).CreateDatabase());

            Assert.Equal(DatabaseUpdates.CurrentDatabaseVersion, Version);
            var printerSetting = Assert.Single(_config.ConnectionWithLock.Table<PrinterSetting>().ToList());
            Assert.Equal(PrinterCodePage.CP852, printerSetting.CodePage);
            Assert.Equal(32, printerSetting.LineWidth);
            Assert.Single(_config.ConnectionWithLock.Table<LocalAppSetting>().ToList());
            // The views are there and read the tables.
            Assert.Equal(0, _config.ConnectionWithLock.ExecuteScalar<int>("select count(*) from View_Items"));
        }

        [Fact]
        public void An_older_file_is_upgraded_and_asks_for_a_resync()
        {
            var helper = new DatabaseHelper(_config);
            helper.CreateDatabase();
            // Version 15 had no quotations.
            var db = _config.ConnectionWithLock;
            // Dropping the column and the table and setting user_version back to 15 gives a file
            // shaped as version 15 left it, so the next CreateDatabase has to add both again.
            db.Execute("ALTER TABLE Invoices DROP COLUMN QuotationID");
            db.DropTable<Quotation>();
            db.Execute("PRAGMA user_version = 15");
            // SetForceResync needs a Registration row to flag; the last assertion reads the first
            // one.
            db.Insert(new Registration());

            // The upgrade from 15 passes a step that asks for a resync, so the call returns true.
            Assert.True(helper.CreateDatabase());
            helper.SetForceResync();

            Assert.Equal(DatabaseUpdates.CurrentDatabaseVersion, Version);
            Assert.Contains(db.GetTableInfo("Invoices"), c => c.Name == "QuotationID");
            Assert.Equal(0, db.Table<Quotation>().Count());
            Assert.True(db.Table<Registration>().First().ForceResync);
        }

        [Fact]
        public void An_upgrade_from_a_version_without_resync_steps_stays_quiet()
        {
            var helper = new DatabaseHelper(_config);
            helper.CreateDatabase();
            // With the target at 15 and the file at 14, only the step from 14 to 15 runs. That
            // step asks for no resync, so the call returns false and the file stops at 15 rather
            // than the current version.
            _config.LastDatabaseVersion = 15;
            _config.ConnectionWithLock.Execute("PRAGMA user_version = 14");

            Assert.False(helper.CreateDatabase());
            Assert.Equal(15, Version);
        }
    }
}
