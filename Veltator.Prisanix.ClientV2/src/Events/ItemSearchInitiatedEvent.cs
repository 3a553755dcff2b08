/*
 * Prism pub/sub event with no payload and no explicit constructor.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemSearchInitiatedEvent : PubSubEvent
    {
    }
}
