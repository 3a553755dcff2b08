/*
 * Payload-free Prism event; each Publish() notifies all current subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemCategoriesChangedEvent : PubSubEvent
    {
        public ItemCategoriesChangedEvent()
        {
        }
    }
}
