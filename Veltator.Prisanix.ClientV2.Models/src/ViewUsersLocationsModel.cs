/*
 * A User extended with one location's ID, name and code.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class ViewUsersLocationsModel : Database.User
    {
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public string LocationCode { get; set; }
    }
}
