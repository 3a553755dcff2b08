/*
 * Payload-free event; EventManager publishes it once the user accepts an update.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationUpdateConfirmedEvent : PubSubEvent
    {
        public ApplicationUpdateConfirmedEvent()
        {
        }
    }
}
