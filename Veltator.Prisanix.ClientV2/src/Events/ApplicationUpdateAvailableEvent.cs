/*
 * Payload-free event; EventManager answers it by asking the user to install.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationUpdateAvailableEvent : PubSubEvent
    {
        public ApplicationUpdateAvailableEvent()
        {
        }
    }
}
