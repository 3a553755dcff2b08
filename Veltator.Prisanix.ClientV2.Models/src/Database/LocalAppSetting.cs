/*
 * Holds the device's layout and item-search preferences as a table row. The initializers give a
 * new object its defaults, such as sorting by Name, two tables and StartsWith search. When
 * sqlite-net loads a row, the stored column values replace them.
 */
using Veltator.Prisanix.ClientV2.Common.Enums;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("LocalAppSettings")]
    public class LocalAppSetting
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Has no initializer, so a new settings object starts with 0 columns.
        /// </summary>
        public int NumberOfItemColumns { get; set; }
        public string ItemSortOrder { get; set; } = "Name";
        public bool IsSideMenuOpen { get; set; } = false;
        public bool IsTemplateDemo { get; set; } = false;
        public bool UseTables { get; set; } = false;
        public int NumberOfTables { get; set; } = 2;
        public bool ShowCategories { get; set; } = true;
        public bool ShowItemImages { get; set; } = false;
        public bool ShowItemCode { get; set; } = true;
        public ItemSelectionMode ItemSelectionMode { get; set; } = ItemSelectionMode.All;
        public bool UseBarcode { get; set; } = false;
        public int SearchDelay { get; set; } = 1000;
        public ItemSearchTypes ItemSearchType { get; set; } = ItemSearchTypes.StartsWith;
        public bool SearchRemoveDiacritics { get; set; } = true;
        public bool UseQuotations { get; set; } = false;
    }
}
