/*
 * An Invoice extended with an optional tag ID and name.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ViewInvoicesModel : Invoice
    {
        public int? TagID { get; set; }
        public string TagName { get; set; }
    }
}
