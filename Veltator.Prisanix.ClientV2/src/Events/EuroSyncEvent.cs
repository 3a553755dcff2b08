/*
 * Prism pub/sub event with no payload, delivered through the shared aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class EuroSyncEvent : PubSubEvent
    {
        public EuroSyncEvent()
        {
        }
    }
}
