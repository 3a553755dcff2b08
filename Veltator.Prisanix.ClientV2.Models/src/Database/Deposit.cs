/*
 * Stores a decimal deposit value under an auto-incremented ID.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Deposits")]
    public class Deposit
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public decimal Value { get; set; }
    }
}
