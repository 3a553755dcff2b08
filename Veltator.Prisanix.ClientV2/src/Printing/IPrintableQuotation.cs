/*
 * Exposes a settable Quotation for printables that carry a quotation.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Printing
{
    public interface IPrintableQuotation
    {
        Quotation Quotation { get; set; }
    }
}
