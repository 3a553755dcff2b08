/*
 * Prism pub/sub event with no payload, raised through the shared aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationResumedEvent : PubSubEvent
    {
        public ApplicationResumedEvent()
        {
        }
    }
}
