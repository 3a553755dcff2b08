/*
 * Maps a UsersLocations row granting one user a Role at one location.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("UsersLocations")]
    public class UsersLocations
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int UserID { get; set; }
        public int LocationID { get; set; }
        public string Role { get; set; }
    }
}
