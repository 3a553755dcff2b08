/*
 * Prism event whose payload is a single int passed to each subscriber.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class UnreadNotificationEvent : PubSubEvent<int>
    {
        public UnreadNotificationEvent()
        {
        }
    }
}
