/*
 * Prism pub/sub event with no payload, published through the event aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class PopupDialogOpenedEvent : PubSubEvent
    {
        public PopupDialogOpenedEvent()
        {
        }
    }
}
