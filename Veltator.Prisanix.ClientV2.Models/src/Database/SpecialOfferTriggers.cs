/*
 * Maps a SpecialOffers_Triggers row giving one daily time window for a special offer.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("SpecialOffers_Triggers")]
    public class SpecialOfferTriggers
    {
        [PrimaryKey]
        public int? ID { get; set; }
        public int SpecialOfferID { get; set; }
        /// <summary>
        /// SpecialOffer combines these as hour*60+minutes and also passes them to DateTime
        /// constructors, which need hours 0-23 and minutes 0-59.
        /// </summary>
        public int HourFrom { get; set; }
        public int HourTo { get; set; }
        public int MinutesFrom { get; set; }
        public int MinutesTo { get; set; }
    }
}
