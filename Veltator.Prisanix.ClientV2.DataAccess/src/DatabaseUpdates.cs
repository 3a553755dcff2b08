/*
 * Brings an existing local SQLite database forward one schema version at a time. GetUpdates
 * gathers fifteen DatabaseUpdate objects into a dictionary keyed by each update's
 * LastDatabaseVersion. Each update wraps a lambda that receives the connection and changes it in
 * place. Most steps read a table's column list, add a column with ALTER TABLE only when it is
 * absent, then write a default into that column on every row. The larger steps drop and recreate
 * tables, create views and indexes, and delete the matching rows from TableVersions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Models.Database;
using SQLite;
using static Veltator.Prisanix.ClientV2.Database.ViewDefinitions;

namespace Veltator.Prisanix.ClientV2.DataAccess
 {
    public class DatabaseUpdates
    {
        /// <summary>
        /// Matches the version number given to UpgradeFrom15To16, the highest number used in the
        /// chain below.
        /// </summary>
        public const int CurrentDatabaseVersion = 16;
        private static void addUpdate(Dictionary<int, DatabaseUpdate> dictionary, DatabaseUpdate update)
        {
            // Dictionary.Add throws ArgumentException if two updates report the same
            // LastDatabaseVersion, so that value must be unique across every update registered in
            // GetUpdates.
            dictionary.Add(update.LastDatabaseVersion, update);
        }
        /// <summary>
        /// Builds a new dictionary on every call, so callers never share or alter one instance;
        /// registration order only decides which call would hit a duplicate key first.
        /// </summary>
        public static Dictionary<int, DatabaseUpdate> GetUpdates()
        {
            var dictionary = new Dictionary<int, DatabaseUpdate>();
            addUpdate(dictionary, UpgradeFrom1To2);
            addUpdate(dictionary, UpgradeFrom2To3);
            addUpdate(dictionary, UpgradeFrom3To4);
            addUpdate(dictionary, UpgradeFrom4To5);
            addUpdate(dictionary, UpgradeFrom5To6);
            addUpdate(dictionary, UpgradeFrom6To7);
            addUpdate(dictionary, UpgradeFrom7To8);
            addUpdate(dictionary, UpgradeFrom8To9);
            addUpdate(dictionary, UpgradeFrom9To10);
            addUpdate(dictionary, UpgradeFrom10To11);
            addUpdate(dictionary, UpgradeFrom11To12);
            addUpdate(dictionary, UpgradeFrom12To13);
            addUpdate(dictionary, UpgradeFrom13To14);
            addUpdate(dictionary, UpgradeFrom14To15);
            addUpdate(dictionary, UpgradeFrom15To16);

            return dictionary;
        }
      
        /// <summary>
        /// The body is empty, so this step changes nothing in the schema but is still registered
        /// with 2 as its version number.
        /// </summary>
        static DatabaseUpdate UpgradeFrom1To2 = new DatabaseUpdate(2, db =>
        {
        }, false);

        static DatabaseUpdate UpgradeFrom2To3 = new DatabaseUpdate(3, db =>
        {
            PrinterSetting printerSetting = new PrinterSetting();
            var tableName = TableNames.PrinterSettingTableName;
            // Column names from the table's schema, keyed by name, are read once before any ALTER,
            // so every ContainsKey check below sees the table as it was when the step began.
            var printerSettingTableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            // SQLite rejects ADD COLUMN for a column that already exists, so this check lets the
            // step run against a table that already has it.
            if (!printerSettingTableInfo.ContainsKey("QrCodePrintMethod")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN QrCodePrintMethod INTEGER");
            }
            // Starts from the model's default QrCodePrintMethod, converted from the enum to its
            // integer value.
            int value = Convert.ToInt32(printerSetting.QrCodePrintMethod);
            if (printerSettingTableInfo.ContainsKey("QrCodeImagePrint"))
            {
                // When the older QrCodeImagePrint flag column exists, only the first row is read:
                // true maps to Image and false maps to Text, replacing the default.
                value = Convert.ToInt32(db.ExecuteScalar<bool>($"SELECT QrCodeImagePrint FROM {tableName} LIMIT 1") ? QrCodePrintMethod.Image : QrCodePrintMethod.Text);
            }

            // There is no WHERE clause, so every row gets the same value, and an empty table is
            // left with no rows changed.
            db.Execute($"UPDATE {tableName} SET QrCodePrintMethod = {value}");

        }, false);

        static DatabaseUpdate UpgradeFrom3To4 = new DatabaseUpdate(4, db =>
        {
            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("UseTables")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN UseTables INTEGER");
            }

            if (!tableInfo.ContainsKey("NumberOfTables")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN NumberOfTables INTEGER");
            }
            if (!tableInfo.ContainsKey("ShowCategories")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ShowCategories INTEGER");
            }

            // This runs right after the column is ensured, so every existing row starts with
            // ShowCategories = 1. UseTables, NumberOfTables and NumberOfItemColumns are added but
            // left NULL.
            db.Execute($"UPDATE {tableName} SET ShowCategories = {1}");

            if (!tableInfo.ContainsKey("ShowItemImages")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ShowItemImages INTEGER");
            }

            // The next step overwrites this with 1, so a database taken from version 3 through
            // version 5 ends with ShowItemImages = 1.
            db.Execute($"UPDATE {tableName} SET ShowItemImages = {0}");

            if (!tableInfo.ContainsKey("NumberOfItemColumns")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN NumberOfItemColumns INTEGER");
            }

        }, false);

        static DatabaseUpdate UpgradeFrom4To5 = new DatabaseUpdate(5, db => {

            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            // If the previous step has already run, both columns exist here, and only the UPDATE
            // below changes anything.
            if (!tableInfo.ContainsKey("ShowItemImages")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ShowItemImages INTEGER");
            }
            db.Execute($"UPDATE {tableName} SET ShowItemImages = {1}");

            if (!tableInfo.ContainsKey("NumberOfItemColumns")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN NumberOfItemColumns INTEGER");
            }

        }, false);

        static DatabaseUpdate UpgradeFrom5To6 = new DatabaseUpdate(6, db =>
        {

            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("ShowItemCode")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ShowItemCode INTEGER");
            }

            // Every existing settings row gets ShowItemCode = 1.
            db.Execute($"UPDATE {tableName} SET ShowItemCode = {1}");

        }, false);

        static DatabaseUpdate UpgradeFrom6To7 = new DatabaseUpdate(7, db =>
        {

            var tableName = TableNames.InvoiceTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("IsReverseCharge"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN IsReverseCharge INTEGER");
            }
            // Every existing invoice is marked as not reverse charge.
            db.Execute($"UPDATE {tableName} SET IsReverseCharge = {0}");

        }, false);

        static DatabaseUpdate UpgradeFrom7To8 = new DatabaseUpdate(8, db =>
        {
            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("ItemSelectionMode"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ItemSelectionMode INTEGER");
            }
            // The default comes from a freshly constructed LocalAppSetting, so the stored value
            // follows the model's initializer; the cast writes the enum's integer value.
            db.Execute($"UPDATE {tableName} SET ItemSelectionMode = {(int)new LocalAppSetting().ItemSelectionMode}");

        }, false);

        static DatabaseUpdate UpgradeFrom8To9 = new DatabaseUpdate(9, db =>
        {
            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("UseBarcode"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN UseBarcode INTEGER");
            }
            // Booleans are written as 1 or 0, because interpolating the bool itself would put the
            // text True or False into the SQL.
            db.Execute($"UPDATE {tableName} SET UseBarcode = {(new LocalAppSetting().UseBarcode ? 1 : 0)}");
        }, false);

        static DatabaseUpdate UpgradeFrom9To10 = new DatabaseUpdate(10, db =>
        {
            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("SearchDelay"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN SearchDelay INTEGER");
            }
            // SearchDelay is an integer default taken from the model and interpolated as is.
            db.Execute($"UPDATE {tableName} SET SearchDelay = {new LocalAppSetting().SearchDelay}");
        }, false);

        static DatabaseUpdate UpgradeFrom10To11 = new DatabaseUpdate(11, db =>
        {
            // The table name comes from sqlite-net's mapping of the Registration type rather than
            // from a TableNames constant.
            var tableName = new TableMapping(typeof(Registration)).TableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("IsInitialSyncComplete"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN IsInitialSyncComplete INTEGER");
            }

            // Example: with at least one User row, every registration row gets
            // IsInitialSyncComplete = 1; with no users, it gets 0.
            bool hasUsers = db.Table<User>().Any();

            db.Execute($"UPDATE {tableName} SET IsInitialSyncComplete = {(hasUsers ? 1 : 0)}");
        }, false);
        static DatabaseUpdate UpgradeFrom11To12 = new DatabaseUpdate(12, db =>
        {
            // itemcategories
            db.DropTable<ItemCategory>();
            // CreateTable after DropTable leaves an empty table with the current model's columns,
            // and its TableVersions row is removed, so no version entry remains for data that is
            // gone.
            db.CreateTable<ItemCategory>();
            db.Execute("delete from TableVersions where TableName=\"ItemCategories\"");

            // items
            db.DropTable<Item>();
            db.CreateTable<Item>();
            db.Execute("delete from TableVersions where TableName=\"Items\"");

            // unitsofmeasure
            db.CreateTable<UnitOfMeasure>();
            // UnitsOfMeasure is not dropped here: sqlite-net's CreateTable keeps an existing table
            // and its rows, yet its TableVersions row is still cleared.
            db.Execute("delete from TableVersions where TableName=\"UnitsOfMeasure\"");

            // itemparts
            db.CreateTable<ItemPart>();
            // Separate indexes are created on ItemID and on PartID.
            db.CreateIndex<ItemPart>(item => item.ItemID);
            db.CreateIndex<ItemPart>(item => item.PartID);
            
            // The view statements run only after the category, item, unit and part tables above
            // exist in their current form.
            db.Execute(View_Taxes);
            db.Execute(View_ItemCategories);
            db.Execute(View_ItemParts);
            db.Execute(View_Items);

            // locations
            db.DropTable<Location>();
            db.CreateTable<Location>();
            db.Execute("delete from TableVersions where TableName=\"Locations\"");

            // certificate
            db.Execute($"drop table if exists \"Certificate\"");
            // The raw drop uses IF EXISTS, so the step does not fail on a database where that
            // table was never created.
            db.CreateTable<Certificate>();
            db.Execute("delete from TableVersions where TableName=\"Certificates\"");

            // invoices
            db.CreateTable<InvoiceTag>();
            // The invoices view is executed after the InvoiceTag table exists.
            db.Execute(View_Invoices);

            // companies
            db.DropTable<CompanySetting>();
            db.CreateTable<CompanySetting>();
            db.Execute("delete from TableVersions where TableName=\"CompanySettings\"");

            // userslocations
            db.CreateTable<UsersLocations>();
            // The view is executed after UsersLocations is created.
            db.Execute(View_UsersLocations);

            // subscriptions
            db.CreateTable<CompanySubscription>();
            db.Execute("delete from TableVersions where TableName=\"SubscriptionsNew\""); // delete new subscriptions so resync starts from beginning
        }, true);

        static DatabaseUpdate UpgradeFrom12To13 = new DatabaseUpdate(13, db =>
        {
            var tableName = new TableMapping(typeof(Registration)).TableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("ForceResync"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ForceResync INTEGER");
            }

            // ForceResync is cleared on every registration row.
            db.Execute($"UPDATE {tableName} SET ForceResync = 0");

        }, true);

        static DatabaseUpdate UpgradeFrom13To14 = new DatabaseUpdate(14, db =>
        {
            // unitsofmeasure
            db.DropTable<UnitOfMeasure>();
            // Drops and recreates UnitsOfMeasure, discarding the rows that the version 12 step
            // kept.
            db.CreateTable<UnitOfMeasure>();
            db.Execute("delete from TableVersions where TableName=\"UnitsOfMeasure\"");
        }, true);

        static DatabaseUpdate UpgradeFrom14To15 = new DatabaseUpdate(15, db =>
        {
            // local app settings
            var tableName = TableNames.LocalAppSettingTableName;
            var tableInfo = db.GetTableInfo(tableName).ToDictionary(key => key.Name);
            if (!tableInfo.ContainsKey("ItemSearchType"))
            {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN ItemSearchType INTEGER");
            }
            // The enum default from a new LocalAppSetting is stored as its integer value, the same
            // approach as ItemSelectionMode.
            db.Execute($"UPDATE {tableName} SET ItemSearchType = {(int)new LocalAppSetting().ItemSearchType}");

            if (!tableInfo.ContainsKey("SearchRemoveDiacritics")) {
                db.Execute($"ALTER TABLE {tableName} ADD COLUMN SearchRemoveDiacritics INTEGER");
            }
            // Uses the same 1/0 mapping as UseBarcode, because the value is a bool.
            db.Execute($"UPDATE {tableName} SET SearchRemoveDiacritics = {(new LocalAppSetting().SearchRemoveDiacritics ? 1 : 0)}");
        }, false);

        static DatabaseUpdate UpgradeFrom15To16 = new DatabaseUpdate(16, db =>
        {
            // quotations tables
            db.CreateTable<Quotation>();
            db.CreateTable<QuotationCounters>();
            db.CreateTable<DirtyQuotationList>();
            db.CreateTable<QuotationDetail>();
            db.CreateTable<QuotationTax>();
            // invoice
            var invoiceTable = new TableMapping(typeof(Invoice)).TableName;
            var appSetting = new TableMapping(typeof(LocalAppSetting)).TableName;
            var quotation = new TableMapping(typeof(Quotation)).TableName;
            var invoiceTableInfo = db.GetTableInfo(invoiceTable).ToDictionary(key => key.Name);
            var localAppSettingTableInfo = db.GetTableInfo(appSetting).ToDictionary(key => key.Name);
            // This is read after the CreateTable calls above, so it reflects the newly created
            // Quotations table. Read before them, the list would be empty, because the table would
            // not yet exist.
            var quotationTableInfo = db.GetTableInfo(quotation).ToDictionary(key => key.Name);
            if (!invoiceTableInfo.ContainsKey("QuotationID"))
            {
                db.Execute($"ALTER TABLE {invoiceTable} ADD COLUMN QuotationID INTEGER");
            }
            if (!invoiceTableInfo.ContainsKey("QuotationClientID"))
            {
                // The two client ID columns are added as TEXT, while QuotationID is INTEGER.
                db.Execute($"ALTER TABLE {invoiceTable} ADD COLUMN QuotationClientID Text");
            }
            if (!quotationTableInfo.ContainsKey("InvoiceClientID"))
            {
                db.Execute($"ALTER TABLE {quotation} ADD COLUMN InvoiceClientID Text");
            }
            if (!localAppSettingTableInfo.ContainsKey("UseQuotations"))
            {
                db.Execute($"ALTER TABLE {appSetting} ADD COLUMN UseQuotations INTEGER");
            }
            // Every settings row takes the model's default for UseQuotations as 1 or 0.
            db.Execute($"UPDATE {appSetting} SET UseQuotations = {(new LocalAppSetting().UseQuotations ? 1 : 0)}");
            //Company
            db.DropTable<Company>();
            // Company is dropped and recreated empty, and its TableVersions row is removed, in the
            // same way as the version 12 step.
            db.CreateTable<Company>();
            db.Execute("delete from TableVersions where TableName=\"Companies\"");

        }, true);
    }
}
