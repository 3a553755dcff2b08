/*
 * Payload-free Prism event raised through the aggregator to notify its subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class DialogOpenedEvent : PubSubEvent
    {
        public DialogOpenedEvent()
        {
        }
    }
}
