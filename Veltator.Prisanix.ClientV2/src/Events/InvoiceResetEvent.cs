/*
 * Payload-free Prism event delivered to subscribers through the event aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class InvoiceResetEvent : PubSubEvent
    {
        public InvoiceResetEvent()
        {
        }
    }
}
