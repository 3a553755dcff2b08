/*
 * Payload-free event; EventManager sets or clears the client's admin user ID.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class UserLoginChangedEvent : PubSubEvent
    {
        public UserLoginChangedEvent()
        {
        }
    }
}
