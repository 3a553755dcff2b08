/*
 * Prism event carrying one string payload to every subscriber on publish.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class UrgentNotificationEvent : PubSubEvent<string>
    {
        public UrgentNotificationEvent()
        {
        }
    }
}
