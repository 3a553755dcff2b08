/*
 * Prism pub/sub event with no payload, published through the shared aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemCategoriesBoundEvent : PubSubEvent
    {
        public ItemCategoriesBoundEvent()
        {
        }
    }
}
