/*
 * Prism event without a payload, raised through the shared event aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemImageVisibiltyChangedEvent : PubSubEvent
    {
        public ItemImageVisibiltyChangedEvent()
        {
        }
    }
}
