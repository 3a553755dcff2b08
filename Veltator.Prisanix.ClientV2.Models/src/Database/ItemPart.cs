/*
 * Links an item to a part by ItemID and PartID with a Quantity, and marks removal through
 * IsDeleted rather than by deleting the row.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("ItemParts")]
    public class ItemPart
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int ItemID { get; set; }
        public int PartID { get; set; }
        public decimal Quantity { get; set; }
        public bool IsDeleted { get; set; }
    }
}
