/*
 * Holds client IDs, and the primary key lets each ClientID appear only once.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("DirtyList")]
    public class DirtyList
    {
        [PrimaryKey]
        public string ClientID { get; set; }
    }
}
