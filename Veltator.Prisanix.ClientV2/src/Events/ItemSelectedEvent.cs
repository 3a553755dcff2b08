/*
 * Payload-free Prism event raised through the aggregator to notify subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemSelectedEvent : PubSubEvent
    {
        public ItemSelectedEvent()
        {
        }
    }
}
