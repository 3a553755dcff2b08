using System.IO;
using System.Linq;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.DataAccess
{
    public sealed class DatabaseHelper
    {
        private readonly IDatabaseConfig _databaseConfig;

        public DatabaseHelper(IDatabaseConfig databaseConfig)
        {
            _databaseConfig = databaseConfig;
        }

        /// <summary>
        /// Returns whether the caller should force a resync: false after a fresh build, otherwise
        /// whatever the upgrade reports. The version is stamped before PopulateTables, so if
        /// inserting the default rows throws, the file already reports the current version and the
        /// next call takes the upgrade path instead of rebuilding.
        /// </summary>
        public bool CreateDatabase()
        {
            if (GetDatabaseVersion() == 0)
            {
                CreateTables();
                CreateViews();
                SetDatabaseToVersion(_databaseConfig.LastDatabaseVersion);
                PopulateTables();
                return false;
            }
            else
                return UpgradeDatabaseIfNecessary();
        }

        /// <summary>
        /// Removes only the main database file from disk, if it is present; the backup file at
        /// Helper_BackupDatabaseLocation is left alone.
        /// </summary>
        public void DropDatabase()
        {
            if (File.Exists(_databaseConfig.Helper_DatabaseLocation))
                File.Delete(_databaseConfig.Helper_DatabaseLocation);
        }

        /// <summary>
        /// Rebuilds the schema in place on the open connection, and every row is lost. DropTables
        /// resets the version to 0 at its end, so if the rebuild stops partway, the next
        /// CreateDatabase call sees 0 and runs the fresh build. That build tolerates leftovers,
        /// because CreateTable and the view scripts skip objects that already exist.
        /// </summary>
        public void RecreateDatabase()
        {
            DropTables();
            DropViews();

            CreateTables();
            CreateViews();
            SetDatabaseToVersion(_databaseConfig.LastDatabaseVersion);
            PopulateTables();
        }

        /// <summary>
        /// Inserts one PrinterSetting and one LocalAppSetting built with their defaults; both
        /// callers run this only after CreateTables.
        /// </summary>
        private void PopulateTables()
        {
            _databaseConfig.ConnectionWithLock.Insert(new PrinterSetting());

            _databaseConfig.ConnectionWithLock.Insert(new LocalAppSetting());
        }

        /// <summary>
        /// Creates each entity table with sqlite-net's CreateTable&lt;T&gt;, which derives the
        /// columns from the model class. Non-unique indexes (the false argument) are added on
        /// selected name, code and id columns. The table list here must stay in step with
        /// DropTables so that a rebuild removes and recreates the same set.
        /// </summary>
        private void CreateTables()
        {
            _databaseConfig.ConnectionWithLock.CreateTable<ItemCategory>();
            _databaseConfig.ConnectionWithLock.CreateTable<Certificate>();
            _databaseConfig.ConnectionWithLock.CreateTable<Company>();
            _databaseConfig.ConnectionWithLock.CreateTable<CompanySetting>();
            _databaseConfig.ConnectionWithLock.CreateTable<CreditCard>();
            _databaseConfig.ConnectionWithLock.CreateTable<Customer>();
            _databaseConfig.ConnectionWithLock.CreateIndex<Customer>(c => c.Name, false);
            _databaseConfig.ConnectionWithLock.CreateIndex<Customer>(c => c.OIB, false);
            _databaseConfig.ConnectionWithLock.CreateTable<Deposit>();
            _databaseConfig.ConnectionWithLock.CreateTable<Invoice>();
            _databaseConfig.ConnectionWithLock.CreateIndex<Invoice>(i => i.ClientID, false);
            _databaseConfig.ConnectionWithLock.CreateIndex<Invoice>(i => i.StornoReferenceClientID, false);
            _databaseConfig.ConnectionWithLock.CreateTable<InvoiceCounter>();
            _databaseConfig.ConnectionWithLock.CreateTable<InvoiceDetail>();
            _databaseConfig.ConnectionWithLock.CreateTable<InvoiceTax>();
            _databaseConfig.ConnectionWithLock.CreateTable<InvoiceTag>();
            _databaseConfig.ConnectionWithLock.CreateIndex<InvoiceTag>(i => i.InvoiceID, false);
            _databaseConfig.ConnectionWithLock.CreateTable<Item>();
            _databaseConfig.ConnectionWithLock.CreateIndex<Item>(item => item.Name, false);
            _databaseConfig.ConnectionWithLock.CreateIndex<Item>(item => item.Code, false);
            _databaseConfig.ConnectionWithLock.CreateTable<ItemPart>();
            _databaseConfig.ConnectionWithLock.CreateIndex<ItemPart>(item => item.ItemID, false);
            _databaseConfig.ConnectionWithLock.CreateIndex<ItemPart>(item => item.PartID, false);
            _databaseConfig.ConnectionWithLock.CreateTable<LocalAppSetting>();
            _databaseConfig.ConnectionWithLock.CreateTable<Location>();
            _databaseConfig.ConnectionWithLock.CreateTable<Printer>();
            _databaseConfig.ConnectionWithLock.CreateTable<PrinterSetting>();
            _databaseConfig.ConnectionWithLock.CreateTable<Registration>();
            _databaseConfig.ConnectionWithLock.CreateTable<TableVersion>();
            _databaseConfig.ConnectionWithLock.CreateIndex<TableVersion>(table => table.TableName, false);
            _databaseConfig.ConnectionWithLock.CreateTable<Tag>();
            _databaseConfig.ConnectionWithLock.CreateTable<Tax>();
            _databaseConfig.ConnectionWithLock.CreateTable<Terminal>();
            _databaseConfig.ConnectionWithLock.CreateTable<User>();

            // App tables
            _databaseConfig.ConnectionWithLock.CreateTable<ClientLog>();
            _databaseConfig.ConnectionWithLock.CreateTable<DirtyList>();
            _databaseConfig.ConnectionWithLock.CreateTable<Notification>();
            _databaseConfig.ConnectionWithLock.CreateTable<SpecialOffer>();
            _databaseConfig.ConnectionWithLock.CreateTable<SpecialOfferItems>();
            _databaseConfig.ConnectionWithLock.CreateTable<SpecialOfferLocations>();
            _databaseConfig.ConnectionWithLock.CreateTable<SpecialOfferTriggers>();
            _databaseConfig.ConnectionWithLock.CreateTable<Subscription>();
            _databaseConfig.ConnectionWithLock.CreateTable<UnitOfMeasure>();
            _databaseConfig.ConnectionWithLock.CreateTable<UsersLocations>();
            _databaseConfig.ConnectionWithLock.CreateTable<CompanySubscription>();

            // Quotations 
            _databaseConfig.ConnectionWithLock.CreateTable<Quotation>();
            _databaseConfig.ConnectionWithLock.CreateIndex<Quotation>(i => i.ClientID, false);
            _databaseConfig.ConnectionWithLock.CreateIndex<Quotation>(i => i.StornoReferenceClientID, false);
            _databaseConfig.ConnectionWithLock.CreateTable<QuotationCounters>();
            _databaseConfig.ConnectionWithLock.CreateTable<DirtyQuotationList>();
            _databaseConfig.ConnectionWithLock.CreateTable<QuotationDetail>();
            _databaseConfig.ConnectionWithLock.CreateTable<QuotationTax>();
        }

        /// <summary>
        /// View_Taxes is executed first because View_ItemCategories and View_Items select from it.
        /// Each script uses create view if not exists, so running this on an existing schema keeps
        /// the old definitions; a changed definition only takes effect after the view is dropped.
        /// </summary>
        private void CreateViews()
        {
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_Taxes);
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_ItemCategories);
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_ItemParts);
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_Items);
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_UsersLocations);
            _databaseConfig.ConnectionWithLock.Execute(ViewDefinitions.View_Invoices);
        }

        private void DropTables()
        {
            // Drops Certificate by its quoted literal name; with if exists this statement succeeds
            // whether or not the table is present, and the typed DropTable call follows.
            _databaseConfig.ConnectionWithLock.Execute("drop table if exists \"Certificate\"");
            _databaseConfig.ConnectionWithLock.DropTable<Certificate>();
            _databaseConfig.ConnectionWithLock.DropTable<ClientLog>();
            _databaseConfig.ConnectionWithLock.DropTable<Company>();
            _databaseConfig.ConnectionWithLock.DropTable<CompanySetting>();
            _databaseConfig.ConnectionWithLock.DropTable<CreditCard>();
            _databaseConfig.ConnectionWithLock.DropTable<Customer>();
            _databaseConfig.ConnectionWithLock.DropTable<Deposit>();
            _databaseConfig.ConnectionWithLock.DropTable<Invoice>();
            _databaseConfig.ConnectionWithLock.DropTable<InvoiceCounter>();
            _databaseConfig.ConnectionWithLock.DropTable<InvoiceDetail>();
            _databaseConfig.ConnectionWithLock.DropTable<InvoiceTax>();
            _databaseConfig.ConnectionWithLock.DropTable<InvoiceTag>();
            _databaseConfig.ConnectionWithLock.DropTable<Item>();
            _databaseConfig.ConnectionWithLock.DropTable<ItemPart>();
            _databaseConfig.ConnectionWithLock.DropTable<LocalAppSetting>();
            _databaseConfig.ConnectionWithLock.DropTable<Location>();
            _databaseConfig.ConnectionWithLock.DropTable<Printer>();
            _databaseConfig.ConnectionWithLock.DropTable<PrinterSetting>();
            _databaseConfig.ConnectionWithLock.DropTable<Registration>();
            _databaseConfig.ConnectionWithLock.DropTable<TableVersion>();
            _databaseConfig.ConnectionWithLock.DropTable<Tag>();
            _databaseConfig.ConnectionWithLock.DropTable<Tax>();
            _databaseConfig.ConnectionWithLock.DropTable<Terminal>();
            _databaseConfig.ConnectionWithLock.DropTable<User>();
            _databaseConfig.ConnectionWithLock.DropTable<ItemCategory>();

            // App tables
            _databaseConfig.ConnectionWithLock.DropTable<DirtyList>();
            _databaseConfig.ConnectionWithLock.DropTable<Notification>();
            _databaseConfig.ConnectionWithLock.DropTable<SpecialOffer>();
            _databaseConfig.ConnectionWithLock.DropTable<SpecialOfferItems>();
            _databaseConfig.ConnectionWithLock.DropTable<SpecialOfferLocations>();
            _databaseConfig.ConnectionWithLock.DropTable<SpecialOfferTriggers>();
            _databaseConfig.ConnectionWithLock.DropTable<Subscription>();
            _databaseConfig.ConnectionWithLock.DropTable<UnitOfMeasure>();
            _databaseConfig.ConnectionWithLock.DropTable<UsersLocations>();
            _databaseConfig.ConnectionWithLock.DropTable<CompanySubscription>();

            // Quotations 
            _databaseConfig.ConnectionWithLock.DropTable<Quotation>();
            _databaseConfig.ConnectionWithLock.DropTable<QuotationCounters>();
            _databaseConfig.ConnectionWithLock.DropTable<DirtyQuotationList>();
            _databaseConfig.ConnectionWithLock.DropTable<QuotationDetail>();
            _databaseConfig.ConnectionWithLock.DropTable<QuotationTax>();

            // Resetting user_version to 0 marks the file as having no schema, which is the value
            // CreateDatabase checks to choose the fresh build.
            SetDatabaseToVersion(0);
        }
        /// <summary>
        /// A plain drop view raises an error when the view is absent, so this expects all six views
        /// to exist. Dropping the base tables first in RecreateDatabase does not remove the views
        /// in SQLite, so they are still there to drop.
        /// </summary>
        private void DropViews()
        {
            _databaseConfig.ConnectionWithLock.Execute("drop view View_Taxes");
            _databaseConfig.ConnectionWithLock.Execute("drop view View_ItemCategories");
            _databaseConfig.ConnectionWithLock.Execute("drop view View_ItemParts");
            _databaseConfig.ConnectionWithLock.Execute("drop view View_Items");
            _databaseConfig.ConnectionWithLock.Execute("drop view View_UsersLocations");
            _databaseConfig.ConnectionWithLock.Execute("drop view View_Invoices");
        }

        private void SetDatabaseToVersion(int version)
        {
            _databaseConfig.ConnectionWithLock.Execute("PRAGMA user_version = " + version);
        }

        private int GetDatabaseVersion()
        {
            // A new, empty SQLite file reports 0 here, which CreateDatabase treats as having no
            // schema.
            return _databaseConfig.ConnectionWithLock.ExecuteScalar<int>("PRAGMA user_version");
        }

        /// <summary>
        /// Applies each registered update after the stored version up to LastDatabaseVersion, then
        /// stamps the new version, all in one transaction. Example: stored version 3 with
        /// LastDatabaseVersion 6 looks up steps 4, 5 and 6 by dictionary key, and any step without
        /// an entry is skipped silently. Returns true if any applied step has ForceResync set. If
        /// the stored version is already equal or higher, nothing runs and false is returned.
        /// </summary>
        private bool UpgradeDatabaseIfNecessary()
        {
            bool forceResync = false;
            int sourceVersion = GetDatabaseVersion();
            if (sourceVersion < _databaseConfig.LastDatabaseVersion)
            {
                try
                {
                    _databaseConfig.ConnectionWithLock.BeginTransaction();

                    var dbUpdates = DatabaseUpdates.GetUpdates();

                    for (int step = sourceVersion + 1; step <= _databaseConfig.LastDatabaseVersion; step++)
                    {
                        DatabaseUpdate dbUpdate;

                        if (dbUpdates.TryGetValue(step, out dbUpdate))
                        {
                            if (dbUpdate.ForceResync)
                                forceResync = true;

                            dbUpdate.Update(_databaseConfig.ConnectionWithLock);
                        }
                    }

                    SetDatabaseToVersion(_databaseConfig.LastDatabaseVersion);

                    _databaseConfig.ConnectionWithLock.Commit();
                }
                catch
                {
                    // A failure in any step, in the version stamp or in the commit undoes the
                    // whole transaction, so the file keeps its old version and the exception still
                    // reaches the caller.
                    _databaseConfig.ConnectionWithLock.Rollback();
                    throw;
                }
            }
            return forceResync;
        }

        public void SetForceResync()
        {
            // Only the first Registration row is flagged. With no row, nothing is written; Update
            // locates the row by its primary key.
            Registration reg = _databaseConfig.ConnectionWithLock.Table<Registration>().FirstOrDefault();

            if (reg != null)
            {
                reg.ForceResync = true;

                _databaseConfig.ConnectionWithLock.Update(reg);
            }
        }
    }
}
