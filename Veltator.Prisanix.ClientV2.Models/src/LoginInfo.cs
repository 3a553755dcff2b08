/*
 * Carries a login result: user and session identifiers plus optional error and warning text.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class LoginInfo
    {
        public int UserID { get; set; }
        public string SessionID { get; set; }
        public string Error { get; set; }
        public string Warning { get; set; }
    }
}
