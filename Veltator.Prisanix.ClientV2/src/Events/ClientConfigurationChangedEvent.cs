/*
 * Payload-free Prism event; subscribers are notified each time it is published.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ClientConfigurationChangedEvent : PubSubEvent
    {
        public ClientConfigurationChangedEvent()
        {
        }
    }
}
