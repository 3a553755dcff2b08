/*
 * Maps a TableVersions row recording a version number and version time for a named table,
 * optionally per company.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("TableVersions")]
    public class TableVersion
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int? CompanyID { get; set; }
        public string TableName { get; set; }
        public int? Version { get; set; }
        public DateTimeOffset? VersionTime { get; set; }
    }
}
