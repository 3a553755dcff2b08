/*
 * Maps a Tags row: a named tag owned by a company, optionally scoped to a location or terminal,
 * with an IsDeleted flag and insert time.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Tags")]
    public class Tag
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public int? LocationID { get; set; }
        public int? TerminalID { get; set; }
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
        public DateTimeOffset InsertTime { get; set; }
    }
}
