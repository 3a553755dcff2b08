using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    /// <summary>
    /// CounterYear holds the year this counter's NextNumber belongs to.
    /// </summary>
    [Table("InvoiceCounters")]
    public class InvoiceCounter
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int CounterYear { get; set; }
        public int NextNumber { get; set; }
    }
}
