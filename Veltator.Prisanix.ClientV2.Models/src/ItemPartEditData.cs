/*
 * One part line of a composite item: the part and its quantity, display names, and a deletion
 * flag.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class ItemPartEditData
    {
        public int ID { get; set; }
        public string PartName { get; set; }
        public string PartUnitOfMeasureName { get; set; }
        public int ItemID { get; set; }
        public int PartID { get; set; }
        public decimal Quantity { get; set; }
        public bool IsDeleted { get; set; }
    }


}
