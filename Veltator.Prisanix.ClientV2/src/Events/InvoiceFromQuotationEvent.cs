/*
 * Prism event carrying a Quotation object as its payload to each subscriber.
 */
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class InvoiceFromQuotationEvent : PubSubEvent<Quotation>
    {
        public InvoiceFromQuotationEvent()
        {
        }
    }
}
