/*
 * Declares one method that returns the invoice prefix as a string.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface IInvoicePrefixService
    {
        string GetInvoicePrefix();
    }
}
