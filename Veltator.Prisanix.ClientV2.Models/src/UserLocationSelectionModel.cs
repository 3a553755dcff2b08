/*
 * One location in a user's location picker, with its selected state and whether it may be toggled.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class UserLocationSelectionModel
    {
        public int ID { get; set; }
        public bool IsSelected { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public bool IsSelectionEnabled { get; set; }
    }
}
