/*
 * Holds SQLite table names as compile-time string constants. DatabaseUpdates reads
 * PrinterSettingTableName, LocalAppSettingTableName and InvoiceTableName from here.
 */
namespace Veltator.Prisanix.ClientV2.DataAccess
{
    /// <summary>
    /// Because each value is const, it is copied into calling assemblies at compile time, so
    /// changing a value requires those assemblies to be rebuilt.
    /// </summary>
    public class TableNames
    {
        /// <summary>
        /// Several of these values also appear as raw literals in the TableVersions deletes in
        /// DatabaseUpdates, such as ItemCategories and Companies, and those literals would not
        /// follow a change made here.
        /// </summary>
        public const string CategoryTableName = "ItemCategories";
        public const string CompanyTableName = "Companies";
        public const string CompanySettingTableName = "CompanySettings";
        public const string CreditCardTableName = "CreditCards";
        public const string CustomerTableName = "Customers";
        public const string DepositTableName = "Deposits";
        public const string InvoiceTableName = "Invoices";
        public const string InvoiceCounterTableName = "InvoiceCounters";
        public const string InvoiceDetailTableName = "InvoiceDetails";
        public const string InvoiceTaxeTableName = "InvoiceTaxes";
        public const string ItemTableName = "Items";
        public const string LocalAppSettingTableName = "LocalAppSettings";
        public const string LocationTableName = "Locations";
        public const string NotificationTableName = "Notifications";
        public const string PrinterTableName = "Printers";
        public const string PrinterSettingTableName = "PrinterSettings";
        public const string RegistrationTableName = "Registrations";
        public const string SpecialOffersTableName = "SpecialOffers";
        public const string SubscriptionTableName = "Subscriptions";
        /// <summary>
        /// This is the name whose TableVersions row the version 12 update deletes.
        /// </summary>
        public const string SubscriptionNewTableName = "SubscriptionsNew";
        public const string TagsTableName = "Tags";
        public const string TaxTableName = "Taxes";
        public const string CertificateTableName = "Certificates";
        public const string TerminalTableName = "Terminals";
        public const string UserTableName = "Users";
        public const string UnitOfMeasureTableName = "UnitsOfMeasure";
        public const string UsersLocationsTableName = "UsersLocations";

        /// <summary>
        /// This constant has no TableName suffix, unlike the other names in the class.
        /// </summary>
        public const string AllSubscriptions = "AllSubscriptions";
        public const string QuotationsTableName = "Quotations";
        public const string QuotationCountersTableName = "QuotationCounters";
        public const string QuotationTaxesTableName = "QuotationTaxes";
        public const string QuotationDetailTableName = "QuotationDetail";

    }
}
