/*
 * Maps a SpecialOffers_Items row that ties one item to a special offer, with its own discount
 * percent, discount amount and discounted price.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("SpecialOffers_Items")]
    public class SpecialOfferItems
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int SpecialOfferID { get; set; }
        public int ItemID { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountedPrice { get; set; }
        
        /// <summary>
        /// All three discount values start at zero until they are set.
        /// </summary>
        public SpecialOfferItems()
        {
            DiscountPercent = 0.0M;
            DiscountAmount = 0.0M;
            DiscountedPrice = 0.0M;
        }
    }
}
