/*
 * Payload-free Prism event; EventManager publishes it after the completed-update alert closes.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class AppRestartEvent : PubSubEvent
    {
        public AppRestartEvent()
        {
        }
    }
}
