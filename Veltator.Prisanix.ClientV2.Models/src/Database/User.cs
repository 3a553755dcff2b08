/*
 * Maps a Users row: company, name, username, email, OIB, permalink, PosPin and TerminalCode,
 * activation time, and active, admin and default flags, keyed by a non-auto-incremented ID.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Users")]
    public class User
    {
        [PrimaryKey]
        public int ID { get; set; }
        public DateTimeOffset? ActivationTime { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public bool IsActive { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsDefault { get; set; }
        public string Name { get; set; }
        public string OIB { get; set; }
        public string Permalink { get; set; }
        public string PosPin { get; set; }
        public string TerminalCode { get; set; }
        public string Username { get; set; }
    }
}
