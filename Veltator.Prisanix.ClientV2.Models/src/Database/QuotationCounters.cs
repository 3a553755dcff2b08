/*
 * Maps a QuotationCounters row that pairs a CounterYear with a NextNumber value, with a nullable
 * auto-incremented ID.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("QuotationCounters")]
    public class QuotationCounters
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int CounterYear { get; set; }
        public int NextNumber { get; set; }
    }
}
