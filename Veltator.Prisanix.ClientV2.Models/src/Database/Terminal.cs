/*
 * Maps a Terminals row: a terminal's code, company, location, invoice prefix and name, with new,
 * online, offline support and enabled flags. ToString shows only Name.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Terminals")]
    public class Terminal
    {
        [PrimaryKey]
        public int ID { get; set; }
        public long Code { get; set; }
        public int CompanyID { get; set; }
        public string InvoicePrefix { get; set; }
        public bool IsNew { get; set; }
        public bool IsOnline { get; set; }
        public int LocationID { get; set; }
        public string Name { get; set; }
        public bool SupportsOffline { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsEnabledOverriden { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
