/*
 * Total amount attributed to one user within a closure summary.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosureUserSummary
    {
        public int? UserID { get; set; }
        public string UserName { get; set; }
        public decimal Total { get; set; }
    }
}
