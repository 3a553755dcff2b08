/*
 * Payload-free event; EventManager subscribes to it, but its handler does nothing.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SetupCompleteEvent : PubSubEvent
    {
        public SetupCompleteEvent()
        {
        }
    }
}
