/*
 * Prism pub/sub event without a payload and without an explicit constructor.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemSelectionChangedEvent : PubSubEvent
    {
    }
}
