/*
 * Maps a category with its tax group, optional location and sequence number, and ToString returns
 * Name, which is null when Name is.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("ItemCategories")]
    public class ItemCategory
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Name { get; set; }
        public int CompanyID { get; set; }
        public int TaxGroupID { get; set; }
        public int? LocationID { get; set; }
        public int? SeqNo { get; set; }

        [Ignore]
        public string Helper_EmptyString { get; }

        /// <summary>
        /// Null or a non-ItemCategory gives false, and categories with the same ID are equal even
        /// when their Name differs, matching the ID-based hash.
        /// </summary>
        public override bool Equals(object obj)
        {
            ItemCategory other = obj as ItemCategory;
            if (other == null)
                return false;

            return other.ID == this.ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
