/*
 * Prism pub/sub event without a payload, shared through the event aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class CompanySettingsChangedEvent : PubSubEvent
    {
        public CompanySettingsChangedEvent()
        {
        }
    }
}
