/*
 * Payload-free event; EventManager shows an alert and requests a restart if needed.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationUpdateCompletedEvent : PubSubEvent
    {
        public ApplicationUpdateCompletedEvent()
        {
        }
    }
}
