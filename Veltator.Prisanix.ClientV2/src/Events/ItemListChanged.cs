/*
 * Payload-free Prism event delivered through the aggregator to its subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemListChanged : PubSubEvent
    {
        public ItemListChanged()
        {
        }
    }
}
