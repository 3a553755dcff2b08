/*
 * Payload-free Prism event; subscribers run each time it is published.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemsChangedEvent : PubSubEvent
    {
        public ItemsChangedEvent()
        {
        }
    }
}
