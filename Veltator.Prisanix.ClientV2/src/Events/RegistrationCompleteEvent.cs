/*
 * Payload-free event; EventManager subscribes to it, but its handler is empty.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class RegistrationCompleteEvent : PubSubEvent
    {
        public RegistrationCompleteEvent()
        {
        }
    }
}
