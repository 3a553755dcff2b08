/*
 * Category row combining the category's own IDs and sequence number with the resolved names of its
 * location and tax group.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class ItemCategoryInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int CompanyID { get; set; }
        public int? TaxGroupID { get; set; }
        public int? LocationID { get; set; }
        public int? SeqNo { get; set; }
        public string LocationName { get; set; }
        public string TaxGroupName { get; set; }
    }
}
