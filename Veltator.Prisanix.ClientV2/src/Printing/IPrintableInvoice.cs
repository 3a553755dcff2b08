/*
 * Exposes a settable Invoice for printables that carry an invoice.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    public interface IPrintableInvoice
    {
        Invoice Invoice { get; set; }
    }
}
