/*
 * Maps a SpecialOffers_Locations row linking one special offer to one location.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("SpecialOffers_Locations")]
    public class SpecialOfferLocations
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int SpecialOfferID { get; set; }
        public int LocationID { get; set; }
    }
}
